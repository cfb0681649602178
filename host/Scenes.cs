// The start: the scenes that the host builds, holding only the objects that the game's code looks up in them.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Scenes
{
    // Build order: Application.loadedLevel and loads by index count in this list.
    public static readonly string[] BuildOrder = { "PCFirst", "SHMenu" };

    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        // The first scene: SettingsInit and what the code finds there (filled when the game's core compiles).
        ["PCFirst"] = () => { },
        // The menu: the terminal GUI and its launcher, audio, time control, camera (filled when the game's core compiles).
        ["SHMenu"] = () => { },
    };

    public static void Build(string sceneName)
    {
        if (table.TryGetValue(sceneName, out Action build))
            build();
        else
            Debug.LogError("The host has no scene named " + sceneName);
    }
}
