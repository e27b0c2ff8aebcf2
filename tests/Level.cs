using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// State is static, as in the engine, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives level 0 of the example as a new start of the program would.
static class Level
{
    public static GameManager gm => UnityEngine.Object.FindObjectOfType<GameManager>();
    public static Trump trump => UnityEngine.Object.FindObjectOfType<Trump>();

    // The title screen, after the setup lines (pref, friend).
    public static void Title(params string[] setup)
    {
        Reset(true);
        Load(setup);
    }

    // A round straight away, as after RESTART.
    public static void Round(params string[] setup)
    {
        Reset(false);
        Load(setup);
        Play("wait 1");
    }

    public static void Play(params string[] lines)
    {
        foreach (var line in lines) Program.Play(line);
    }

    // Plays frames (held or not) until the condition holds, for at most the given seconds.
    public static void Until(Func<bool> condition, float seconds, bool held = false)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Play(held ? "hold 0.0167" : "wait 0.0167");
        Assert.True(condition());
    }

    // A round that ends in a tilted landing with no flip.
    public static void Fall(params string[] setup)
    {
        Round(setup);
        Play("hold 0.5");
        Until(() => gm.endGame, 3);
    }

    public static Button Button(ButtonType type) => gm.menuObjects.First(b => b.type == type);

    public static float Alpha(Button button) => button.GetComponent<SpriteRenderer>().color.a;

    public static string Screen() => Engine.Describe();

    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void Load(string[] setup)
    {
        Play(setup);
        Scene.Load();
    }

    static void Reset(bool title)
    {
        Engine.Reset();
        GameManager.isMenu = title;
        AttachedCamera.startGame = title;
        GameManager.isSoundOn = true;
        GameManager.cameFromShop = false;
        GameStateManager.gamesPlayedThisSession = 0;
        GameStateManager.NumberOfSuccessfulRotationsThisGame = 0;
        SupersonicManager.interstitialLoaded = false;
        FlurryAnalyticsManager.events.Clear();
        NotificationManager.pending.Clear();
        NotificationManager.registrations = 0;
        GameCenterPluginManager.friends.Clear();
        GameCenterPluginManager.achievements.Clear();
        GameCenterPluginManager.bestScore = 0;
        GameCenterPluginManager.openedPage = null;
        PopupDialogManager.openButtons = null;
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent = null;
        ScreenShotManager.shares = 0;
    }
}
