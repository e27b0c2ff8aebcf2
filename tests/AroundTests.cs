/*
 * Drives the game with Level's script lines (wait, click at a screen x and y, press a dialog
 * button, key, and pref or friend lines passed to Title or Fall) and checks what sits around a
 * round: friends' score bars, shop buttons and badges, the pan over lawn items, the rate prompt,
 * reminders, sound, game-centre pages, empty taps, the back key and adverts. Results are read from
 * engine and service statics such as Application.loadedLevel and NotificationManager, and from
 * on-screen positions parsed by At.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

// What sits around the round.
public class AroundTests
{
    // The x and y of the object on screen that shows the given text.
    static float[] At(string text)
    {
        // Single throws unless exactly one screen line shows the quoted text; the words before its
        // opening quote end in x and y, so a line Bar 1.5 -2 "Ann: 4 votes" 1 yields {1.5, -2}
        // even if the name itself holds spaces.
        string line = Screen().Split('\n').Single(l => l.Contains("\"" + text + "\""));
        string[] words = line.Substring(0, line.IndexOf(" \"")).Split(' ');
        // The invariant culture reads the decimal point the same whatever the machine's locale.
        return words.Skip(words.Length - 2).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void FriendsScoresShowAsColouredBarsAtTheirVotesMovedToTheLeftEdgeAfterTheZoom()
    {
        Title("friend Ann 4", "friend Bob 7");
        Play("wait 3", "click 320 66");
        Assert.Equal(-1.849f, At("Ann: 4 votes")[0], 2);
        // The expected y values work out to 10.75 for Ann's 4 votes and 25.75 for Bob's 7.
        Assert.Equal(11.25f + 0.25f * 2 - 1f, At("Ann: 4 votes")[1], 2);
        Assert.Equal(25.5f + 0.25f * 5 - 1f, At("Bob: 7 votes")[1], 2);
        // The bars come from a private field by reflection, so renaming that field makes GetField
        // return null and the test fail with a NullReferenceException rather than a compile error.
        var bars = (List<FriendHighScore>)typeof(GameManager).GetField("friendHighScoreBarReferences",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gm);
        Assert.Equal(new[] { Color.blue, Color.red }, bars.Select(bar => bar.GetComponent<TextMesh>().color));

        Play("wait 1.6");
        // ScreenToWorldPoint of the screen origin gives the world x of the screen's left edge.
        Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x, At("Ann: 4 votes")[0], 2);
    }

    [Fact]
    public void ShopButtonsLoadTheShopAndItsBadgeShowsWhenAnItemIsAffordable()
    {
        Title("pref VotesCollected 49");
        Play("wait 3");
        Assert.False(gm.ShopButtonNotification.gameObject.activeSelf);
        Title("pref VotesCollected 50", "pref ShopUnlocked_Bath 1");
        Play("wait 3");
        Assert.True(gm.ShopButtonNotification.gameObject.activeSelf);
        Play("click 166 57");
        Assert.Equal(2, Application.loadedLevel);

        Fall();
        Play("wait 3.1", "click 80 85");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void OnceAnItemIsAffordableTheNextStartSendsThePlayerToTheShopOnce()
    {
        Fall("pref VotesCollected 60");
        Play("wait 3.1");
        Assert.True(gm.ShopButtonEndGameNotification.gameObject.activeSelf);
        Play("click 320 114", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(GameManager.isMenu);

        // After Scene.Load the level must stay 0, so the jump to the shop happens only once.
        Scene.Load();
        Play("wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void UnlockedLawnItemsStandAndNewOnesAreShownByACameraPanBeforeTheMenu()
    {
        Title("pref ShopUnlocked_Sofa 1", "pref ShopUnlocked_Dog 1", "pref ShopReveal_Dog 1");
        Play("wait 0.1");
        Assert.True(gm.ShopItemSofa.activeSelf && gm.ShopItemDog.activeSelf);
        Assert.False(gm.ShopItemBath.activeSelf || gm.ShopItemJet.activeSelf);

        // After 2.7 s of waiting in all, the camera sits at the dog's x with the start button
        // still invisible; at 4.2 s it is back at x 0, and by 5.7 s no item is left to reveal and
        // the button's alpha is 1.
        Play("wait 2.6");
        Assert.Equal(gm.ShopItemDog.transform.position.x, Camera.main.transform.position.x, 2);
        Assert.Equal(0f, Alpha(Button(ButtonType.START_GAME)));
        Play("wait 1.5");
        Assert.Equal(0f, Camera.main.transform.position.x, 2);
        Play("wait 1.5");
        Assert.Empty(ShopManager.GetUnlockedItemsToReveal());
        Assert.Equal(1f, Alpha(Button(ButtonType.START_GAME)), 2);
    }

    [Fact]
    public void RatePromptShowsOnceAndOnlyRateGameOpensTheStore()
    {
        Title("pref GamesPlayed 15", "pref ShopUnlocked_Sofa 1");
        // PopupDialogManager.Press ignores a text that is not a button of the open dialog, so each
        // press here acts only while a dialog holding that text is up.
        Play("wait 0.1", "press Cancel");
        Assert.Null(Application.openedURL);

        Title("pref GamesPlayed 15", "pref ShopUnlocked_Sofa 1");
        Play("wait 0.1", "press Rate", "press Rate Game");
        Assert.Equal("market://details?id=com.galtarel.trumpoline", Application.openedURL);
        Scene.Load();
        Play("wait 0.1");
        Assert.Null(PopupDialogManager.openButtons);
    }

    [Fact]
    public void RatePromptWaitsForFifteenGamesAndAnItem()
    {
        Title("pref GamesPlayed 14", "pref ShopUnlocked_Sofa 1");
        Play("wait 0.1");
        Assert.Null(PopupDialogManager.openButtons);
        // This start lists no ShopUnlocked_Sofa line, so it checks fifteen games alone.
        Title("pref GamesPlayed 15");
        Play("wait 0.1");
        Assert.Null(PopupDialogManager.openButtons);
    }

    [Fact]
    public void RemindersAreScheduledAtEachStartClearedFirstOnLaterOnesAndRegisteredOnce()
    {
        Title();
        Play("wait 0.1");
        Assert.Equal(5, NotificationManager.pending.Count);
        Assert.Equal(1, NotificationManager.registrations);

        Scene.Load();
        Play("wait 3");
        Assert.Equal(5, NotificationManager.pending.Count);
        Assert.Equal(1, NotificationManager.registrations);
    }

    [Fact]
    public void SoundButtonTurnsTheSoundOffAndOn()
    {
        Title();
        Play("wait 3", "click 64 57");
        Assert.False(GameManager.isSoundOn);
        Assert.Equal(0f, AudioListener.volume);
        Play("click 64 57");
        Assert.True(GameManager.isSoundOn);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void LeaderboardAndAchievementButtonsOpenTheGameCentresPages()
    {
        Title();
        Play("wait 3", "click 474 57");
        Assert.Equal("leaderboard", GameCenterPluginManager.openedPage);
        Play("click 576 57");
        Assert.Equal("achievements", GameCenterPluginManager.openedPage);
    }

    [Fact]
    public void ATapWhereNoButtonIsChangesNothing()
    {
        Title();
        // The tap at (320, 400) must land on no button, so every checked state keeps its start
        // value.
        Play("wait 3", "click 320 400", "wait 0.1");
        Assert.True(GameManager.isMenu);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Null(GameCenterPluginManager.openedPage);
        Assert.True(GameManager.isSoundOn);
    }

    [Fact]
    public void BackKeyQuits()
    {
        Title();
        Play("wait 0.1");
        Assert.False(Application.hasQuit);
        Play("key Escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void AnAdvertLoadsBetweenRoundsAfterTheFirstPlayUnlessAdsWereRemoved()
    {
        SupersonicManager.interstitialLoaded = true;
        Round();
        Assert.Equal(0, Application.loadedLevel);

        Fall();
        SupersonicManager.interstitialLoaded = true;
        Play("wait 3.1", "click 320 114", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);

        Fall();
        SupersonicManager.interstitialLoaded = true;
        PlayerPrefs.SetInt("RemovedAds", 1);
        Play("wait 3.1", "click 320 114", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }
}
