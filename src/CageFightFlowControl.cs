/*
 * Lays out the cage-fight level in Start as an ordered series of LevelTimeline calls: fade in,
 * show text and a melee tip, wait until fewer than six enemies remain, open both doors, remove the
 * obstacle, enable the trigger, show a throw tip, then end the level.
 */
using UnityEngine;

public class CageFightFlowControl : LevelTimeline
{
    public ObjectTransformer MMADoor;
    public ObjectTransformer MMADoor2;
    public GameObject NavMeshObstacle;
    public GameObject Trigger;

    void Start()
    {
        Init();
        WaitForLevelLoad();

        StandardFadeIn(1);

        DisplayText("CageFightFlowControl.01.YOU_RE_NEW_YOU_FIGHT".T(), 0.4f, false);

        // The tutorial request is wrapped in ExecuteFunction so it runs at this point in the
        // sequence rather than straight away in Start.
        ExecuteFunction(() =>
        {
            flow.RequestTutorialMessage("TUTORIAL_MELEE_INPUT", "MELEE", 5f);
        });

        EnemyCountBelow(6);

        Wait(1f);

        ExecuteFunction(() =>
        {

            MMADoor.Play();
            MMADoor2.Play();

        });

        Deactivate(NavMeshObstacle);

        Activate(Trigger);

        DisplayText("CageFightFlowControl.02.JUST_A_WARM_UP".T(), 1f, false);

        ExecuteFunction(() =>
        {
            flow.RequestTutorialMessage("THROW_TUTORIAL_INPUT", "THROW", 5f);
        });


        KillemAllEnding(false);
    }
}
