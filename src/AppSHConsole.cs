/*
 * A text console that, on each Update, collects typed characters into inputCommand, applies
 * backspaces, and detects Enter and the backtick or Escape exit keys. It then asks
 * SHGame.Instance.ConsoleCommands for autocomplete candidates and runs the input once its first
 * word matches the selected candidate. Output lines are wrapped into a bounded buffer that
 * RefreshOutputTextField redraws every frame. Left and right arrows move through candidates, up
 * and down through the command history. The static Instance is set in the constructor and cleared
 * in Kill, which also sets back the forcedTimeScale of 0 set at construction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.SHConsoleCommands;
using Utilities.CameraEffects;

[SHConsoleCommand(Object = "Instance")]
public class AppSHConsole : SHGUIappbase
{
    public static AppSHConsole Instance = null;

    string inputCommand = string.Empty;
    string autocompleteCommand = string.Empty;

    /// <summary>
    /// Maximum number of lines kept in outputBuffer; AppendLine drops the oldest beyond this.
    /// </summary>
    const int outputTextFieldSize = 16;
    /// <summary>
    /// Characters per output line; AppendLine splits longer lines into pieces of this width.
    /// </summary>
    const int outputTextFieldWidth = 59;
    List<string> outputBuffer = new List<string>();
    SHGUItext textField;
    SHGUItext autocompleteTextField;
    int autocompleteIndex = 0;
    /// <summary>
    /// -1 means the history is not being browsed; the up arrow moves it to 0, which shows the last
    /// CommandBuffer entry.
    /// </summary>
    int commandBufferIndex = -1;
    bool exit = false;
    SHGUItext outputTextField;

    public bool PlayGameMenuOutOnExit = false;

    public AppSHConsole() : base("SHConsole", true)
    {
        Instance = this;
        // The autocomplete field and the input field are placed on the same row.
        autocompleteTextField = AddSubView(new SHGUItext(string.Empty, 1, SHGUI.current.resolutionY - 6, '5')) as SHGUItext;
        textField = AddSubView(new SHGUItext(string.Empty, 1, SHGUI.current.resolutionY - 6, 'F')) as SHGUItext;
        outputTextField = AddSubView(new SHGUItext(string.Empty, 1, 1, 'A')) as SHGUItext;
        AddSubView(new SHGUIline(0, SHGUI.current.resolutionX - 1, SHGUI.current.resolutionY - 5, true, 'z').SetStyle("├─┤"));
        AddSubView(new SHGUIline(0, SHGUI.current.resolutionX - 1, SHGUI.current.resolutionY - 7, true, 'z').SetStyle("├─┤"));
        TimeControl.forcedTimeScale = 0f;
    }

    public override void Update()
    {
        base.Update();

        bool enterKeyPressed = false;

        if (Input.inputString.Length > 0)
        {
            inputCommand += Input.inputString;
            // Any new typing leaves history browsing.
            commandBufferIndex = -1;
        }

        // Each backspace (char 8) removes itself and, if present, the character before it, and i
        // steps back past both so the scan resumes correctly. Example: "ab\b" removes index 2 then
        // index 1, leaving "a".
        for (int i = 0; i < inputCommand.Length; i++)
            if (inputCommand[i].Equals((char)8))
            {
                inputCommand = inputCommand.Remove(i--, 1);
                if(i >= 0) inputCommand = inputCommand.Remove(i--, 1);
            }

        // Enter (char 13) cuts the input at that point and ends the scan, so anything typed after
        // it in the same frame is dropped. A backtick (char 96) before it requests exit.
        for (int i = 0; i < inputCommand.Length; i++)
        {
            if (inputCommand[i].Equals((char)13))
            {
                inputCommand = inputCommand.Remove(i, inputCommand.Length - i);
                enterKeyPressed = true;
                break;
            }

            if (inputCommand[i].Equals((char)96))
            {
                exit = true;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exit = true;
        }

        if (exit)
        {
            Kill();
            // Resetting input after Kill clears the key that closed the console.
            Input.ResetInputAxes();
            return;
        }
        
        // The cursor blinks while sin(10·t) is positive, which gives about 0.31 s on and 0.31 s
        // off.
        string cursor = Mathf.Sin(Time.realtimeSinceStartup * 10) > 0 ? "_" : string.Empty;

        // This local shadows the static AppSHConsole.Instance for the rest of Update.
        SHGame Instance = SHGame.Instance;

        List<string> autocompleteCommands = Instance.ConsoleCommands.AutoComplete(inputCommand);
        if (autocompleteCommands.Count > 0)
        {
            // Clamping here keeps arrow presses past either end of the list harmless.
            if (autocompleteIndex < 0)
                autocompleteIndex = 0;

            if (autocompleteIndex >= autocompleteCommands.Count)
                autocompleteIndex = autocompleteCommands.Count - 1;

            autocompleteCommand = autocompleteCommands[autocompleteIndex].Split(' ')[0];

            // If the candidate at the saved index no longer extends the typed text, selection
            // falls back to the first candidate.
            if (!autocompleteCommand.StartsWith(inputCommand))
            {
                autocompleteIndex = 0;
                autocompleteCommand = autocompleteCommands[autocompleteIndex].Split(' ')[0];
            }

            StringBuilder sb = new StringBuilder();
            // Shows up to four candidates starting from the selected one, with a blank line after
            // the first.
            for (int i = autocompleteIndex; i < autocompleteCommands.Count && i - autocompleteIndex < 4; i++)
            {
                if (i == autocompleteIndex + 1)
                    sb.AppendLine();

                sb.AppendLine(autocompleteCommands[i]);
            }

            autocompleteTextField.text = sb.ToString();
        }
        else
        {
            autocompleteTextField.text = string.Empty;
            autocompleteCommand = string.Empty;
        }

        // A command runs only when its first word equals the selected candidate's first word.
        // Otherwise Enter replaces the input with the candidate, so the first Enter completes the
        // word and a second one runs it.
        if (enterKeyPressed && !string.IsNullOrEmpty(inputCommand) && inputCommand.Split(' ')[0].Equals(autocompleteCommand))
        {
            AppendLine(inputCommand);

            ExecutionResult executionResult = Instance.ConsoleCommands.Execute(inputCommand);
            if (!string.IsNullOrEmpty(executionResult.Message))
                AppendLine(executionResult.Message);

            inputCommand = string.Empty;
            commandBufferIndex = -1;
        }
        else if (enterKeyPressed && !string.IsNullOrEmpty(autocompleteCommand))
        {
            inputCommand = autocompleteCommand;
        }

        textField.text = inputCommand + cursor;

        // Meta Keys
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            autocompleteIndex++;
            commandBufferIndex = -1;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            autocompleteIndex--;
            commandBufferIndex = -1;
        }
        
        // Up walks back through CommandBuffer: index 0 shows the last entry and 1 the one before,
        // clamped at the oldest. Down only moves toward newer entries while the index is above 0,
        // so it never returns to an empty input.
        if (Input.GetKeyDown(KeyCode.UpArrow) && Instance.ConsoleCommands.CommandBuffer.Count > 0)
        {
            commandBufferIndex++;
            commandBufferIndex = Mathf.Clamp(commandBufferIndex, 0, Instance.ConsoleCommands.CommandBuffer.Count - 1);
            inputCommand = Instance.ConsoleCommands.CommandBuffer[Instance.ConsoleCommands.CommandBuffer.Count - (commandBufferIndex + 1)];
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (commandBufferIndex > 0)
            {
                commandBufferIndex--;
                inputCommand = Instance.ConsoleCommands.CommandBuffer[Instance.ConsoleCommands.CommandBuffer.Count - (commandBufferIndex + 1)];
            }
        }
        // !Meta Keys
        
        RefreshOutputTextField();
        
        // Input is reset at the end of every frame the console stays open.
        Input.ResetInputAxes();
    }

    void RefreshOutputTextField()
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < outputBuffer.Count; i++)
            sb.AppendLine(outputBuffer[i]);
        
        outputTextField.text = sb.ToString();
    }

    void AppendLine(string line)
    {
        bool justAppended = true;

        // The +1 means a line of exactly 59 characters is still split: it becomes the 59
        // characters with the "> " prefix plus an empty line. Only the first piece gets the
        // prefix.
        while (line.Length + 1 > outputTextFieldWidth)
        {
            string left = line.Substring(0, outputTextFieldWidth);
            line = line.Substring(outputTextFieldWidth, line.Length - outputTextFieldWidth);
            outputBuffer.Add(justAppended ? "> " + left : left);
            justAppended = false;
        }
        
        outputBuffer.Add(justAppended ? "> " + line : line);
        
        while (outputBuffer.Count > outputTextFieldSize)
            outputBuffer.RemoveAt(0);
    }

    public override void Kill()
    {
        base.Kill();

        // The check on the static Instance makes a second Kill skip resetting the time scale and
        // replaying the camera effect.
        if(Instance != null)
        {
            Instance = null;
            TimeControl.forcedTimeScale = -1f;
            if (PlayGameMenuOutOnExit)
            {
                CameraEffectsManager.Instance["GameMenuIn"].Play(PlayMode.Reversed);
            }
        }
    }

    [SHConsoleCommand(Alias = "cls")]
    public void ClearCommandBuffer()
    {
        outputBuffer.Clear();
    }

    [SHConsoleCommand(Alias = "print")]
    public void PrintString(string text)
    {
        AppendLine(text);
    }

    [SHConsoleCommand(Alias = "nextLevel")]
    public void NextLevel()
    {
        // Kill runs first, so forcedTimeScale is already reset before the next level launches.
        Kill();
        SHGUI.current.TurnBackgroundOn(true);
        LevelSetup.UnlockNextLevel();
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetNextLevelInfo(), 1f);
    }

    [SHConsoleCommand(Alias = "exit")]
    public void ExitLevel()
    {
        Kill();
        // The current level is saved as lastPlayedLevel before the menu is launched.
        SaveManager.Instance.SaveData["lastPlayedLevel"] = LevelSetup.CurrentLevelInfo;
        SaveManager.Instance.Save();
        SHGUI.current.TurnBackgroundOn(true);
        SHGUI.current.LaunchLevelViaApp("SHMenu");
    }

    [SHConsoleCommand(Alias = "restart")]
    public void RestartLevel()
    {
		Kill ();
		LevelSetup.RestartLevel ();
	}

	[SHConsoleCommand(Alias = "hotswitch")]
	public void Hotswitch() {
		if (TeleportPower.Instance == null) {
			GameObject go = new GameObject ("TeleportPower");
			go.AddComponent<TeleportPower> ();
		} else {
			TeleportPower.Instance.SetReady ();
		}
		
	}
}
