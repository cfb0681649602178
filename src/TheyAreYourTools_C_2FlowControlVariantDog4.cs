/*
 * After a teleport and fade-in, shows a pipe-separated line of text, opens the dog door 2 seconds
 * later, and loads the next level 2.5 seconds after the player enters the door trigger.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class TheyAreYourTools_C_2FlowControlVariantDog4 : LevelTimeline
{
    public ObjectTransformer DogDoor;
    public GameObject TeleportTo01;
    public GameObject DoorTrigger;

    void Start()
    {
        Init();
        WaitForLevelLoad();
        TeleportPlayer(TeleportTo01.gameObject);

        StandardFadeIn(1);
        DisplayText("The System|will|set|you|free", 0.4f);

        WaitRealtime(2f);

        ExecuteFunction(() =>
        {
            DogDoor.Play();
        });

        WaitUntilPlayerEntersTrigger(DoorTrigger);

        WaitRealtime(2.5f);

        ImplementedAction(() =>
        {
            return flow.LoadNextLevel();
        });

    }
}
