/*
 * Three level scripts build the same kind of step sequence in Start. They differ only in the
 * countdown digit, the range of clear-server rounds and the closing app. Steps are queued in
 * order: the player drops while facing LookAt, the eraser comes on once they land, and each round
 * waits for a block to be destroyed before running an APPClearServer app. Rounds rely on a local
 * initialCubeCount captured by the round closures and on the static
 * piCyberSpaceDestructibleBlock.CubeCount, which a block lowers only after its shrink ends.
 * Variants 1 and 2 end by changing the gravity modifier and starting a tunnels app; variant 3 ends
 * in an app named by string.
 */
using NodeCanvas;
using UnityEngine;

public class piCyberSpace1_FFlowControlVariant_1 : LevelTimeline
{
    public GameObject ServerContent;
    public GameObject FallingBlocker;
    public GameObject LookAt;
    public GameObject SecondFloor;

    private void Start ()
    {
        Init ();
        WaitForLevelLoad ();

        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                // Kept off during the drop so nothing can be aimed at and erased; it is switched
                // back on only after the player lands.
                piCyberSpaceEraser.Instance.enabled = false;
            }
        );
 
        ExecuteFunction (
            () =>
            {
                flow.SetMaximumVerticalAngleOfPlayersHead (90f);
            }
        );

        // The look set here stays in force until ReleasePlayerLookAt in the landing step below.
        MakePlayerLookAt (LookAt);

        ExecuteFunction (
            () =>
            {
                cyberflow.AsciiFilter ();
            }
        );


        ExecuteFunction (
            () =>
            {
                // Gravity modifier of 2 for the fall that starts when FallingBlocker is
                // deactivated; after the rounds it is set to -3.5.
                PlayerController.Instance.gravityModifier = 2f;
            }
        );

        FadeInWithoutHotswitch ();

        BlockPlayerActions (true);

        // Shows the variant's number, here "2", as banner text in its own animation timeline,
        // which kills itself when finished; a 0.75 s phase comes before the text.
        SHGUIanimationtimeline an = new SHGUIanimationtimeline { KillOnFinish = true };
        an.NewPhase ().EndAfter (0.75f);
        an.DisplayFigletText ("2", 0.3f, 0.25f, false, FigletFontType.Banner3);
 
        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        Deactivate (FallingBlocker);

        WaitRealtime (0.1f);

        // Returns Running until the player is grounded, so the sequence holds here for the whole
        // fall; the 0.1 s wait puts the first check after FallingBlocker is gone.
        ImplementedAction (
            () =>
            {
                return PlayerController.Instance.IsGrounded ? Status.Success : Status.Running;
            }
        );


        Punch ();

        ExecuteFunction (
            () =>
            {
                // Landing beat: the eraser can now destroy blocks, looking is unblocked, and the
                // look lock from MakePlayerLookAt is released.
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play ();
                piCyberSpaceEraser.Instance.enabled = true;
                BlockPlayerLooking (false);
                LevelFlowControl.Instance.ReleasePlayerLookAt ();

                SetLocalAmbient.Instance.LocalFogPower = 1.4f;
            }
        );

        WaitRealtime (0.2f);

        DisplayFigletTextAndDontWait ("DO|IT|AGAIN", 0.4f, 0.3f, true, FigletFontType.Banner3);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        BlockPlayerWalking (true);

        // Passed as the total to every APPClearServer; this variant runs rounds i = 3, 4, 5 and 6,
        // four of the twelve.
        int total = 12;
        // Gives the closures a variable to share; each round overwrites it in OnStart before its
        // EndCondition is first read.
        int initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;

        for ( int i = 3; i < 7; i++ )
        {
            // A fresh copy per iteration: the lambdas run later, and capturing i directly would
            // make every round see the loop's final value, 7.
            int index = i;
            NewPhase ().OnStart( 
                () =>
                {
                    if ( index > 0 )
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear more space", "clearServer_" + index.ToString (), 0f, 4f);
                    }
                    else
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear the server content", "clearServer_" + index.ToString (), 0f, 1f);
                    }
                    // Re-read when the round begins, so only a block destroyed after that point
                    // ends it.
                    initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;
                }
            ).EndCondition (
                () =>
                {
                    // Strictly less, so one destroyed block is enough; CubeCount drops only when a
                    // block's 0.35 s shrink finishes, so this fires after the block vanishes, not
                    // at the click.
                    return piCyberSpaceDestructibleBlock.CubeCount < initialCubeCount;
                }
            ).OnEnd (
                () =>
                {
                    // Marks this round's tutorial key, such as clearServer_3, as known and clears
                    // the prompt before the app runs.
                    TutorialManager.CURRENT.SetPlayerKnowledge ("clearServer_" + index.ToString (), true);
                    TutorialManager.CURRENT.ResetTutorialMessage ();
                    TextManager.THIS.Clear ();
                }
            );

            Punch ();

            // The second argument is i == total - 1, which needs i = 11; with rounds 3 to 6 it is
            // false in every round here.
            RunSHApp (new APPClearServer (i, total), i == total - 1, true);

            ExecuteFunction (
                () =>
                {
                    Crosshair2D.Instance.SetEnabled (false);
                    // Each destroyed block locks the player's look onto itself for 4 (see
                    // StartDestruction); this drops that lock once the app is done.
                    LevelFlowControl.Instance.ReleasePlayerLookAt ();
                }
            );

            Punch ();

            // Reapplied at the end of each round so the next round starts with walking blocked
            // again.
            BlockPlayerWalking (true);
        }

        ExecuteFunction (
            () =>
            {
                piCyberSpaceEraser.Instance.enabled = true;
                PlayerActions.CURRENT.ForcedLookSpeed = 10f;
                // ForcedLookSpeed is set to 10 before the lock call that turns the player back
                // toward LookAt.
                flow.LockPlayerLookAt (LookAt.transform, true, 0.3f);
            }
        );

		ExecuteFunction (
			() =>
			{
				// Replaces the earlier modifier of 2 with -3.5 just before SecondFloor is
				// deactivated.
				PlayerController.Instance.gravityModifier = -3.5f;
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play ();
            }
		);

        Deactivate (SecondFloor);

        WaitRealtime (1.5f);

        DisplayFigletTextAndDontWait ("THEY|WON'T|GIVE|UP|EASILY", 0.25f, 0.05f, true, FigletFontType.Banner3);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        WaitRealtime (1.5f);
        
        // Built and initialised when Start runs, but started only when the sequence reaches
        // RunSHApp.
        AppTunnelsServer aaa = new AppTunnelsServer ()
        {
            TunnelFileName = "TunnelsServerV4_0",
            TunnelsLength = 3.5f,
        };
        aaa.overrideFadeInSpeed = float.MaxValue;
        aaa.InitTimeline (false);
        RunSHApp (aaa, true, true);
        // 9999999 s is about 115 days, so the sequence effectively stops here once the tunnels app
        // is running.
        WaitRealtime (9999999f);
    }
}
public class piCyberSpace1_FFlowControlVariant_2 : LevelTimeline
{
    public GameObject ServerContent;
    public GameObject FallingBlocker;
    public GameObject LookAt;
    public GameObject SecondFloor;

    private void Start ()
    {
        Init ();
        WaitForLevelLoad ();

        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                piCyberSpaceEraser.Instance.enabled = false;
            }
        );
 
        ExecuteFunction (
            () =>
            {
                flow.SetMaximumVerticalAngleOfPlayersHead (90f);
            }
        );

        MakePlayerLookAt (LookAt);

        ExecuteFunction (
            () =>
            {
                cyberflow.AsciiFilter ();
            }
        );


        ExecuteFunction (
            () =>
            {
                PlayerController.Instance.gravityModifier = 2f;
            }
        );

        FadeInWithoutHotswitch ();

        BlockPlayerActions (true);

        SHGUIanimationtimeline an = new SHGUIanimationtimeline { KillOnFinish = true };
        an.NewPhase ().EndAfter (0.75f);
        // This variant's countdown digit is 3; variant 1 shows 2 and variant 3 shows 4.
        an.DisplayFigletText ("3", 0.3f, 0.25f, false, FigletFontType.Banner3);
 
        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        Deactivate (FallingBlocker);

        WaitRealtime (0.1f);

        ImplementedAction (
            () =>
            {
                return PlayerController.Instance.IsGrounded ? Status.Success : Status.Running;
            }
        );


        Punch ();

        ExecuteFunction (
            () =>
            {
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play ();
                piCyberSpaceEraser.Instance.enabled = true;
                BlockPlayerLooking (false);
                LevelFlowControl.Instance.ReleasePlayerLookAt ();

                SetLocalAmbient.Instance.LocalFogPower = 1.4f;
            }
        );

        WaitRealtime (0.2f);

        DisplayFigletTextAndDontWait ("CONTINUE", 0.4f, 0.3f, true, FigletFontType.Banner3);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        BlockPlayerWalking (true);

        int total = 12;
        int initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;

        // Four rounds again, i = 6 to 9, so the tutorial keys run from clearServer_6 to
        // clearServer_9.
        for ( int i = 6; i < 10; i++ )
        {
            int index = i;
            NewPhase ().OnStart( 
                () =>
                {
                    if ( index > 0 )
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear more space", "clearServer_" + index.ToString (), 0f, 4f);
                    }
                    else
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear the server content", "clearServer_" + index.ToString (), 0f, 1f);
                    }
                    initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;
                }
            ).EndCondition (
                () =>
                {
                    return piCyberSpaceDestructibleBlock.CubeCount < initialCubeCount;
                }
            ).OnEnd (
                () =>
                {
                    TutorialManager.CURRENT.SetPlayerKnowledge ("clearServer_" + index.ToString (), true);
                    TutorialManager.CURRENT.ResetTutorialMessage ();
                    TextManager.THIS.Clear ();
                }
            );

            Punch ();

            RunSHApp (new APPClearServer (i, total), i == total - 1, true);

            ExecuteFunction (
                () =>
                {
                    Crosshair2D.Instance.SetEnabled (false);
                    LevelFlowControl.Instance.ReleasePlayerLookAt ();
                }
            );

            Punch ();

            BlockPlayerWalking (true);
        }

        ExecuteFunction (
            () =>
            {
                piCyberSpaceEraser.Instance.enabled = true;
                PlayerActions.CURRENT.ForcedLookSpeed = 10f;
                flow.LockPlayerLookAt (LookAt.transform, true, 0.3f);
            }
        );

		ExecuteFunction (
			() =>
			{
				PlayerController.Instance.gravityModifier = -3.5f;
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play ();
            }
		);

        Deactivate (SecondFloor);

        WaitRealtime (1.5f);

        DisplayFigletTextAndDontWait ("ALMOST|MADE|IT", 0.25f, 0.05f, true, FigletFontType.Banner3);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        WaitRealtime (1.5f);
        
        AppTunnelsServer aaa = new AppTunnelsServer ()
        {
            TunnelFileName = "TunnelsServerV4_0",
            TunnelsLength = 3.5f,
        };
        aaa.overrideFadeInSpeed = float.MaxValue;
        aaa.InitTimeline (false);
        RunSHApp (aaa, true, true);
        WaitRealtime (9999999f);
    }

    /// <summary>
    /// Plays RedTextPunch as a queued step, so the effect fires when the sequence reaches each
    /// Punch call rather than while Start is running.
    /// </summary>
    private void Punch ()
    {
         ExecuteFunction (
             () =>
             {
                Utilities.CameraEffects.CameraEffectsManager.Instance["RedTextPunch"].Play ();
             }
         );
    }
}
public class piCyberSpace1_FFlowControlVariant_3 : LevelTimeline
{
    public GameObject ServerContent;
    public GameObject FallingBlocker;
    public GameObject LookAt;
    public GameObject SecondFloor;

    private void Start ()
    {
        Init ();
        WaitForLevelLoad ();

        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                piCyberSpaceEraser.Instance.enabled = false;
            }
        );
 
        ExecuteFunction (
            () =>
            {
                flow.SetMaximumVerticalAngleOfPlayersHead (90f);
            }
        );

        MakePlayerLookAt (LookAt);

        ExecuteFunction (
            () =>
            {
                cyberflow.AsciiFilter ();
            }
        );


        ExecuteFunction (
            () =>
            {
                PlayerController.Instance.gravityModifier = 2f;
            }
        );

        FadeInWithoutHotswitch ();

        BlockPlayerActions (true);

        SHGUIanimationtimeline an = new SHGUIanimationtimeline { KillOnFinish = true };
        an.NewPhase ().EndAfter (0.75f);
        an.DisplayFigletText ("4", 0.3f, 0.25f, false, FigletFontType.Banner3);
 
        BlockPlayerActions (true);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        Deactivate (FallingBlocker);

        WaitRealtime (0.1f);

        ImplementedAction (
            () =>
            {
                return PlayerController.Instance.IsGrounded ? Status.Success : Status.Running;
            }
        );


        Punch ();

        ExecuteFunction (
            () =>
            {
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play ();
                piCyberSpaceEraser.Instance.enabled = true;
                BlockPlayerLooking (false);
                LevelFlowControl.Instance.ReleasePlayerLookAt ();

                SetLocalAmbient.Instance.LocalFogPower = 1.4f;
            }
        );

        WaitRealtime (0.2f);

        DisplayFigletTextAndDontWait ("NOW|IS|THE|TIME", 0.4f, 0.3f, true, FigletFontType.Banner3);

        ExecuteFunction (
            () =>
            {
                Crosshair2D.Instance.SetEnabled (false);
            }
        );

        BlockPlayerWalking (true);

        int total = 12;
        int initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;

        // Runs up to total, so rounds 9, 10 and 11; only round 11 meets i == total - 1, so it is
        // the only RunSHApp call here with a true second argument.
        for ( int i = 9; i < total; i++ )
        {
            int index = i;
            NewPhase ().OnStart( 
                () =>
                {
                    if ( index > 0 )
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear more space", "clearServer_" + index.ToString (), 0f, 4f);
                    }
                    else
                    {
                        TutorialManager.CURRENT.RequestTutorialMessage ("LEFT CLICK to clear the server content", "clearServer_" + index.ToString (), 0f, 1f);
                    }
                    initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;
                }
            ).EndCondition (
                () =>
                {
                    return piCyberSpaceDestructibleBlock.CubeCount < initialCubeCount;
                }
            ).OnEnd (
                () =>
                {
                    TutorialManager.CURRENT.SetPlayerKnowledge ("clearServer_" + index.ToString (), true);
                    TutorialManager.CURRENT.ResetTutorialMessage ();
                    TextManager.THIS.Clear ();
                }
            );

            Punch ();

            RunSHApp (new APPClearServer (i, total), i == total - 1, true);

            ExecuteFunction (
                () =>
                {
                    Crosshair2D.Instance.SetEnabled (false);
                    LevelFlowControl.Instance.ReleasePlayerLookAt ();
                }
            );

            Punch ();

            BlockPlayerWalking (true);
        }

        // Unlike the other two variants, there is no gravity change or tunnels app: the app named
        // by this string runs and the sequence then parks on the long wait.
        RunSHApp ( "APPmindcopyPhaseShowConnection", true, true );

        WaitRealtime (9999999f);
    }

    /// <summary>
    /// Same as variant 2's Punch: RedTextPunch played as a queued step.
    /// </summary>
    private void Punch ()
    {
         ExecuteFunction (
             () =>
             {
                Utilities.CameraEffects.CameraEffectsManager.Instance["RedTextPunch"].Play ();
             }
         );
    }
}
