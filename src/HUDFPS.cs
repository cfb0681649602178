/*
 * Measures frame rate and, when _visible is set, shows it on the attached GUIText in green, yellow
 * or red. Each update adds the instantaneous rate to a sum. After each updateInterval of unscaled
 * time, the average is displayed and stored in lastMeasuredFPS. Separately, every 9 to 11 real
 * seconds it fills an FPSDropPoint with that rate, level timings and the player's position and
 * facing.
 */
using System;
using SUPERHOTSPY.Models;
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    private void Start()
    {
        if (!base.GetComponent<GUIText>())
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            base.enabled = false;
            return;
        }
        this.timeleft = this.updateInterval;
        base.GetComponent<GUIText>().enabled = false;
        // Schedules the first report 9 to 11 seconds after now.
        this.nextFPSReport = Time.realtimeSinceStartup + 9f + UnityEngine.Random.value * 2f;
    }

    private void Update()
    {
        this.timeleft -= Time.unscaledDeltaTime;
        // timeScale / deltaTime gives the unscaled rate: at timeScale 0.5 with a 0.01 s scaled
        // delta, the real frame took 0.02 s, giving 50.
        this.accum += Time.timeScale / Time.deltaTime;
        this.frames++;
        if (Time.realtimeSinceStartup > this.nextFPSReport)
        {
            FPSDropPoint fpsdropPoint = new FPSDropPoint();
            fpsdropPoint.FPS = this.lastMeasuredFPS;
            fpsdropPoint.AttemptGametime = Time.timeSinceLevelLoad;
            fpsdropPoint.AttemptRealtime = Time.realtimeSinceStartup - LevelSetup.RealTimeStartTime;
            // Unsigned angle between the player's forward and world forward, from 0 to 180
            // degrees.
            fpsdropPoint.FacingRotation = Vector3.Angle(PlayerActions.CURRENT.transform.forward, Vector3.forward);
            fpsdropPoint.LevelName = LevelSetup.CurrentLevelInfo.SceneFileName;
            fpsdropPoint.X = PlayerActions.CURRENT.transform.position.x;
            fpsdropPoint.Y = PlayerActions.CURRENT.transform.position.y;
            fpsdropPoint.Z = PlayerActions.CURRENT.transform.position.z;
            this.nextFPSReport = Time.realtimeSinceStartup + 9f + UnityEngine.Random.value * 2f;
        }
        // While hidden, accum and frames keep growing and lastMeasuredFPS is not refreshed.
        if (!this._visible)
        {
            return;
        }
        if ((double)this.timeleft <= 0.0)
        {
            // Example: 30 frames summing to 1500 average 50 and show green; below 50 shows yellow
            // and below 30 red.
            float num = this.accum / (float)this.frames;
            string text = string.Format("{0:F0} FPS", num);
            base.GetComponent<GUIText>().text = text;
            if (num < 50f)
            {
                if (num < 30f)
                {
                    base.GetComponent<GUIText>().material.color = Color.red;
                }
                else
                {
                    base.GetComponent<GUIText>().material.color = Color.yellow;
                }
            }
            else
            {
                base.GetComponent<GUIText>().material.color = Color.green;
            }
            this.timeleft = this.updateInterval;
            this.accum = 0f;
            this.frames = 0;
            this.lastMeasuredFPS = num;
        }
    }

    public float updateInterval = 0.5f;

    private float accum;

    private int frames;

    private float timeleft;

    private bool _visible;

    private float nextFPSReport;

    private float lastMeasuredFPS;
}
