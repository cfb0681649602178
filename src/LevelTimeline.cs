/*
 * Runs a level script as an ordered list of LevelPhase steps. A subclass calls Init, then calls
 * builder methods such as Wait, ExecuteFunction or ImplementedAction, and each of these appends a
 * phase. Update then moves through the phases and can end several finished ones in the same frame.
 * The builder methods run when the script is defined, but the delegates they capture run only when
 * the timeline reaches their phase, so work done outside a delegate (building SHGUI views,
 * advancing the screenshot index, finding objects) happens at definition time. Most helpers
 * forward to the LevelFlowControl on the same GameObject. Update does nothing until level scripts
 * are loaded and the subclass's type name matches the scene name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// This class defines a timeline that can take multiple actions depending on progress and time of specific objects in the level.
/// In short, LevelPhase is a basic timeline step that can be easily defined using NewPhase, which adds a step to the timeline.
/// The steps are run consecutively. To define a step the following functions are implemented:
/// 
/// EndCondition	- Skip to next phase as soon as a condition specified in a delegate function becomes true
/// EndAfter	- Skip to next phase as soon as a specific time (in seconds) has passed
/// Delay		- Delay a phase in seconds (time before a timeline step actually starts)
/// OnStart		- Call a specific function as soon as this phase is entered
/// OnUpdate	- Call a specific function in every Unity update as long as this phase is active.
/// OnEnd		- Call a specific function as soon as the phase is ended.
/// Skip		- Jump to end of phase
/// Name		- Define a name of a phase. Only used for debugging purposes
/// 
/// All methods above return the phase itself, so you can use stuff like this for shorthand notation:
/// NewPhase().EndAfter(1).OnStart(someFunction)
///
/// The class also implements more generic wrappers for game functions, targeting the level designer style of development
/// </summary>
public class LevelTimeline : MonoBehaviour
{
    /// <summary>
    /// Set by Init to the most recently initialised timeline; stays null until some subclass calls
    /// Init.
    /// </summary>
    public static LevelTimeline Instance = null;

    /// <summary>
    /// Phases in play order; null until the first NewPhase call, and Update does no phase work
    /// while it is null.
    /// </summary>
    protected List<LevelPhase> phases;
    /// <summary>
    /// Index of the current phase; Update only moves it forward and stops at the last index.
    /// </summary>
    protected int phase;
    protected float time;
    protected float progress;
    /// <summary>
    /// Update sets this only when phase is at or beyond phases.Count; the advance loop stops at the
    /// last index and never gets there itself.
    /// </summary>
    protected bool finished;
    /// <summary>
    /// Looked up on this GameObject by Init; each is null when that component is absent there.
    /// Builder lambdas read them when their phase runs, not when the phase is created.
    /// </summary>
    protected LevelFlowControl flow;
    protected CyberspaceFlowControl cyberflow;
    protected DogPrisonAFlowControl dogFlow;

    /// <summary>
    /// The getter calls ListT on each access; ReactToPlayerNotMovement reads it to pick a random
    /// line.
    /// </summary>
    private List<string> moveText
    {
        get
        {
            return "LevelTimeline.01.KEEP_WALKING__KEEP_MOVING__KEEP".ListT();
        }
    }

    //The LevelPhase class represents a timeline point
    protected class LevelPhase
    {
        /// <summary>
        /// Used only for debug naming; helpers that never call Name, such as
        /// WaitUntilPlayerEntersTrigger, keep this placeholder.
        /// </summary>
        public string name = "<<<Unnamed Phase>>>";
        /// <summary>
        /// onStart, onEnd and onUpdate are called from Start, End and Update or ForceUpdate, each
        /// only when non-null.
        /// </summary>
        private Action onStart, onEnd, onUpdate, onRedraw;
        /// <summary>
        /// When set, this replaces the duration test: the phase ends only when it returns true, and
        /// duration then matters only for GetProgress.
        /// </summary>
        private Func<bool> overrideEndCondition = null;
        /// <summary>
        /// Seconds since the phase started; negative while a Delay counts down, and set back to
        /// zero by Start.
        /// </summary>
        public float timer;
        /// <summary>
        /// A negative duration makes the phase end on the frame it starts, because the freshly
        /// started timer of 0 already exceeds it.
        /// </summary>
        private float duration = -1;
        /// <summary>
        /// Kept so Reset can restore the countdown; Delay writes it together with the timer.
        /// </summary>
        private float delay = 0;
        /// <summary>
        /// Set by Update or Skip and cleared only by Start or Reset; End leaves it as it is.
        /// </summary>
        public bool finished = false;
        public bool started = false;
        /// <summary>
        /// When true, the timer uses unscaled delta time, so the phase keeps its pace when the time
        /// scale changes.
        /// </summary>
        public bool isRealTime = false;

        public LevelPhase()
        {
        }

        /// <summary>
        /// Runs once, when the timer first reaches zero. Zeroing the timer drops any overshoot: a 2
        /// s delay crossed at 2.03 s still starts the duration at 0.
        /// </summary>
        public void Start()
        {
            // Start clears finished and zeroes the timer before onStart runs; the delay has
            // already elapsed by now.
            this.finished = false;
            this.timer = 0f;
            this.started = true;
            if (this.onStart != null)
            {
                this.onStart();
            }
        }

        /// <summary>
        /// Advances this phase by one frame: counts down the delay, starts the phase, tests whether
        /// it has ended, then runs onUpdate. The timeline calls it once per frame for the current
        /// phase, and once more for each phase it moves into in the same frame.
        /// </summary>
        public void Update()
        {
            //Update timer - if we use real time, use Time.unscaledDeltaTime. If not, use delta time
            if (this.isRealTime)
                timer += Time.unscaledDeltaTime;
            else
                timer += Time.deltaTime;

            //Reject any further updates if we are in the initial delay period
            if (timer < 0)
                return;

            //Start this phase if we are active and have not started yet.
            if (!started)
            {
                this.Start();
            }

            //Determine when this phase should end: if this phase has an end condition delegate, check it,
            //otherwise finish the phase once the duration has passed.
            if (this.overrideEndCondition == null)
            {
                // The comparison is strict: EndAfter(1) ends on the first frame the timer is above
                // 1 s, and the default duration of -1 ends on the starting frame, with the timer
                // at 0.
                if (timer > this.duration)
                {
                    this.finished = true;
                }
            }
            else
            {
                // Polled every frame while this phase is current, and still polled after it turns
                // true if this is the last phase, since the timeline keeps updating it.
                if (this.overrideEndCondition())
                {
                    this.finished = true;
                }
            }

            // On the frame the phase finishes, onUpdate is skipped, so a phase that ends instantly
            // never runs it.
            if (this.onUpdate != null && !finished)
            {
                this.onUpdate();
            }
        }

        /// <summary>
        /// Runs onUpdate without touching the timer or checking the delay, started or finished
        /// state.
        /// </summary>
        public void ForceUpdate()
        {
            if (this.onUpdate != null)
            {
                this.onUpdate();
            }
        }

        /// <summary>
        /// Called by the timeline when it moves past this phase. Clearing started means a later
        /// Update would call Start again, which would also clear finished.
        /// </summary>
        public void End()
        {
            this.started = false;
            if (this.onEnd != null)
            {
                this.onEnd();
            }
        }

        /// <summary>
        /// Delay(2) sets the timer to -2, so Update returns early for about 2 s before Start runs.
        /// </summary>
        public LevelPhase Delay(float delay)
        {
            this.delay = delay;
            this.timer = -delay;
            return this;
        }

        public LevelPhase OnStart(Action method)
        {
            this.onStart = method;
            return this;
        }

        public LevelPhase OnUpdate(Action method)
        {
            this.onUpdate = method;
            return this;
        }

        public LevelPhase OnRedraw(Action method)
        {
            this.onRedraw = method;
            return this;
        }

        public LevelPhase OnEnd(Action method)
        {
            this.onEnd = method;
            return this;
        }

        /// <summary>
        /// Once a condition is given, EndAfter values on this phase feed only GetProgress.
        /// </summary>
        public LevelPhase EndCondition(Func<bool> method)
        {
            this.overrideEndCondition = method;
            return this;
        }

        /// <summary>
        /// Has the same effect as EndAfter; NewPhase calls it with -1, so new phases end instantly
        /// unless configured otherwise.
        /// </summary>
        public LevelPhase SetDuration(float duration)
        {
            this.duration = duration;
            return this;
        }

        public LevelPhase EndAfter(float duration)
        {
            this.duration = duration;
            return this;
        }

        public LevelPhase EndInstantly()
        {
            this.duration = -1.0f;
            return this;
        }

        /// <summary>
        /// Makes the phase playable again: the delay countdown restarts and Start will run again.
        /// It does not move the timeline's index.
        /// </summary>
        public LevelPhase Reset()
        {
            this.finished = false;
            this.timer = -this.delay;
            this.started = false;
            return this;
        }

        /// <summary>
        /// Marks the phase done and runs onUpdate once more. The mark holds only on a phase that
        /// has already started, because Start clears finished and the timer; the timeline then ends
        /// the phase on its next Update.
        /// </summary>
        public LevelPhase Skip()
        {
            // For a positive duration this makes GetProgress return 1, e.g. duration 3 gives a
            // timer of 3.1.
            this.timer = this.duration + 0.1f;
            if (this.onUpdate != null)
            {
                this.onUpdate();
            }
            this.finished = true;
            return this;
        }

        public LevelPhase SetRealTime(bool isRealTime)
        {
            this.isRealTime = isRealTime;
            return this;
        }

        public LevelPhase Name(string name)
        {
            this.name = name;
            return this;
        }

        /// <summary>
        /// Returns timer / duration clamped to 0..1. EndAfter(4) at timer 1 gives 0.25. During a
        /// delay the negative timer gives 0, and a running phase with the default duration of -1
        /// also gives 0.
        /// </summary>
        public float GetProgress()
        {
            return Mathf.Clamp01(this.timer / this.duration);
        }
    }

    /// <summary>
    /// Looked up through T on each read; DisconnectGlitchApp uses its length to keep every copy
    /// within a screen row.
    /// </summary>
    protected string ErrorString { get { return "LevelTimeline.02.ERROR".T(); } }

    /// <summary>
    /// Empty here. Nothing in this class calls Init, so a derived Start has to call it, or flow,
    /// cyberflow, dogFlow and Instance stay unset.
    /// </summary>
    public virtual void Start()
    {
    }
    List<string> _moveText;
    string _errorString;

    protected void Init()
    {
        phase = 0;
        progress = 0;
        cyberflow = gameObject.GetComponent<CyberspaceFlowControl>();
        flow = gameObject.GetComponent<LevelFlowControl>();
        this.dogFlow = base.gameObject.GetComponent<DogPrisonAFlowControl>();
        LevelTimeline.Instance = this;
    }

    bool nameChecked = false;
    bool okay = false;

    /// <summary>
    /// Compares the runtime type name with the scene name, after spaces become underscores, '#' is
    /// dropped and FlowControl is appended. For a scene named "Level 2#" the accepted names are
    /// Level_2FlowControl, or any name starting with Level_2FlowControlVariant. ToString gives the
    /// full type name, so it includes any namespace.
    /// </summary>
    bool SpecialCheck()
    {
        string expected = Application.loadedLevelName.Replace(' ', '_').Replace("#", string.Empty) + "FlowControl";
        string type = GetType().ToString();
        if (expected == type)
            return true;
        if (type.StartsWith(expected + "Variant"))
            return true;
        return false;
    }

    //Update is called once per frame
    void Update()
    {
        // Nothing runs, not even the name check, until LevelSetup reports that its scripts are
        // loaded.
        if (!LevelSetup.Instance.ScriptsLoaded)
        {
            return;
        }

        // The result is cached, so the check runs once per component.
        if (!nameChecked)
        {
            okay = SpecialCheck();
            nameChecked = true;
        }
        // On a mismatch no phase ever runs, and the warnings and expected names are logged again
        // on every frame.
        if (!okay)
        {
            string expected = Application.loadedLevelName.Replace(' ', '_').Replace("#", string.Empty) + "FlowControl";
            Debug.Log("NIE UŻYWASZ FLOW CONTROLA Z POPRAWNĄ NAZWĄ SCENY. TO NIE BĘDZIE TOLEROWANE. UŻYJ PRZYCISKU BY STWORZYC FLOW CONTROL.");
            Debug.Log("YOU'RE NOT USING FLOW CONTROL WITH A PROPER SCENE NAME. THIS WILL NOT BE TOLERATED. USE THE BUTTON TO GENERATE NEW FLOW CONTROL.");
            Debug.Log("EXPECTED NAME: " + expected);
            Debug.Log("OR: " + expected + "Variant[ANYTHING_HERE]");
            return;
        }
        if (null != phases)
        {
            if (phase >= phases.Count)
            {
                finished = true;
            }
            else
            {
                LevelPhase current = phases[phase];
                // Only the current phase is updated; later phases keep their timers and delays
                // untouched until they are reached.
                current.Update();

                //While the current phase is finished, end it and move on to the next one.
                while (current.finished && phase < phases.Count - 1 && phase >= 0)
                {
                    // Several instant phases can pass in one frame. With ExecuteFunction,
                    // ExecuteFunction, Wait(2), a single frame ends both functions and starts the
                    // wait. The loop stops at the last phase, which is never ended and is updated
                    // again every frame.
                    current.End();
                    phase++;
                    current = phases[phase];
                    // The next phase is updated in the same frame, so it also receives this
                    // frame's delta time.
                    current.Update();
                }
            }
        }
    }

    /// <summary>
    /// Every helper ends up here; phases are appended in call order, which is the order in which
    /// they play.
    /// </summary>
    protected LevelPhase NewPhase()
    {
        if (null == phases)
        {
            phases = new List<LevelPhase>();
        }
        LevelPhase p = new LevelPhase().SetDuration(-1);
        phases.Add(p);
        return p;
    }

    //Execute a method and never wait for it to end
    protected LevelPhase ExecuteFunction(Action method)
    {
        // The method runs from OnStart, and the phase finishes on the frame it starts, so the
        // timeline moves on at once.
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ExecuteFunction (");
        nameBuilder.Append(method.Method.Name);
        nameBuilder.Append(")");
        return NewPhase().
            OnStart(method).
            EndInstantly().
            Name(nameBuilder.ToString());
    }

    //Just wait
    protected LevelPhase Wait(float delay)
    {
        // Counts scaled time, so a slower time scale stretches the wait; WaitRealtime counts
        // unscaled time instead.
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Wait (");
        nameBuilder.Append(delay);
        nameBuilder.Append(")");
        return NewPhase().
            EndAfter(delay).
            SetRealTime(false).
            Name(nameBuilder.ToString());
    }

    //Wait, and perform an action while the player is dead
    protected LevelPhase WaitXSecondsOrPerformActionOnPlayerDeath(float delay, Action onPlayerDeath)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("WaitXSecondsOrPerformActionOnPlayerDeath (");
        nameBuilder.Append(delay);
        nameBuilder.Append(")");
        // This local hides the phase index field; the lambdas below capture it so they can read
        // this phase's own progress.
        LevelPhase phase = NewPhase();
        // onPlayerDeath is called on every frame the player counts as really dead, not just once.
        // The end test, progress reaching 1, amounts to timer >= delay, e.g. 3 s for a delay of 3.
        phase.OnUpdate(() => { if (PlayerActions.CURRENT.IsReallyDead() && onPlayerDeath != null) { onPlayerDeath(); } }).
                EndCondition(() => { return phase.GetProgress() >= 1; }).
                EndAfter(delay).
                SetRealTime(false).
                Name(nameBuilder.ToString());
        return phase;
    }
    //Just wait
    protected LevelPhase WaitRealtime(float delay)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("WaitRealtime (");
        nameBuilder.Append(delay);
        nameBuilder.Append(")");
        return NewPhase().
            EndAfter(delay).
            SetRealTime(true).
            Name(nameBuilder.ToString());
    }

    protected LevelPhase Timeshift(float duration, float amount)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Timeshift (");
        nameBuilder.Append(duration);
        nameBuilder.Append(",");
        nameBuilder.Append(amount);
        nameBuilder.Append(")");
        // Calls flow.Timeshift once when reached and does not wait for it to finish.
        return ExecuteFunction(() => flow.Timeshift(duration, amount, false)).
            Name(nameBuilder.ToString());
    }

    protected LevelPhase DisplayText(string text, float delay = 0.4f, bool silent = false)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("DisplayText (");
        nameBuilder.Append(text);
        nameBuilder.Append(",");
        nameBuilder.Append(delay);
        nameBuilder.Append(")");
        // The overlay text is queued only when no challenge is active or the challenge has one of
        // two IDs. Under any other challenge an empty instantly-ending phase is added instead, so
        // callers still get a phase to chain on.
        if (GameplayModifiers.CurrentChallenge == null || (GameplayModifiers.CurrentChallenge != null && (GameplayModifiers.CurrentChallenge.ID == 121 || GameplayModifiers.CurrentChallenge.ID == 1321)))
        {
            return ExecuteFunction(() => flow.DisplayOverlayText(text, delay, silent))
                .Name(nameBuilder.ToString());
        }
        else
        {
            return NewPhase().EndInstantly();
        }
    }

    protected LevelPhase PlayObjectTransformers(GameObject object_transformer)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ActivateObjectTransformers (");
        // The name records only whether an object was passed, as True or False.
        nameBuilder.Append(object_transformer != null);
        nameBuilder.Append(")");
        return ExecuteFunction(() => {
            // Looked up when the phase runs; without an ObjectTransformerDistributor, nothing
            // plays.
            var tmp = object_transformer.GetComponent<ObjectTransformerDistributor>();
            if (tmp != null)
            {
                tmp.Play();
            }
        })
            .Name(nameBuilder.ToString());
    }

    /// <summary>
    /// Polls method once per frame, starting on the frame the phase begins, until it returns
    /// Success or Failure; any other status keeps the phase current. Both outcomes end the phase in
    /// the same way, and there is no timeout.
    /// </summary>
    protected LevelPhase ImplementedAction(Func<NodeCanvas.Status> method)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ImplementedAction (");
        nameBuilder.Append(method.Method.Name);
        nameBuilder.Append(")");
        return
            NewPhase().EndCondition(() =>
            {
                var status = method();
                return status == NodeCanvas.Status.Success || status == NodeCanvas.Status.Failure;
            }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase EnemyCountBelow(int enemyCount)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("EnemyCountBelow (");
        nameBuilder.Append(enemyCount);
        nameBuilder.Append(")");
        return NewPhase().EndCondition(() =>
        {
            // Strict comparison: EnemyCountBelow(1) waits until the count reaches 0.
            return flow.GetCurrentEnemyCount() < enemyCount;
        }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase EnemyCountBelowWithSpawners(int enemyCount)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("EnemyCountBelowWithSpawners (");
        nameBuilder.Append(enemyCount);
        nameBuilder.Append(")");
        return NewPhase().EndCondition(() =>
        {
            // Same test as EnemyCountBelow, but counted by GetCurrentEnemyCountWithSpawners.
            return flow.GetCurrentEnemyCountWithSpawners() < enemyCount;
        }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase WaitUntilPlayerKillEnoughEnemies(int enemyCount)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("WaitUntilPlayerKillEnoughEnemies (");
        nameBuilder.Append(enemyCount);
        nameBuilder.Append(")");
        return NewPhase().EndCondition(() =>
        {
            // Also strict: with enemyCount 5, the phase ends once kills reach 6.
            return LevelSetup.CurrentGameKills > enemyCount;
        }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase SpawnEnemy(GameObject enemy)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("SpawnEnemy (");
        nameBuilder.Append(enemy != null ? enemy.name : "null");
        nameBuilder.Append(")");
        // No duration is set, so the phase keeps the -1 default and ends on the frame SpawnEnemy
        // runs.
        return NewPhase().OnStart(() => flow.SpawnEnemy(enemy)).
            Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase KillemAllEnding(bool clicktrough = false)
    {
        // With click-through and no challenge, two phases are added: one waiting on
        // KillemAllWaiter, then the click-through ending, and only the second is returned.
        // Otherwise a single phase waits on KillemAllEnding.
        if (clicktrough && GameplayModifiers.CurrentChallenge == null)
        {
            this.ImplementedAction(new Func<NodeCanvas.Status>(this.flow.KillemAllWaiter));
            return ImplementedAction(new Func<NodeCanvas.Status>(() => { return this.flow.SuperHotSuperHotEndingClickThrough(3); }));
        }
        else
        {
            return ImplementedAction(new Func<NodeCanvas.Status>(this.flow.KillemAllEnding));
        }
    }

    /// <summary>
    /// Each Block helper queues one instant call to the matching flow method with the given flag.
    /// </summary>
    protected LevelPhase BlockPlayerLooking(bool block)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("BlockPlayerLooking (");
        nameBuilder.Append(block);
        nameBuilder.Append(")");
        return ExecuteFunction(() => flow.BlockPlayerLooking(block)).Name(nameBuilder.ToString());
    }

    protected LevelPhase BlockPlayerWalking(bool block)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("BlockPlayerWalking (");
        nameBuilder.Append(block);
        nameBuilder.Append(")");
        return ExecuteFunction(() => flow.BlockPlayerWalking(block)).Name(nameBuilder.ToString());
    }

    protected LevelPhase BlockPlayerActions(bool block)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("BlockPlayerActions (");
        nameBuilder.Append(block);
        nameBuilder.Append(")");
        return ExecuteFunction(() => flow.BlockPlayerActions(block)).
            Name(nameBuilder.ToString());
    }

    protected LevelPhase GiveWeaponToPlayer(GameObject weaponPrefab)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("GiveWeaponToPlayer (");
        nameBuilder.Append(weaponPrefab != null ? weaponPrefab.name : "null");
        nameBuilder.Append(")");
        return ExecuteFunction(() => flow.GiveWeaponToPlayer(weaponPrefab)).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase WaitForLevelLoad()
    {
        // Waits, with no timeout, until IsLevelLoaded reports Success or Failure.
        return ImplementedAction(new Func<NodeCanvas.Status>(flow.IsLevelLoaded));
    }

    protected LevelTimeline.LevelPhase StandardFadeIn(float initialScrambleFill = 1f)
    {
        return ExecuteFunction(() => flow.StandarizedFadeIn(initialScrambleFill)).Name("Standard fade in");
    }

    protected LevelTimeline.LevelPhase DebugPhase(string message)
    {
        // Logs when reached and uses the message itself as the phase name.
        return ExecuteFunction(() => Debug.Log(message)).Name(message);
    }

    protected LevelTimeline.LevelPhase FadeInWithoutHotswitch()
    {
        return ExecuteFunction(new Action(flow.FadeInWithoutHotswitch)).Name("FadeInWithoutHotswitch");
    }

    protected LevelTimeline.LevelPhase Activate(GameObject g)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Activate (");
        // For a null object, Append receives a null string and adds nothing, so the name reads
        // "Activate ()"; the null check in the lambda then makes the phase do nothing.
        nameBuilder.Append(g != null ? g.name : null);
        nameBuilder.Append(")");
        return ExecuteFunction(() => { if (g != null) { g.SetActive(true); } }).
            Name(nameBuilder.ToString());
    }
    protected LevelTimeline.LevelPhase Deactivate(GameObject g)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Deactivate (");
        nameBuilder.Append(g != null ? g.name : null);
        nameBuilder.Append(")");
        return ExecuteFunction(() => { if (g != null) { g.SetActive(false); } }).
            Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase Interpolator(string interpolatorName)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Interpolator: ");
        nameBuilder.Append(interpolatorName);
        // The interpolator is looked up by name in CameraEffectsManager when the phase runs, not
        // when it is queued.
        return ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance[interpolatorName].Play()).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase StopAndResetInterpolator(string interpolatorName)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Stop and reset interpolator: ");
        nameBuilder.Append(interpolatorName);
        return ExecuteFunction(() =>
        {
            // Stop and then Reset, both on the same interpolator, looked up by name for each call.
            Utilities.CameraEffects.CameraEffectsManager.Instance[interpolatorName].Stop();
            Utilities.CameraEffects.CameraEffectsManager.Instance[interpolatorName].Reset();
        }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase ConsoleCommand(string consoleCommand)
    {
        return new LevelTimeline.LevelPhase().EndInstantly();
    }

    protected LevelTimeline.LevelPhase RequestTutorialMessage(string Message, string RequiredPlayerKnowledge, float OptionalTimeout = 0f, float Delay = 0f)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("RequestTutorialMessage: ");
        nameBuilder.Append(Message);
        // The request is made once and the timeline continues; the timeout and delay are passed to
        // TutorialManager unchanged.
        return ExecuteFunction(() => TutorialManager.CURRENT.RequestTutorialMessage(Message, RequiredPlayerKnowledge, OptionalTimeout, Delay)).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase WaitUntilPlayerEntersTrigger(GameObject TriggerGameObject)
    {
        // Filled in by OnStart and read by the end condition through the closure, so each call of
        // this helper gets its own checker.
        LevelTimelineTriggerChecker triggerChecker = null;

        LevelTimeline.LevelPhase tmp = NewPhase();
        // The checker component is added only when the phase starts and watches the Player tag;
        // the phase ends once it reports that an object has entered.
        tmp.OnStart(() =>
        {
            triggerChecker = TriggerGameObject.AddComponent<LevelTimelineTriggerChecker>();
            triggerChecker.WatchedTag = "Player";
        }).
        EndCondition(() =>
        {
            return triggerChecker.ObjectHasEntered;
        });

        return tmp;
    }

    protected LevelTimeline.LevelPhase RunSHApp(string AppName, bool blockLooking = true, bool overlay = true)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Launch SHGUI App: ");
        nameBuilder.Append(AppName);
        return ImplementedAction(() =>
        {
            // Both calls run on every poll until the launch returns Success or Failure, so looking
            // is set to blockLooking on each of those frames.
            flow.BlockPlayerLooking(blockLooking);
            return flow.LaunchSHGUIApp(AppName, overlay);
        }).
            Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase RunSHApp(SHGUIview app, bool blockLooking = true, bool blockPlayerActions = true)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Launch SHGUI App 2: no name given");
        // Polls in the same way as the string overload, with overlay fixed to true and
        // blockPlayerActions passed through.
        return ImplementedAction(() =>
        {
            flow.BlockPlayerLooking(blockLooking);
            return flow.LaunchSHGUIApp(app, true, blockPlayerActions);
        }).
            Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase MemoryDump(int lines, bool blockLooking, string title, string line, bool blockPlayerActions)
    {
        // Built now, at definition time, and launched only when the phase runs: a blinking centred
        // title first, then lines copies of line.
        APPscrollconsole console = new APPscrollconsole() { killOnEmptyQueue = true };
        console.AddTextToQueueCenteredBlinking(title, 0.5f, 'r');
        for (int i = 0; i < lines; i++)
            console.AddTextToQueue(line, 0.01f, 'w', 0);
        return RunSHApp(console, blockLooking, blockPlayerActions);
    }

    protected LevelTimeline.LevelPhase TeleportPlayer(GameObject target)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Teleport player: ");
        // target.name is read at definition time, so target must be non-null when the phase is
        // defined, unlike with Activate.
        nameBuilder.Append(target.name);
        return ExecuteFunction(() => flow.TeleportPlayer(target.transform)).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase MakePlayerLookAt(GameObject target)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Lookat player: ");
        nameBuilder.Append(target.name);
        return ExecuteFunction(() => flow.MakePlayerLookAt(target.transform)).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase SetHotswitchReady(bool value)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("set Hotswitch ready: ");
        nameBuilder.Append(value);
        return ExecuteFunction(() => flow.SetHotswitchReady(value)).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase HotswitchIntoServer(string TunnelFileName = "TunnelsServer", bool isFinal = false, float tunnelsLength = 3, float CopyProgess = 1f, bool isFirst = false)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("Hotswitch Into server: ");
        nameBuilder.Append(TunnelFileName);

        return ImplementedAction(() =>
        {
            // Polled until LaunchTowerServerHotswitch reports Success or Failure; the first two
            // arguments are always empty strings.
            return flow.LaunchTowerServerHotswitch(string.Empty, string.Empty, TunnelFileName, isFinal, tunnelsLength, CopyProgess, isFirst);
        }).Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase WaitUntilGameObjectHasNoChildren(GameObject target)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("WaitUntilGameObjectHasNoChildren: ");
        nameBuilder.Append(target.name);
        // Uses cyberflow, not flow, so it needs a CyberspaceFlowControl on this GameObject.
        return ImplementedAction(() => cyberflow.WaitUntilGameObjectHasNoChildren(target))
            .Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase IntroTextSegway(string segwayContent)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("IntroTextSegway: ");
        nameBuilder.Append(segwayContent);
        return ImplementedAction(() => flow.IntroTextSegway(segwayContent))
            .Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase ClickThroughTextSegway(string segwayContent)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ClickThroughTextSegway: ");
        nameBuilder.Append(segwayContent);
        return ImplementedAction(() => flow.ClickThroughTextSegway(segwayContent))
            .Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase WaitUntilNoTextOnScreen()
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("WaitUntilNoTextOnScreen");
        return NewPhase()
            .EndCondition(() => TextManager.THIS.IsClean())
            .Name(nameBuilder.ToString());
    }

    protected LevelTimeline.LevelPhase StayAWhileAndListen(float timeout, bool withText = true)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("StayAWhileAndListen: ");
        nameBuilder.Append(timeout);
        return ImplementedAction(() => flow.StayAWhileAndListen(timeout, withText))
            .Name(nameBuilder.ToString());
    }

    private int reactionCounter;
    /// <summary>
    /// Shared by every ReactToPlayerMovement phase of this timeline, so the hint appears at most
    /// once per timeline instance.
    /// </summary>
    bool playerMovementIntroDisplayed = false;
    protected LevelTimeline.LevelPhase ReactToPlayerMovement(float timeout)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ReactToPlayerMovement: ");
        nameBuilder.Append(timeout);
        LevelPhase tmp = NewPhase();
        tmp.OnUpdate(() =>
        {
            // Progress above 0.45 means, for a timeout of 10, more than 4.5 s of real time.
            if (!playerMovementIntroDisplayed && tmp.GetProgress() > 0.45f)
            {
                TextManager.DisplayQuick("LevelTimeline.03.WAIT_FOR_THE_SIGNAL".T(), 0.4f);
                playerMovementIntroDisplayed = true;
            }

            float lx = 0;
            float ly = 0;
            float rx = 0;
            float ry = 0;
            // Stick axes are summed over all InControl devices; any non-zero sum counts as
            // movement.
            for (int i = 0; i < InControl.InputManager.Devices.Count; i++)
            {
                InControl.InputDevice d = InControl.InputManager.Devices[i];
                lx += d.LeftStickX;
                rx += d.RightStickX;
                ly += d.LeftStickY;
                ry += d.RightStickY;
            }

            if (Mathf.Abs(lx) > 0 || Mathf.Abs(ly) > 0 || Mathf.Abs(rx) > 0 || Mathf.Abs(ry) > 0)
            {
                // The 0.5 s cooldown allows about two reactions per second while the sticks stay
                // moved.
                if (afterMoveCooldown <= 0)
                {
                    AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
                    Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play();
                    afterMoveCooldown = 0.5f;
                    this.reactionCounter++;
                }
            }
            // Counts down on every frame, moved or not, so the next reaction can come 0.5 s after
            // the last one.
            afterMoveCooldown -= Time.unscaledDeltaTime;
        }).
            EndAfter(timeout).
            Name(nameBuilder.ToString()).
            SetRealTime(true);
        return tmp;
    }

    private float notMovingTimer;
    private float notMovingTimerOld;
    private float lastMoveTime;
    private float lastNotMoveTime;

    protected LevelTimeline.LevelPhase ReactToPlayerNotMovement(float timeout)
    {
        StringBuilder nameBuilder = new StringBuilder();
        nameBuilder.Append("ReactToPlayerNotMovement: ");
        nameBuilder.Append(timeout);
        return NewPhase().OnUpdate(() =>
        {
            float lx = 0;
            float ly = 0;
            float rx = 0;
            float ry = 0;
            for (int i = 0; i < InControl.InputManager.Devices.Count; i++)
            {
                InControl.InputDevice d = InControl.InputManager.Devices[i];
                lx += d.LeftStickX;
                rx += d.RightStickX;
                ly += d.LeftStickY;
                ry += d.RightStickY;
            }

            // Remembers last frame's still time so the frame on which movement stops can be
            // detected.
            notMovingTimerOld = notMovingTimer;
            // Grows on every update. Starting at -2, it needs 2.9 s to pass the 0.9 s gate, unless
            // the first detected move resets it to 0.
            timeSinceLastNotification += Time.unscaledDeltaTime;
            // Movement here is judged by PlayerController's last frame movement.
            if (PlayerController.Instance.LastFrameMovement.magnitude > 0)
            {
                notMovingTimer = 0;
                // lastMoveTime is 0 only before the first detected move, so that first move clears
                // the notification timer.
                if (lastMoveTime == 0)
                {
                    this.timeSinceLastNotification = 0;
                }
                lastMoveTime = Time.realtimeSinceStartup;
            }
            else
            {
                notMovingTimer += Time.unscaledDeltaTime;
                lastNotMoveTime = Time.realtimeSinceStartup;
            }
            // Fires on the frame the player stops, or once the last still frame is more than 1.5 s
            // after the last move. Example: the player stops at t=10, and a line shows if more
            // than 0.9 s has passed since the previous one. Both times are then set to now, so the
            // next line needs about 1.5 s more stillness.
            if (notMovingTimerOld == 0 && notMovingTimer > 0 || (lastNotMoveTime > lastMoveTime + 1.5f))
            {

                if (timeSinceLastNotification > 0.9f)
                {
                    if (moveText.Count > 0)
                    {
                        // The integer Random.Range excludes its upper bound, so any index from 0
                        // to Count-1 can be picked.
                        TextManager.DisplayQuick(moveText[UnityEngine.Random.Range(0, moveText.Count)], 0.4f);
                    }
                    timeSinceLastNotification = 0;
                    lastMoveTime = Time.realtimeSinceStartup;
                    lastNotMoveTime = Time.realtimeSinceStartup;
                }
            }
        }).
            EndAfter(timeout).
            Name(nameBuilder.ToString()).
            SetRealTime(false);
    }

    protected LevelTimeline.LevelPhase WaitUntilPlayerReallyDies()
    {
        LevelPhase phase = NewPhase();
        // Ends when the player is really dead. The progress check can fire only if the caller
        // chains EndAfter with a positive duration, because with the default -1 GetProgress stays
        // 0.
        phase.OnStart(() => { }).
            EndCondition(() => { return flow.IsPlayerReallyDead() || phase.GetProgress() >= 1; });
        return phase;
    }

    /// <summary>
    /// Shared by all ReactToPlayerMovement phases; starting at 0.2 means stick input in roughly the
    /// first 0.2 s of real time gets no reaction.
    /// </summary>
    private float afterMoveCooldown = 0.2f;

    private float timeSinceLastNotification = -2;

    /// <summary>
    /// Set by PrepareScreenshots, which has to run before any screenshot helper.
    /// </summary>
    private BlitRenderTexture blitRenderTexture;
    private UnityEngine.Object[] screenshots;
    /// <summary>
    /// Index of the screenshot last queued. ShowNextScreenshot increments it before use, so the
    /// first one it shows is index 1; index 0 is reached only through ShowCurrentScreenshot before
    /// any ShowNextScreenshot call.
    /// </summary>
    private int currentScreenshotID;

    /// <summary>
    /// Returns the UTF-16 little-endian bytes of input as two-digit uppercase hex, each followed by
    /// a non-breaking space, with one more in front. For "A", the bytes 41 and 00 give NBSP 41 NBSP
    /// 00 NBSP.
    /// </summary>
    public static string HexString(string input)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(SHGUI.NonBreakingSpace);

        foreach (byte b in System.Text.Encoding.Unicode.GetBytes(input))
        {
            builder.Append(b.ToString("X2"));
            builder.Append(SHGUI.NonBreakingSpace);
        }
        return builder.ToString();
    }

    protected void DisconnectPrompter(string txt) {
        // Queues two phases: a 1.5 s temporary view, then a centred chat window, built now from
        // txt, that is launched and polled like RunSHApp.
        SHGUItempview shguitempview = new SHGUItempview(1.5f);
        shguitempview.allowCursorDraw = false;
        this.RunSHApp(shguitempview, true, true);
        string subject = "^Fr^Cr" + txt + "^W4";
        SHGUIchatpositioner firstChat = SHGUI.current.GetCenteredChatWindow(subject, SHGUI.current.GetCenterX(string.Empty), SHGUI.current.GetCenterY(), false, 22);
        firstChat.KillOnCompleteChat = true;
        firstChat.PunchIn(0);
        firstChat.allowCursorDraw = false;
        this.ImplementedAction(() => this.flow.LaunchSHGUIApp(firstChat, true, true));
    }

    protected void DisconnectGlitchApp(float timeout, float fill = 1f)
    {
        SHGUItempview shguitempview = new SHGUItempview(timeout);
        // Seeding Unity's global random generator with 0 gives the error texts the same positions
        // on every call at a given resolution. It also resets the random sequence that later
        // callers see.
        UnityEngine.Random.seed = 0;
        // Places 1000 × fill copies, so fill 0.5 gives 500. X stays within 0 to resolutionX -
        // length - 1 so each copy fits on its row, and Y within 0 to resolutionY - 2.
        for (int index = 0; index < 1000f * fill; ++index)
        {
            SHGUItext shguItext = new SHGUItext(this.ErrorString, UnityEngine.Random.Range(0, SHGUI.current.resolutionX - this.ErrorString.Length), UnityEngine.Random.Range(0, SHGUI.current.resolutionY - 1), 'r', false);
            shguitempview.AddSubView(shguItext);
        }
        shguitempview.PunchIn(0.95f);
        shguitempview.allowCursorDraw = false;
        shguitempview.overrideFadeInSpeed = 2f;
        shguitempview.overrideFadeInSpeed = float.MaxValue;
        // Launched as a polled phase like RunSHApp, without changing player looking.
        this.ImplementedAction(() => this.flow.LaunchSHGUIApp(shguitempview, true, true));
    }

    protected void TextIntro(string text, bool withScrambleOut = true, bool instantKill = false) {
        float time = 3f;
        // Adds four phases: start the R_Shaping audio, play this inner timeline through
        // PlainTextIntro, fade out the audio, then enable the crosshair. The inner timeline is
        // filled here, at definition time.
        SHGUIanimationtimeline tl = new SHGUIanimationtimeline();
        this.ExecuteFunction(() => this.flow.PlayAudioInHead(AudioManager.AudioClips["R_Shaping"]));
        // Words are split on '|'. For "WAKE|UP" the inner timeline gets WAKE for 3 s, a 0.3 s gap,
        // UP for 3 s, then a phase whose end kills the timeline.
        string[] words = text.Split('|');
        for (int index = 0; index < words.Length; index++) {
            // Declared inside the loop, so each OnStart lambda keeps its own word.
            string ziom = words[index];
            tl.NewPhase().OnStart(() => {
                SHGUIview bitchtempview = new SHGUItempview(time);
                // Centred with integer division: a five-letter word on a screen 80 wide gets x =
                // 40 - 2 = 38.
                bitchtempview.x = SHGUI.current.resolutionX / 2 - ziom.Length / 2;
                bitchtempview.y = SHGUI.current.resolutionY / 2 - 1;
                bitchtempview.AddSubView(new SHGUIglowtext(ziom, 0, 0, 'w', time));
                tl.AddSubView(bitchtempview);
            }).EndAfter(time);
            if (index != words.Length - 1) {
                tl.NewPhase().EndAfter(0.3f);
            }
        }
        tl.NewPhase().OnEnd(() => tl.Kill());
        this.ImplementedAction(() => this.flow.PlainTextIntro(tl, withScrambleOut, instantKill));
        this.ExecuteFunction(() => this.flow.FadeOutAudioAndDestroy("audio: R_Shaping", 0.5f));
        this.ExecuteFunction(() => { Crosshair2D.Instance.SetEnabled(true); });
    }

    protected void ChatIntro(string text, bool interactive, int width = 22, bool withScrambleBackground = false, bool withScrambleOut = true, bool instantKill = false)
    {
        SHGUIchatpositioner chat = SHGUI.current.GetCenteredChatWindow(text, SHGUI.current.GetCenterX(string.Empty), SHGUI.current.GetCenterY(), interactive, width);
        if (withScrambleBackground)
        {
            // The optional scramble rectangle spans (-32,-12) to (32,12) and is added with
            // AddSubViewBottom before the chat is launched.
            SHGUIscrambrect shguiscrambrect = new SHGUIscrambrect(-32, -12, 32, 12);
            shguiscrambrect.overrideFadeOutSpeed = 0.0f;
            chat.AddSubViewBottom(shguiscrambrect);
        }
        chat.KillOnCompleteChat = true;
        this.ImplementedAction(() => this.flow.PlainTextIntro(chat, true, false));
    }

    private void ClickThroughPhaseQuarerix(UnityEngine.Object tex, string text, float textdelay, bool withFade = true, float timeOut = -1f)
    {
        // Null text adds no text phase; empty text adds a silent DisplayText plus the
        // ShowNextScreenshotManual sound; any other text adds a normal DisplayText. The screenshot
        // swap and the click wait follow in every case.
        if (text != null)
        {
            if (text == string.Empty)
            {
                this.DisplayText(text, textdelay, true);
                this.ExecuteFunction(() => AudioManager.Instance.PlayClip(AudioManager.AudioClips["ShowNextScreenshotManual"], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false));
            }
            else
            {
                this.DisplayText(text, textdelay, false);
            }
        }
        // With a texture, the fade and static punch play and the texture becomes the blit source;
        // with null, the static punch plays, the fade plays reversed and the source is cleared.
        this.ExecuteFunction(() => {
            if (tex != null)
            {
                if (withFade)
                {
                    Utilities.CameraEffects.CameraEffectsManager.Instance["ScreenshotFade"].Play();
                }
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Reset();
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Play();
                this.blitRenderTexture.SrcTexture = (Texture)tex;
            }
            else
            {
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Reset();
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Play();
                Utilities.CameraEffects.CameraEffectsManager.Instance["ScreenshotFade"].Play(Utilities.CameraEffects.PlayMode.Reversed);
                this.blitRenderTexture.SrcTexture = null;
            }
        });
        LevelPhase clickPhase = this.NewPhase();
        clickPhase.SetRealTime(true);
        // A real-time phase that ends on a Success or Failure from ClickToContinue, but only once
        // its timer has reached timeOut. With timeOut 2, a click at 1 s doesn't end it; the
        // default of -1 sets no minimum.
        clickPhase.EndCondition(() => { NodeCanvas.Status status = this.flow.ClickToContinue(); bool flag = true; if (clickPhase.timer < timeOut) flag = false; return (status == NodeCanvas.Status.Success || status == NodeCanvas.Status.Failure) && flag; });
    }

    protected int PrepareScreenshots(string folderName)
    {
        // Loads every asset in the Resources folder, caches the blit effect, and returns how many
        // assets were loaded.
        screenshots = Resources.LoadAll(folderName);
        this.blitRenderTexture = QualityEffectReferencer.Instance.BlitRenderTextureEffect as BlitRenderTexture;
        return screenshots.Length;
    }

    protected Texture ShowNextScreenshot(string text, bool autoProgress = false, float delay = 0.1f, float clickDelay = -1f)
    {
        // Enabled at definition time, not when the phase runs.
        this.blitRenderTexture.enabled = true;
        Texture screenshot = null;
        // Advanced at definition time: with 3 screenshots, successive calls use indices 1 and 2,
        // then return null without adding phases.
        ++this.currentScreenshotID;
        if (this.currentScreenshotID > this.screenshots.Length - 1)
            return null;
        screenshot = (Texture)this.screenshots[this.currentScreenshotID];
        // With autoProgress, the screenshot is shown in an instant phase followed by a real-time
        // wait of delay seconds; otherwise it goes through the text and click sequence with
        // textdelay 2000.
        if (autoProgress)
        {
            this.ExecuteFunction(() => {
                if (screenshot != null)
                {
                    this.blitRenderTexture.SrcTexture = screenshot;
                    Utilities.CameraEffects.CameraEffectsManager.Instance["ScreenshotFade"].Play();
                    Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Reset();
                    Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Play();
                }
                else
                    this.blitRenderTexture.SrcTexture = null;
            });
            this.WaitRealtime(delay);
        }
        else
            this.ClickThroughPhaseQuarerix(screenshot, text, 2000f, true, clickDelay);
        return screenshot;
    }

    protected Texture ShowCurrentScreenshot(string text, bool withFade = true, float clickDelay = -1f)
    {
        // Shows the index last advanced to, without moving it; past the end, nothing is queued and
        // null is returned.
        if (this.currentScreenshotID > this.screenshots.Length - 1)
            return null;
        this.ClickThroughPhaseQuarerix(this.screenshots[this.currentScreenshotID], text, 2000f, withFade, clickDelay);
        return (Texture)this.screenshots[this.currentScreenshotID];
    }

    protected Texture ShowGameView(string text, bool autoProgress = false)
    {
        // With autoProgress, one instant phase resets the effects, clears the blit source and
        // disables the blit; otherwise a click-through with a null texture is queued. The return
        // value is always null.
        if (autoProgress)
        {
            this.ExecuteFunction(() => {
                Utilities.CameraEffects.CameraEffectsManager.Instance["ScreenshotFade"].Reset();
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Reset();
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunchWithoutFade"].Play();
                this.blitRenderTexture.SrcTexture = null;
                this.blitRenderTexture.enabled = false;
            });
        }
        else
            this.ClickThroughPhaseQuarerix(null, text, 2000f, true, -1f);
        return null;
    }

    protected LevelPhase DisplayFigletText(string text, float singleWordTime = 0.4f, float delayBetweenWords = 0.3f, bool withOutline = false, FigletFontType font = FigletFontType.Banner3, bool blockPlayersActions = true)
    {
        // Built now; RunSHApp keeps the timeline on this phase, with looking blocked, until the
        // launch reports Success or Failure.
        SHGUIanimationtimeline timeline = new SHGUIanimationtimeline()
        {
            KillOnFinish = true,
            dontDrawViewsBelow = false
        };
        timeline.DisplayFigletText(text, singleWordTime, delayBetweenWords, withOutline, font);
        return RunSHApp(timeline, true, blockPlayersActions);
    }

    protected void DisplayFigletTextAndDontWait(string text, float singleWordTime = 0.4f, float delayBetweenWords = 0.3f, bool withOutline = false, FigletFontType font = FigletFontType.Banner3)
    {
        // Nothing is built until the phase runs; then the figlet timeline is added on top of SHGUI
        // and the phase ends at once, so later phases play without waiting for the text.
        ExecuteFunction(() => 
        {
            SHGUIanimationtimeline timeline = new SHGUIanimationtimeline()
            {
                KillOnFinish = true,
                dontDrawViewsBelow = false
            };
            timeline.DisplayFigletText(text, singleWordTime, delayBetweenWords, withOutline, font);
            flow.PrepareForRunningSHApp(true, true);
            SHGUI.current.AddViewOnTop(timeline);
            flow.ReleasePlayerLookAt();
        });
    }

    protected void Punch()
    {
        // Queues one instant phase that plays the RedTextPunch interpolator.
        ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance["RedTextPunch"].Play());
    }

    protected void BlackSegway(string txt = "")
    {
        // The text segway and HotswitchRealtime interpolator are queued only on the first play of
        // the level with no challenge active; otherwise only the fade in is queued.
        if (LevelSetup.CurrentLevelPlayCount == 0 && GameplayModifiers.CurrentChallenge == null)
        {
            StandardFadeIn();
            IntroTextSegway(txt);
            Interpolator("HotswitchRealtime");
        }
        else
        {
            StandardFadeIn();
        }
    }

    protected void StaticPunch()
    {
        // Queues two instant phases: the StaticPunch interpolator, then the glitch sound.
        Interpolator("StaticPunch");
        ExecuteFunction(() => AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false));
    }

    protected void InitEndless()
    {
        // Searched for at definition time; if no EndlessControl exists then, the queued phase does
        // nothing.
        var endlessObject = FindObjectOfType<EndlessControl>();
        ExecuteFunction(() => { if (endlessObject != null) { endlessObject.StartEndless(); } });
    }
}
