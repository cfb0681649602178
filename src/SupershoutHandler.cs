/*
 * Shows messages from the Supershout server as on-screen text. Start makes one handler the only
 * subscriber to SupershoutClient's event, and that handler queues each received message for
 * display on the main thread. Update requests a heartbeat every frame, and quitting the
 * application removes the handler. Two exact command strings show large styled words with their
 * own sounds, and any other message appears as quick text.
 */
using UnityEngine;
using Assets.Scripts.Utilities;
using Steamworks;
using Assets.Scripts.Utilities.Replays;
using ParadoxNotion.Serialization;


public class SupershoutHandler : MonoBehaviour
{
    /// How often to fetch messages from the Supershout Server (in seconds)
    public float HeartbeatInterval = 0.1f;

    void Start()
    {
        // Clearing first leaves this lambda as the only subscriber, even if Start runs again.
        SupershoutClient.ClearHandlers();
        SupershoutClient.OnNewMessages += messages =>
        {
            for (var i = 0; i < messages.Length; i++)
            {
                // The message is declared inside the loop, so each queued lambda keeps its own
                // message rather than the last one.
                string message = messages[i];

                // Marshalled to the main thread, with each message delayed by its index in
                // seconds, so messages appear about a second apart.
                DelayedInvokeMarshal.Instance.Enqueue(() =>
                {
                    // In source the escape makes the first command a single backslash followed by
                    // SUPER; any other spelling or case falls through to quick text.
                    if (message == "\\SUPER" || message == "/HOT")
                    {
                        AudioClip audio;
                        string text;
                        TextOverlayFonts font;

                        if (message == "\\SUPER") {
                            audio = AudioManager.AudioClips["Sounds/Source/super2"];
                            text = "SUPER";
                            font = TextOverlayFonts.RobotoThin;
                        }
                        else
                        {
                            audio = AudioManager.AudioClips["Sounds/Source/hot2"];
                            text = "HOT";
                            font = TextOverlayFonts.RobotoBold;
                        }

                        TextManager.Display(new OverlayWord[]
                            {
                                new OverlayWord(text)
                                    .SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f)
                                    .SetFont(font)
                                    .SetAudio(audio)
                                    .SetSizeScale(0.8f)
                                    .SetColor(Color.white)
                                    .SetBlackFading(false)
                            });
                    }
                    else TextManager.DisplayQuick(message ?? "", 0.4f);
                }, i);
            }
        };
    }

    void Update()
    {
        // Called every frame; SupershoutClient.Heartbeat itself ignores calls until the interval
        // has passed and no fetch is running.
        SupershoutClient.Heartbeat(HeartbeatInterval);
    }

    void OnApplicationQuit()
    {
        // Unsubscribes so the static event keeps no reference to this handler after play ends.
        SupershoutClient.ClearHandlers();
    }
}
