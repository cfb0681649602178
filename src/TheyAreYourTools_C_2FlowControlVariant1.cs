/*
 * Scripted hotswitch intro: the player starts teleported behind the dog door with enemies spawned
 * and the teleport power disabled. Entering the door trigger sends them back and locks movement
 * toward GoToPoint. A test subject is spawned, and the power is enabled only then. Once fewer than
 * two enemies remain, movement is released, the door reverses and more text follows. After the
 * count drops below one, the next level loads.
 */
using NodeCanvas;
using SUPERHOT;
using UnityEngine;

public class TheyAreYourTools_C_2FlowControlVariant1 : LevelTimeline
{
    public GameObject TestSubject01;

    public GameObject TeleportTo01;

    public GameObject StopDog;

    public GameObject ToolsEnemies;

    public ObjectTransformer DogDoor;

    public Transform GoToPoint;

    public GameObject DoorTrigger;

    public GameObject TeleportPower;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        // TeleportPower stays off until it is reactivated after the test subject spawns.
        Deactivate(TeleportPower);
        ExecuteFunction(delegate
        {
            DogDoor.Play();
        });
        SpawnEnemy(ToolsEnemies);
        TeleportPlayer(TeleportTo01.gameObject);
        StandardFadeIn();
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.01.LEAVE_YOUR_PRISON".T(), 0.4f);
        WaitUntilPlayerEntersTrigger(DoorTrigger);
        // This is the same start point used above, so leaving through the door returns the player
        // to where they began.
        TeleportPlayer(TeleportTo01.gameObject);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.02.NOT_LIKE_THAT".T(), 0.4f);
        // The movement lock toward GoToPoint holds until the release step that follows the below-2
        // enemy check.
        ExecuteFunction(delegate
        {
            flow.LockPlayerMovementTowardPoint(GoToPoint);
        });
        WaitRealtime(3f);
        Wait(0.5f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.03.YOUR_FLESH_IS_YOUR_CELL".T(), 0.3f);
        Wait(0.5f);
        SpawnEnemy(TestSubject01);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.04.TAKE_OVER_THIS_BODY".T(), 0.4f);
        WaitRealtime(2f);
        Activate(TeleportPower);
        EnemyCountBelowWithSpawners(2);
        ExecuteFunction(delegate
        {
            flow.ReleasePlayerMovementTowardsPoint();
        });
        ExecuteFunction(delegate
        {
            // Reverses the DogDoor animation started at the beginning, after the player is
            // released.
            DogDoor.PlayReversed();
        });
        WaitRealtime(1f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.05.GET_USED_TO_IT".T(), 0.4f);
        Wait(4f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.06.DO_IT_AGAIN".T(), 0.4f);
        EnemyCountBelowWithSpawners(1);
        WaitRealtime(1f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant1.07.YOUR_BRAIN_FITS_THE_PURPOSE".T(), 1f);
        WaitRealtime(3.5f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
