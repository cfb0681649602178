// The start: turns typed keys (a terminal's keys, or stdin lines when stdin is not a terminal) into presses for Input, one per frame.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Keys
{
    static readonly ConcurrentQueue<(KeyCode key, string text, float wait)> typed = new ConcurrentQueue<(KeyCode, string, float)>();
    static float waitUntil;
    static volatile bool quitTyped;

    public static bool QuitTyped
    {
        get { return quitTyped; }
    }

    // Piped input: each line's characters are typed in order; <up> <down> <left> <right> <enter> <esc>
    // or any KeyCode name (<backspace>, <f5>) name a key, <wait 1.5> pauses the typing, Ctrl-Q (\x11) ends.
    public static void StartReadingLines()
    {
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                Parse(line);
        }) { IsBackground = true }.Start();
    }

    static void Parse(string line)
    {
        for (int i = 0; i < line.Length; i++)
        {
            int end = line[i] == '<' ? line.IndexOf('>', i) : -1;
            if (end < 0)
            {
                AddChar(line[i]);
                continue;
            }
            string name = line.Substring(i + 1, end - i - 1).Trim().ToLowerInvariant();
            i = end;
            if (name.StartsWith("wait") && float.TryParse(name.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                typed.Enqueue((KeyCode.None, null, seconds));
            else
                Add(Named(name), null);
        }
    }

    // A key's name in KeyCode (f5, space, backspace, tab …) or one of the short names.
    static KeyCode Named(string name)
    {
        switch (name)
        {
            case "up": return KeyCode.UpArrow;
            case "down": return KeyCode.DownArrow;
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
            case "enter": return KeyCode.Return;
            case "esc": return KeyCode.Escape;
        }
        return Enum.TryParse(name, true, out KeyCode key) ? key : KeyCode.None;
    }

    // Terminal input: every key waiting at the console.
    public static void ReadConsole()
    {
        while (Console.KeyAvailable)
        {
            ConsoleKeyInfo info = Console.ReadKey(true);
            if (info.Key == ConsoleKey.Q && (info.Modifiers & ConsoleModifiers.Control) != 0)
                quitTyped = true;
            else
                Add(FromConsole(info), null, info.KeyChar);
        }
    }

    static KeyCode FromConsole(ConsoleKeyInfo info)
    {
        switch (info.Key)
        {
            case ConsoleKey.UpArrow: return KeyCode.UpArrow;
            case ConsoleKey.DownArrow: return KeyCode.DownArrow;
            case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
            case ConsoleKey.RightArrow: return KeyCode.RightArrow;
            case ConsoleKey.Enter: return KeyCode.Return;
            case ConsoleKey.Escape: return KeyCode.Escape;
            case ConsoleKey.Backspace: return KeyCode.Backspace;
            case ConsoleKey.Tab: return KeyCode.Tab;
            case ConsoleKey.Delete: return KeyCode.Delete;
        }
        if (info.Key >= ConsoleKey.F1 && info.Key <= ConsoleKey.F12)
            return KeyCode.F1 + (info.Key - ConsoleKey.F1);
        if (info.Key >= ConsoleKey.NumPad0 && info.Key <= ConsoleKey.NumPad9)
            return KeyCode.Keypad0 + (info.Key - ConsoleKey.NumPad0);
        return CharKey(info.KeyChar);
    }

    static KeyCode CharKey(char c)
    {
        KeyCode key = (KeyCode)char.ToLowerInvariant(c);
        return c > ' ' && c < 127 && Enum.IsDefined(typeof(KeyCode), key) ? key : c == ' ' ? KeyCode.Space : KeyCode.None;
    }

    static void AddChar(char c)
    {
        if (c == '\x11')
            quitTyped = true;
        else
            Add(CharKey(c), c.ToString());
    }

    static void Add(KeyCode key, string text, char typedChar = '\0')
    {
        if (text == null && typedChar >= ' ')
            text = typedChar.ToString();
        typed.Enqueue((key, text, 0f));
    }

    // Hands at most one key to Input each frame, so that the game sees each press on its own.
    public static void FeedOne()
    {
        if (UnityEngine.Time.realtimeSinceStartup < waitUntil || !typed.TryDequeue(out var next))
            return;
        if (next.key == KeyCode.None && next.text == null)
            waitUntil = UnityEngine.Time.realtimeSinceStartup + next.wait;
        else
            Input.PressKey(next.key, next.text);
    }
}
