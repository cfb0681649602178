// The start: turns typed keys (a terminal's keys, or stdin lines when stdin is not a terminal) into Input's keys, one
// step a frame. A terminal sends no key-up: a key it sends stays held while the terminal's repeats of it keep coming.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Keys
{
    enum Kind { Press, Repeatable, Wait, Hold, Quit }

    // A held key's repeats come a few hundredths of a second apart (after a first pause of about half a second, in
    // which the key is let go); without one for this long, the key is let go.
    const float RepeatGap = 0.2f;

    // The longest that a terminal's repeats of a held key come apart: a key read again later than this was tapped again.
    const float RepeatInterval = 0.1f;

    // value: a Wait's or Hold's seconds, or when a Repeatable key was read.
    static readonly ConcurrentQueue<(Kind kind, KeyCode key, string text, float value)> typed = new ConcurrentQueue<(Kind, KeyCode, string, float)>();
    static readonly Dictionary<KeyCode, float> releaseAt = new Dictionary<KeyCode, float>();
    static readonly Dictionary<KeyCode, float> lastRead = new Dictionary<KeyCode, float>();
    static float waitUntil;
    static bool quitTyped;

    public static bool QuitTyped
    {
        get { return quitTyped; }
    }

    // Piped input: each line's characters are typed in order; <up> <down> <left> <right> <enter> <esc>
    // or any KeyCode name (<backspace>, <f5>) name a key, <wait 1.5> pauses the typing, <hold w 2> holds a key
    // down for 2 seconds while the typing goes on, Ctrl-Q (\x11) ends the program when its turn comes.
    public static void StartReadingLines()
    {
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                Parse(line);
        }) { IsBackground = true }.Start();
    }

    internal static void Parse(string line)
    {
        for (int i = 0; i < line.Length; i++)
        {
            int end = line[i] == '<' ? line.IndexOf('>', i) : -1;
            if (end < 0)
            {
                AddChar(line[i]);
                continue;
            }
            string[] words = line.Substring(i + 1, end - i - 1).Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            i = end;
            float seconds = 0f;
            bool timed = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
            if (timed && words.Length == 2 && words[0] == "wait")
                typed.Enqueue((Kind.Wait, KeyCode.None, null, seconds));
            else if (timed && words.Length == 3 && words[0] == "hold")
                typed.Enqueue((Kind.Hold, Named(words[1]), null, seconds));
            else if (words.Length == 1)
                typed.Enqueue((Kind.Press, Named(words[0]), null, 0f));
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

    // Terminal input: every key waiting at the console, with the time it was read.
    public static void ReadConsole()
    {
        float now = UnityEngine.Time.realtimeSinceStartup;
        while (Console.KeyAvailable)
        {
            ConsoleKeyInfo info = Console.ReadKey(true);
            if (info.Key == ConsoleKey.Q && (info.Modifiers & ConsoleModifiers.Control) != 0)
                typed.Enqueue((Kind.Quit, KeyCode.None, null, 0f));
            else
                typed.Enqueue((Kind.Repeatable, FromConsole(info), info.KeyChar >= ' ' ? info.KeyChar.ToString() : null, now));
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
            typed.Enqueue((Kind.Quit, KeyCode.None, null, 0f));
        else
            typed.Enqueue((Kind.Press, CharKey(c), c.ToString(), 0f));
    }

    // Lets go of the held keys whose time is up, then takes the next step: one a frame, so that the game sees each
    // press on its own. A terminal's key that comes again while it is held is a repeat, unless it was read together
    // with the last one (keys sent at once) or longer than a repeat interval after it (tapped again): then the key is
    // let go for a frame before it is pressed again.
    public static void FeedOne()
    {
        float now = UnityEngine.Time.realtimeSinceStartup;
        foreach (KeyCode key in releaseAt.Where(pair => pair.Value <= now).Select(pair => pair.Key).ToArray())
            LetGo(key);
        if (now < waitUntil || !typed.TryPeek(out var next))
            return;
        if (next.kind == Kind.Repeatable && releaseAt.ContainsKey(next.key) && lastRead.TryGetValue(next.key, out float read)
            && (read == next.value || next.value - read > RepeatInterval))
        {
            LetGo(next.key);
            return;
        }
        typed.TryDequeue(out next);
        switch (next.kind)
        {
            case Kind.Press:
                Input.PressKey(next.key, next.text);
                break;
            case Kind.Wait:
                waitUntil = now + next.value;
                break;
            case Kind.Quit:
                quitTyped = true;
                break;
            default:
                Input.SetKey(next.key, true, next.text);
                releaseAt[next.key] = now + (next.kind == Kind.Hold ? next.value : RepeatGap);
                lastRead[next.key] = next.kind == Kind.Hold ? -1f : next.value;
                break;
        }
    }

    static void LetGo(KeyCode key)
    {
        Input.SetKey(key, false);
        releaseAt.Remove(key);
    }
}
