// Stand-ins for the outside services the game calls, which can't be had here: the advert
// service (SupersonicManager), analytics (FlurryAnalyticsManager), the phone's local notifications
// (NotificationManager), the game-centre service (GameCenterPluginManager), the phone's alert
// dialog (PopupDialogManager and Prime31.EtceteraAndroidManager) and the screen capture with the
// share sheet (ScreenShotManager). Each keeps what it is told in memory and logs it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The advert service: no advert is ever loaded unless a test or the example's `advert` line marks one as loaded.
public class SupersonicManager : MonoBehaviour
{
    public static bool interstitialLoaded;

    public void Initilise() { Debug.Log("Adverts: initialised"); }
    public void UpdateSupersonic() { }
    public bool CanShowInterstitialAd() => interstitialLoaded;
}

// The analytics service.
public static class FlurryAnalyticsManager
{
    public static List<string> events = new List<string>();

    public static void Initilise() { Debug.Log("Analytics: initialised"); }

    public static void EndGame(int votes, int rotations, int gamesThisSession, int gamesPlayed)
    {
        string sent = string.Format("EndGame votes={0} rotations={1} gamesThisSession={2} gamesPlayed={3}", votes, rotations, gamesThisSession, gamesPlayed);
        events.Add(sent);
        Debug.Log("Analytics: " + sent);
    }
}

// The phone's local notifications.
public static class NotificationManager
{
    public static List<string> pending = new List<string>();
    public static int registrations;

    public static void SetNotification(int seconds, string text)
    {
        pending.Add(seconds + "s: " + text);
        Debug.Log("Notification in " + seconds + "s: " + text);
    }

    public static void ClearNotifications()
    {
        pending.Clear();
        Debug.Log("Notifications cleared");
    }

    public static void Register()
    {
        registrations++;
        Debug.Log("Notifications: registered");
    }
}

// The game-centre service: friends, the best score, achievements and its pages.
public class GameCenterPluginManager : MonoBehaviour
{
    public class FriendScore
    {
        public int Score;
        readonly string displayName;
        public FriendScore(string displayName, int score) { this.displayName = displayName; Score = score; }
        public string DisplayName() => displayName;
    }

    public static List<FriendScore> friends = new List<FriendScore>();
    public static int bestScore;
    public static List<string> achievements = new List<string>();
    public static string openedPage;
    static List<string> unannounced = new List<string>();

    public List<FriendScore> GetFriendsHighScore() => friends.ToList();

    public void SubmitHighScore(int score)
    {
        bestScore = Math.Max(bestScore, score);
        Debug.Log("Game centre: score " + score + " submitted, best " + bestScore);
    }

    public void AchievementMexicanSuccess() { Achieve("Mexican"); }
    public void AchievementCowboySuccess() { Achieve("Cowboy"); }
    public void AchievementWallSuccess() { Achieve("Wall"); }
    public void AchievementSpaceSuccess() { Achieve("Space"); }
    public void AchievementRainbowSuccess() { Achieve("Rainbow"); }
    public void AchievementVotesMileStone(int votes) { Achieve("Votes " + votes); }

    public void ShowCompletionBannerForAchievements()
    {
        foreach (var achievement in unannounced) Debug.Log("Game centre banner: " + achievement);
        unannounced.Clear();
    }

    public void ShowLeaderboard() { Open("leaderboard"); }
    public void ShowAchievements() { Open("achievements"); }

    void Achieve(string achievement)
    {
        achievements.Add(achievement);
        unannounced.Add(achievement);
        Debug.Log("Game centre: achievement " + achievement);
    }

    void Open(string page)
    {
        openedPage = page;
        Debug.Log("Game centre: " + page + " opened");
    }
}

// The phone's alert dialog; the host's Press stands in for the player's tap on one of its buttons.
public static class PopupDialogManager
{
    public static string[] openButtons;

    public static void SetAlertTheme() { }

    public static void ShowWithTwoButtons(string message, string cancel, string ok)
    {
        openButtons = new[] { cancel, ok };
        Debug.Log("Dialog: " + message + " [" + cancel + "] [" + ok + "]");
    }

    public static void Press(string buttonText)
    {
        if (openButtons == null || !openButtons.Contains(buttonText)) return;
        openButtons = null;
        Debug.Log("Dialog: " + buttonText + " pressed");
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent?.Invoke(buttonText);
    }
}

namespace Prime31
{
    // The alert plug-in's events.
    public static class EtceteraAndroidManager
    {
        public static Action<string> alertButtonClickedEvent;
    }
}

// The screen capture and the share sheet: there are no pixels to copy, so a capture is only a flag
// that comes up after its delay.
public class ScreenShotManager : MonoBehaviour
{
    public bool screenShotTaken;
    public static int shares;
    float curDelay = -1f;

    public void TakeScreenshot(float delay, bool first, bool second)
    {
        curDelay = delay;
        Debug.Log("Screenshot in " + delay + "s");
    }

    void Update()
    {
        if (curDelay < 0f) return;
        curDelay -= Time.deltaTime;
        if (curDelay < 0f) {
            screenShotTaken = true;
            Debug.Log("Screenshot taken");
        }
    }

    public void PostToSocial()
    {
        shares++;
        Debug.Log("Screenshot shared");
    }
}
