using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console that types the scene's text out character by character (the markup of
/// SHGUIprompter and ConsoleString: ^Cx colour, ^Mn/^mn speed, ^Wn/^wn waits, '|' new line, and ^O,
/// which calls thisConsoleCallback). A command line ("> ...") is typed by the player: each key
/// types the next characters and Enter runs it. Once everything is typed and thisExecuteCallback is
/// set, the player types a command of their own, which Enter hands to the callback.
/// </summary>
public class Prompter : MonoBehaviour
{
    public delegate void ExecuteCallback(string command);

    public static Prompter CURRENT;

    /// <summary>
    /// Characters typed per second.
    /// </summary>
    public float baseSpeed = 40f;
    /// <summary>
    /// When set, only the last DecayLines lines stay, so old text scrolls away.
    /// </summary>
    public bool decay = true;
    public int DecayLines = 12;
    public bool silent = false;
    /// <summary>
    /// When set, command lines wait for the player's keys; otherwise they type themselves.
    /// </summary>
    public bool waitForActualInput = true;
    public int CharactersPerKey = 3;
    public float noInputWhileWaitingForInputTime = 0f;
    public float noInputWhileWaitingForEnterTime = 0f;

    public Action thisConsoleCallback;
    public ExecuteCallback thisExecuteCallback;

    private Text output;
    private StringBuilder typed = new StringBuilder();
    private Queue<string> texts = new Queue<string>();
    private string input = string.Empty;
    private int inputIndex;
    private float timer;
    private float speedFactor = 1f;
    private bool commandLine;
    private bool waitingForEnter;
    private string command = string.Empty;
    private float volume = 100f;
    private float targetVolume = 100f;
    private float volumeSpeed;

    void Awake()
    {
        CURRENT = this;
        output = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
        output.text = string.Empty;
    }

    void Update()
    {
        volume = volumeSpeed <= 0f ? targetVolume : Mathf.MoveTowards(volume, targetVolume, volumeSpeed * Time.unscaledDeltaTime);
        if (waitingForEnter)
        {
            WaitForEnter();
        }
        else if (commandLine && waitForActualInput)
        {
            TypeFromKeys();
        }
        else
        {
            TypeByItself();
        }
        output.text = typed.ToString() + (IsFinished() && thisExecuteCallback != null ? "> " + command : string.Empty);
    }

    /// <summary>
    /// Queues the text to type after what is still waiting; clear first drops all that was typed
    /// or waits.
    /// </summary>
    public void DisplayText(string text, bool clear)
    {
        if (clear)
        {
            ClearInstant();
        }
        texts.Enqueue(text);
    }

    public void DisplayText(ConsoleString text, bool clear)
    {
        DisplayText(text.ToString(), clear);
    }

    /// <summary>
    /// Types everything that waits at once, command lines included.
    /// </summary>
    public void ShowInstant()
    {
        bool playerTypes = waitForActualInput;
        waitForActualInput = false;
        while (NextInput())
        {
            while (inputIndex < input.Length)
            {
                TypeNext(true);
            }
        }
        waitForActualInput = playerTypes;
    }

    public void ClearInstant()
    {
        texts.Clear();
        input = string.Empty;
        inputIndex = 0;
        typed.Length = 0;
        commandLine = false;
        waitingForEnter = false;
        command = string.Empty;
        output.text = string.Empty;
    }

    /// <summary>
    /// Fades the typing sound to volume (0 to 100) over time seconds.
    /// </summary>
    public void SetVolume(int volume, float time)
    {
        targetVolume = volume;
        volumeSpeed = time > 0f ? Mathf.Abs(targetVolume - this.volume) / time : 0f;
    }

    public bool IsFinished()
    {
        return inputIndex >= input.Length && texts.Count == 0 && !waitingForEnter;
    }

    private bool NextInput()
    {
        if (inputIndex < input.Length)
        {
            return true;
        }
        if (texts.Count == 0)
        {
            return false;
        }
        input = texts.Dequeue();
        inputIndex = 0;
        return true;
    }

    private void TypeByItself()
    {
        timer -= Time.unscaledDeltaTime;
        while (timer <= 0f && (!commandLine || !waitForActualInput) && NextInput())
        {
            TypeNext(false);
        }
        if (IsFinished())
        {
            timer = 0f;
            ReadCommand();
        }
    }

    /// <summary>
    /// Each key the player presses types the next characters of the command line.
    /// </summary>
    private void TypeFromKeys()
    {
        if (Input.inputString.Length == 0)
        {
            noInputWhileWaitingForInputTime += Time.unscaledDeltaTime;
            return;
        }
        noInputWhileWaitingForInputTime = 0f;
        for (int i = 0; i < CharactersPerKey && commandLine; i++)
        {
            TypeNext(true);
        }
    }

    private void WaitForEnter()
    {
        if (!Input.GetKeyDown(KeyCode.Return))
        {
            noInputWhileWaitingForEnterTime += Time.unscaledDeltaTime;
            return;
        }
        noInputWhileWaitingForEnterTime = 0f;
        waitingForEnter = false;
        typed.Append('\n');
    }

    /// <summary>
    /// The player's own command, once all the text is typed.
    /// </summary>
    private void ReadCommand()
    {
        if (thisExecuteCallback == null)
        {
            return;
        }
        foreach (char c in Input.inputString)
        {
            if (c == '\b')
            {
                command = command.Length > 0 ? command.Substring(0, command.Length - 1) : command;
            }
            else if (c != '\n' && c != '\r')
            {
                command += c;
            }
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            string executed = command;
            command = string.Empty;
            thisExecuteCallback(executed);
        }
    }

    /// <summary>
    /// Reads the next character or code of the input; fast skips the waits and the typing delay.
    /// </summary>
    private void TypeNext(bool fast)
    {
        char c = input[inputIndex];
        if (c == '^' && inputIndex + 1 < input.Length)
        {
            ReadCode(fast);
            return;
        }
        inputIndex++;
        if (c == '|' || c == '\n')
        {
            EndLine();
            return;
        }
        typed.Append(c);
        if (LineStart() == typed.Length - 2 && typed.ToString(typed.Length - 2, 2) == "> ")
        {
            commandLine = true;
        }
        if (!silent && volume > 0f && c != ' ')
        {
            AudioManager.Instance.PlayCursorSound();
        }
        if (!fast)
        {
            timer += speedFactor / baseSpeed;
        }
    }

    private void ReadCode(bool fast)
    {
        char code = input[inputIndex + 1];
        char arg;
        float delayFactor, wait;
        inputIndex += SHGUIprompter.ReadCode(input, inputIndex, out arg, out delayFactor, out wait);
        if (code == 'O' && thisConsoleCallback != null)
        {
            thisConsoleCallback();
        }
        if (delayFactor > 0f)
        {
            speedFactor = delayFactor;
        }
        if (!fast)
        {
            timer += wait;
        }
    }

    /// <summary>
    /// A typed command line waits for Enter before the text goes on.
    /// </summary>
    private void EndLine()
    {
        if (commandLine)
        {
            commandLine = false;
            waitingForEnter = waitForActualInput;
            if (waitingForEnter)
            {
                return;
            }
        }
        typed.Append('\n');
        if (!decay)
        {
            return;
        }
        string[] lines = typed.ToString().Split('\n');
        if (lines.Length > DecayLines)
        {
            typed.Length = 0;
            typed.Append(string.Join("\n", lines, lines.Length - DecayLines, DecayLines));
        }
    }

    private int LineStart()
    {
        return typed.ToString().LastIndexOf('\n') + 1;
    }
}
