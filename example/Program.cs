// The example host: loads level 0 as the engine would and plays an input script read from
// standard input, one command a line, 60 frames a second (the commands are in README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const float frameSecs = 1f / 60f;
    static readonly Vector3 middle = new Vector3(320f, 568f, 0f);
    // The saved ints a script may set, as the game or its shop level would have saved them.
    static readonly string[] prefKeys = { "GamesPlayed", "VotesCollected", "ShopUnlocked_", "ShopReveal_" };

    static void Main()
    {
        Run(Console.In.ReadToEnd().Split('\n'));
    }

    // The pref, friend and advert lines apply before the first frame; the rest play in order.
    public static void Run(IEnumerable<string> script)
    {
        var lines = script.Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
        foreach (var line in lines.Where(IsSetup)) {
            Play(line);
        }
        Scene.Load();
        foreach (var line in lines.Where(line => !IsSetup(line))) {
            if (Application.hasQuit) break;
            Play(line);
        }
        Console.WriteLine(Engine.Describe());
    }

    static bool IsSetup(string line) => line.StartsWith("pref ") || line.StartsWith("friend ") || line == "advert";

    public static void Play(string line)
    {
        string[] words = line.Split(' ');
        switch (words[0]) {
            case "wait":
                Frames(Seconds(words[1]), false, middle);
                break;
            case "hold":
                Frames(Seconds(words[1]), true, middle);
                break;
            case "click":
                var at = new Vector3(Number(words[1]), Number(words[2]), 0f);
                Frames(1, true, at);
                Frames(1, false, at);
                break;
            case "press":
                PopupDialogManager.Press(line.Substring("press ".Length));
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                Frames(1, false, middle);
                break;
            case "pref":
                if (prefKeys.Any(key => words[1] == key || key.EndsWith("_") && words[1].StartsWith(key))) {
                    PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                } else {
                    Console.WriteLine("pref: " + words[1] + " is not a saved key a script may set");
                }
                break;
            case "friend":
                GameCenterPluginManager.friends.Add(new GameCenterPluginManager.FriendScore(words[1], int.Parse(words[2])));
                break;
            case "advert":
                SupersonicManager.interstitialLoaded = true;
                break;
            case "fire":
                // The head's burning is started from outside these files; this does that caller's part.
                UnityEngine.Object.FindObjectOfType<Trump>().SetHeadOnFire();
                break;
            case "show":
                Console.WriteLine(Engine.Describe());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Frames(int count, bool held, Vector3 at)
    {
        for (int i = 0; i < count && !Application.hasQuit; i++) {
            Engine.SetMouse(held, at);
            Engine.Step(frameSecs);
        }
    }

    static int Seconds(string text) => (int)Math.Round(Number(text) * 60f);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
