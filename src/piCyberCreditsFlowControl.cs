/*
 * Plays credits on a LevelTimeline. Start queues phases that turn on the ASCII filter, attach a
 * scrolling credits console to it and then show 300 randomly picked models, each ended with
 * EndAfter(200). These are followed by a short filter blink and closing waits. The model phases
 * share addedObject so each can destroy the one before it. The console field is filled by
 * AddCreditedLine and AddBackers, so they depend on the phase that creates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class piCyberCreditsFlowControl : LevelTimeline
{
    
    public List<GameObject> models;
    public Material cyberMaterial;
    GameObject addedObject;
    APPscrollconsole console;
    void Start()
	{
		Init();
		WaitForLevelLoad();
		FadeInWithoutHotswitch();
		BlockPlayerActions(true);
		
		NewPhase().OnStart(delegate () {
            
            cyberflow.AsciiFilter();
        });

        AddScrollConsole();

        for(int i=0;i<100;i++)
        {
            AddRandomObjectRotationPhase();
            AddRandomObjectRotationPhase();
            AddRandomObjectRotationPhase();
        }
        

        WaitRealtime(1);
        AddBlinkPhase();

        WaitRealtime(1);

		WaitRealtime(10);
    }

    void AddRandomObjectRotationPhase()
    {
        NewPhase().OnStart(delegate () {
            RemoveLastObject();
            // A fresh empty wrapper at the origin holds the model. The rotation component goes on
            // the wrapper, while the model is scaled and recentred inside it.
            addedObject = new GameObject("credits model");
            addedObject.transform.position = new Vector3(0, 0, 0);
            // The int overload excludes its upper bound, so any index of models can be picked. The
            // angle below uses the float overload, so it falls between -2 and 2.
            GameObject instance = GameObject.Instantiate(models[UnityEngine.Random.RandomRange(0, models.Count)]);
            instance.transform.parent = addedObject.transform;
            var transformer = addedObject.AddComponent<CreditsTransformer>();
            transformer.axis = Vector3.up;
            transformer.angle = UnityEngine.Random.RandomRange(-2f, 2f);

            Vector3 center = Vector3.zero;
            Renderer[] renderers = addedObject.GetComponentsInChildren<Renderer>();
            // min and max start far outside any expected bounds so the first renderer replaces
            // them. They then grow into the combined box of all renderers.
            Vector3 min = new Vector3(1999, 1999, 1999);
            Vector3 max = new Vector3(-1999, -1999, -1999);
            for (int i = 0; i < renderers.Length; i++)
            {
                
                renderers[i].material = cyberMaterial;
                center += renderers[i].bounds.center;
                Debug.Log(renderers[i].bounds.center);
                if (renderers[i].bounds.min.x < min.x)
                {
                    min.x = renderers[i].bounds.min.x;
                }

                if (renderers[i].bounds.min.y < min.y)
                {
                    min.y = renderers[i].bounds.min.y;
                }

                if (renderers[i].bounds.min.z < min.z)
                {
                    min.z = renderers[i].bounds.min.z;
                }

                if (renderers[i].bounds.max.x > max.x)
                {
                    max.x = renderers[i].bounds.max.x;
                }

                if (renderers[i].bounds.max.y > max.y)
                {
                    max.y = renderers[i].bounds.max.y;
                }

                if (renderers[i].bounds.max.z > max.z)
                {
                    max.z = renderers[i].bounds.max.z;
                }
            }

            // center becomes the average of the renderer bound centres, not the centre of the
            // combined box.
            center /= renderers.Length;

            // Scales the model so its bounding-box diagonal becomes 7.5: a diagonal of 15 gives a
            // scale of 0.5.
            float desiredSize =  7.5f / (min - max).magnitude;
            instance.transform.localScale = Vector3.one * desiredSize;
            Debug.Log(desiredSize);
            // Moves the model so the averaged centre lands on the wrapper's origin.
            instance.transform.localPosition = -center;
            Debug.Log(instance.transform.localPosition);
        }).EndAfter(200);
    }

    void AddScrollConsole()
    {
        // The console is attached to cyberflow.asciiFilter as a subview rather than queued on
        // SHGUI.current.
        NewPhase().OnStart(delegate () {
            console = new APPscrollconsole();
            console.HideChatFrames();
            console.skippable = true;
            console.leaveChatLocalizedString = "SKIP_ASCII_INPUT";
            cyberflow.asciiFilter.AddSubView(console);
            console.AddWait(2);
            //Credits
            AddCreditedLine("SUPERHOT", "");
            console.AddEmptyLine(0);
          

            AddCreditedLine("game director", "Alex Carter");
            AddCreditedLine("art director", "Sam Bishop");
            AddCreditedLine("programming", "Chris Waller");
            AddCreditedLine("programming", "Jordan Hale");
            AddCreditedLine("story", "Robin Marsh");

            AddCreditedLine("business", "Taylor Quinn");

            // Queued as an action, so the quit instructions appear when playback reaches this
            // point in the credits, not when the phase starts.
            console.AddAction(delegate () {
                console.ShowOnlyQuitInstructions();
            });

            AddCreditedLine("PR", "Casey Holt");
            AddCreditedLine("level design", "Drew Lowell");
            AddCreditedLine("3d art", "Morgan Pryce");
            AddCreditedLine("3d art", "Jamie Crane");
            AddCreditedLine("sound", "Riley Stone");
            AddCreditedLine("additional animations", "Example Animation Studio");
            AddCreditedLine("additinal credits", "Avery Lane|Blake Ford|Cameron Price|Dana West|Emery Cole|||||");

            console.AddPrompterToQueue("^Cw Huge thanks to all you guys, our beta backers :)!");
            console.AddEmptyLine(0.1f);
            console.AddEmptyLine(0.1f);
            console.AddEmptyLine(0.1f);
            
            console.AddWait(3);
            AddBackers(Resources.Load("backerlist").ToString());

            console.AddEmptyLine(0.5f);
            console.AddEmptyLine(0.5f);
            console.AddEmptyLine(0.5f);

            console.AddEmptyLine(0.5f);
            console.AddEmptyLine(0.5f);
            console.AddPrompterToQueue(" THANKS FOR YOUR SUPPORT. YOU ARE AWESOME.");
            console.AddPrompterToQueue(" THIS GAME WOULDN'T BE POSSIBLE WITHOUT YOU.");
            console.AddPrompterToQueue(" SUPERHOT TEAM SALUTES YOU.");
        });
    }
    /// <summary>
    /// Lines shorter than 54 characters are queued whole. Longer lines are word-wrapped by building
    /// up words and flushing before a word would push the line past 54.
    /// </summary>
    void AddBackers(string backers)
    {
        string[] spl = backers.Split('\n');
        string currentString = string.Empty;
        int maxLineLength = 54;
        for(int i=0; i<spl.Length;i++)
        {
            
            if (spl[i].Length < maxLineLength)
            {
                console.AddPrompterToQueueFaster("^Cw " + spl[i]);
            }
            else
            {
                string[] splSpace = spl[i].Split(' ');
                string splitAccu = " ";
               
                for (int j=0; j< splSpace.Length;j++)
                {
                    // Example: with 50 characters built up, a 6-letter word gives 56, which is
                    // over 54. The 50 characters are flushed and the word starts the next line.
                    if (splitAccu.Length + splSpace[j].Length > maxLineLength)
                    {
                        console.AddPrompterToQueueFaster("^Cw "+splitAccu);
                       
                        splitAccu = splSpace[j];
                    }
                    else
                    {
                        splitAccu += " " + splSpace[j];
                    }
                }
               
                console.AddPrompterToQueueFaster("^Cw" + splitAccu);
                
            }
        }

        
    }

    /// <summary>
    /// Queues a role heading, then one line per '|'-separated name. The second argument is 0.5 when
    /// there are several names and 0.1 for a single name.
    /// </summary>
    void AddCreditedLine(string thing, string person)
    {
        var prompt = console.AddPrompterToQueue("^Cw " + thing);
        prompt.backColor = 'x';
        // Empty segments between or after separators still count as names and are queued as lines
        // with no text.
        string[] spl = person.Split('|');
        int i = 0;
        for(;i<spl.Length;i++)
        {
            var prompt2 = console.AddPrompterToQueue("^Cw " + spl[i], spl.Length > 1 ? 0.5f : 0.1f);
            prompt2.backColor = 'x';
        }

        // i equals the name count here. One name skips the extra 0.1 blank line, while two names
        // add it before the closing AddEmptyLine(2).
        if(i%2 == 0)
        { 
            console.AddEmptyLine(0.1f);
        }
        console.AddEmptyLine(2);
    }
    void RemoveLastObject()
    {
        if (addedObject != null)
        {
            Destroy(addedObject);
            addedObject = null;
        }
    }
    /// <summary>
    /// Turns the ASCII filter off for 0.2 and then back on, giving a short blink.
    /// </summary>
    void AddBlinkPhase()
    {
        NewPhase().OnStart(delegate () {
            cyberflow.TurnOffAsciiFilter();
            
        }).EndAfter(0.2f);
        NewPhase().OnStart(delegate () {
            cyberflow.AsciiFilter();

        });
    }
}
