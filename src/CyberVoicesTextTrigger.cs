/*
 * On the player's first entry into the trigger, fills the ASCII screen with copies of Text. For
 * every third row it adds a chat window at the left edge and one at the right, each wrapped in a
 * positioner that is added as a subview and collected in textVoices. After Timeout seconds a
 * queued delegate kills every collected positioner.
 */
using System.Collections.Generic;
using Assets.Scripts.Utilities;
using UnityEngine;

public class CyberVoicesTextTrigger : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        // The activated flag makes every later entry do nothing, so windows are spawned once per
        // trigger.
        if (col.gameObject.tag == "Player" && !this.activated)
        {
            this.activated = true;
            // Example: a resolutionY of 10 gives rows 0, 3, 6 and 9, so eight windows in total.
            for (int i = 0; i < SHGUI.current.resolutionY; i += 3)
            {
                SHGUIchatpositioner shguichatpositioner = new SHGUIchatpositioner(SHGUIchatposition.Left);
                shguichatpositioner.x = 1;
                shguichatpositioner.y = i;
                SHGUIguruchatwindow shguiguruchatwindow = new SHGUIguruchatwindow(null);
                shguiguruchatwindow.SetContent(this.Text);
                shguiguruchatwindow.showInstructions = false;
                shguichatpositioner.AddChat(shguiguruchatwindow);
                this.textVoices.Add(shguichatpositioner);
                AppAsciiGame.Instance.AddSubView(shguichatpositioner);
                SHGUIchatpositioner shguichatpositioner2 = new SHGUIchatpositioner(SHGUIchatposition.Right);
                // The right-hand positioner is anchored at the last column, resolutionX - 1.
                shguichatpositioner2.x = SHGUI.current.resolutionX - 1;
                shguichatpositioner2.y = i;
                SHGUIguruchatwindow shguiguruchatwindow2 = new SHGUIguruchatwindow(null);
                shguiguruchatwindow2.SetContent(this.Text);
                shguiguruchatwindow2.showInstructions = false;
                shguichatpositioner2.AddChat(shguiguruchatwindow2);
                this.textVoices.Add(shguichatpositioner2);
                AppAsciiGame.Instance.AddSubView(shguichatpositioner2);
            }
            // The delegate walks textVoices when it runs, so it kills whatever the public list
            // holds at that moment.
            DelayedInvokeMarshal.Instance.Enqueue(delegate
            {
                foreach (SHGUIchatpositioner shguichatpositioner3 in this.textVoices)
                {
                    shguichatpositioner3.Kill();
                }
            }, this.Timeout, true);
        }
    }

    public List<SHGUIchatpositioner> textVoices = new List<SHGUIchatpositioner>();

    public string Text;

    private bool activated;

    public float Timeout = 5f;
}
