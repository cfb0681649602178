/*
 * End screen driven by unscaled time. After one second it shows a text batch once; from seven
 * seconds on it rewrites a thank-you subtitle every frame, and on Escape it clears the subtitle,
 * unlocks the next level and loads it.
 */
using UnityEngine;

public class SUPERHOTIntermission : MonoBehaviour
{
    private float time;
    private bool started = false;
    private bool pressed = false;

    void Start()
    {
        
    }

    void Update()
    {
        // Unscaled time keeps this timer running even when the time scale is slowed or zero.
        time += Time.unscaledDeltaTime;
        if (time > 1f)
        {
            if (!started)
            {
                TextManager.DisplaySUPERHOTBatch(1);
            }
            started = true;
        }
        if (time > 7f)
        {
            TextManager.THIS.currentAlpha = 0f;
            string text = "Thanks for playing SUPERHOT Alpha.\nIt's just a first taste. More is coming soon.\n\nIn the meantime - check out the endless mode\nand have fun with gameplay modifiers.\n\nPress ESC for menu.";
            TextManager.SetSubtitle1(text, new Vector3(0, 0, 0), true);
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TextManager.THIS.ShowSubtitle(string.Empty);
                LevelSetup.UnlockNextLevel();
                LevelSetup.LoadNextLevel(true);
            }
        }
    }
}
