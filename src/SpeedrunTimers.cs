/*
 * Shows speedrun clocks on two UI texts: the configured speedrun_timer value enables the real-time
 * text (1), the level-time text (2) or both (3). Each frame an enabled text is rewritten as
 * minutes:seconds.milliseconds until the player reaches LevelWin or FadeOut; from then on it stops
 * changing and the first such frame records an official time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedrunTimers : MonoBehaviour
{
    public UnityEngine.UI.Text SpeedrunTimerRT;
    public UnityEngine.UI.Text SpeedrunTimerVT;
    private float OfficialRTtime;
    private float OfficialVTtime;
    float startTime;

    // Use this for initialization
    void Start()
    {
        // Real time is counted from this component's Start, not from application launch.
        startTime = Time.realtimeSinceStartup;

        if (ConfigurationManager.Instance.Config.speedrun_timer == 1)
        {
            SpeedrunTimerRT.enabled = true;
        }
        if (ConfigurationManager.Instance.Config.speedrun_timer == 2)
        {
            SpeedrunTimerVT.enabled = true;
        }
        if (ConfigurationManager.Instance.Config.speedrun_timer == 3)
        {
            SpeedrunTimerRT.enabled = true;
            SpeedrunTimerVT.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SpeedrunTimerRT.enabled)
        {
            if (PlayerActions.CURRENT.state == PlayerState.LevelWin || PlayerActions.CURRENT.state == PlayerState.FadeOut)
            {
                // Zero marks an official time not yet taken, so only the first winning frame
                // records it.
                if (OfficialRTtime == 0.0f)
                    OfficialRTtime = Time.realtimeSinceStartup;
            }
            else
            {
                var RTtime = Time.realtimeSinceStartup - startTime;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("RT:");
                stringBuilder.Append(Mathf.Floor(RTtime / 60.0f).ToString("00"));
                stringBuilder.Append(":");
                stringBuilder.Append(Mathf.Floor(RTtime % 60).ToString("00"));
                stringBuilder.Append(".");
                // Example: RTtime 75.4321 gives minutes 01, seconds 15 (75.4321 % 60) and frac
                // 432.1, shown as RT:01:15.432.
                float frac = (RTtime - Mathf.Floor(RTtime)) * 1000;

                stringBuilder.Append(frac.ToString("000"));
                SpeedrunTimerRT.text = stringBuilder.ToString();
            }
        }
        if (SpeedrunTimerVT.enabled)
        {
            if (PlayerActions.CURRENT.state == PlayerState.LevelWin || PlayerActions.CURRENT.state == PlayerState.FadeOut)
            {
                if (OfficialVTtime == 0.0f)
                    OfficialVTtime = Time.timeSinceLevelLoad;
            }
            else
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("VT:");
                stringBuilder.Append(Mathf.Floor(Time.timeSinceLevelLoad / 60.0f).ToString("00"));
                stringBuilder.Append(":");
                stringBuilder.Append(Mathf.Floor(Time.timeSinceLevelLoad % 60).ToString("00"));
                stringBuilder.Append(".");
                float frac = (Time.timeSinceLevelLoad - Mathf.Floor(Time.timeSinceLevelLoad)) * 1000;

                stringBuilder.Append(frac.ToString("000"));
                SpeedrunTimerVT.text = stringBuilder.ToString();
            }
        }
    }
}
