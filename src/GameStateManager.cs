/*
 * Holds the player's saved progress as PlayerPrefs keys and the current session's and round's
 * counts as static fields, which last only while the program runs. The first-session, first-play
 * and store flags are tested by whether their key exists, so their setters only ever write 1;
 * counters read the stored int, add to it and write it back, starting from 0 when the key is
 * unset. ShopItemsOwned and CheckForMileStone reach into ShopManager and GameCenterPluginManager.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's progress, saved in PlayerPrefs, and the counts of the current session and round.
/// </summary>
public static class GameStateManager
{
    public static int gamesPlayedThisSession;
    public static int NumberOfSuccessfulRotationsThisGame;
    public static bool hasRotatedThisSession;

    /// <summary>
    /// CheckForMileStone reports only an exact match, so a total of 25 counts and 26 does not.
    /// </summary>
    static readonly int[] voteMileStones = { 10, 25, 50, 100 };

    public static bool IsFirstSession() { return !PlayerPrefs.HasKey("FirstSessionDone"); }
    public static void SetFirstSession() { PlayerPrefs.SetInt("FirstSessionDone", 1); }

    public static bool IsFirstPlay() { return !PlayerPrefs.HasKey("FirstPlayDone"); }
    public static void SetFirstPlay() { PlayerPrefs.SetInt("FirstPlayDone", 1); }

    public static int GetGamesPlayed() { return PlayerPrefs.GetInt("GamesPlayed"); }
    public static void IncrementGamesPlayed() { PlayerPrefs.SetInt("GamesPlayed", GetGamesPlayed() + 1); }
    public static void IncrementBadGames() { PlayerPrefs.SetInt("BadGames", PlayerPrefs.GetInt("BadGames") + 1); }

    public static void SetShownTutorial() { PlayerPrefs.SetInt("ShownTutorial", 1); }

    // Set by the remove-ads purchase, which is not part of this code.
    public static bool HasRemovedAds() { return PlayerPrefs.GetInt("RemovedAds") == 1; }

    public static bool HasRedirectedToStore() { return PlayerPrefs.HasKey("RedirectedToStore"); }
    public static void SetHasRedirectedToStore() { PlayerPrefs.SetInt("RedirectedToStore", 1); }

    /// <summary>
    /// Counts the items whose unlocked key holds 1, from 0 up to all 9.
    /// </summary>
    public static int ShopItemsOwned()
    {
        int owned = 0;
        foreach (ShopManager.ShopItemID item in Enum.GetValues(typeof(ShopManager.ShopItemID))) {
            if (ShopManager.HasUnlockedItem(item)) {
                owned++;
            }
        }
        return owned;
    }

    public static int HighestVoteCount() { return PlayerPrefs.GetInt("HighestVotes"); }
    public static void SaveHighestVote(int votes) { PlayerPrefs.SetInt("HighestVotes", votes); }

    public static int GetVotesCollected() { return PlayerPrefs.GetInt("VotesCollected"); }
    /// <summary>
    /// Adds to the lifetime total, which ShopManager compares with its prices.
    /// </summary>
    public static void AddToVotesCollected(int votes) { PlayerPrefs.SetInt("VotesCollected", GetVotesCollected() + votes); }

    public static void CheckForMileStone(int votes)
    {
        if (Array.IndexOf(voteMileStones, votes) >= 0) {
            // Passes the matched value itself, such as 50, to the achievement call.
            UnityEngine.Object.FindObjectOfType<GameCenterPluginManager>().AchievementVotesMileStone(votes);
        }
    }

    public static void TrackSuccessfulRotations(int rotations) { NumberOfSuccessfulRotationsThisGame += rotations; }

    public static void MarkHasRotatedThisSession() { hasRotatedThisSession = true; }
}
