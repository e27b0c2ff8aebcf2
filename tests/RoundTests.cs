/*
 * Drives the title screen and the round through Level's helpers, each test starting from fresh
 * static state and then checking the outcome through fields, PlayerPrefs and the text scene dump.
 * Inputs go through Play as script lines: "wait" advances time with no touch, "hold" advances it
 * with a touch held, and "click x y" taps at screen pixels. Land builds a chosen landing by
 * writing private fields of the body before the next frame, so that bounce speed and landing angle
 * can be checked on their own. Tap turns a world object's position into a click line.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

// The title screen and the round.
public class RoundTests
{
    [Fact]
    public void TitleScreenZoomsInThenFadesInButtonsThatTakeTaps()
    {
        Title();
        // The tap comes one second in, while the buttons are still fading in, so the game must
        // stay on the menu and the start button's collider must still be off.
        Play("wait 1", "click 320 66");
        Assert.True(GameManager.isMenu);
        Assert.False(Button(ButtonType.START_GAME).GetComponent<Collider>().enabled);

        Play("wait 2");
        Assert.Equal(4f, Camera.main.orthographicSize, 2);
        Assert.Equal(1f, Alpha(Button(ButtonType.START_GAME)), 2);
        Assert.True(Button(ButtonType.START_GAME).GetComponent<Collider>().enabled);
        Assert.False(trump.acceptingInput);
        // Nothing is held on the title screen, so this upward speed above 5 can only come from the
        // body bouncing on its own.
        Until(() => trump.verticalVelocity > 5f, 3);
        Assert.True(trump.transform.position.y > -1.3f);
    }

    [Fact]
    public void StartGameLaysOutVotesAndShowsHoldToSpinUntilATapAfterItsCooldown()
    {
        Title();
        Play("wait 3", "click 320 66");
        Assert.False(GameManager.isMenu);
        Assert.True(trump.acceptingInput);
        // Screen() prints one line per object, so counting lines that contain " vote 1" counts the
        // votes laid out for the round: 50.
        Assert.Equal(50, Screen().Split('\n').Count(line => line.Contains(" vote 1")));
        var holdToSpin = Object.FindObjectOfType<TutorialManager>().screens[(int)TUTSCREEN.HOLD_TO_SPIN];
        Assert.True(holdToSpin.activeSelf);

        // A tap 0.5 s after the start is ignored and the hint stays up. A tap at 1.5 s dismisses
        // it, which shows that a cooldown lies somewhere between those two times.
        Play("wait 0.5", "click 320 600");
        Assert.True(holdToSpin.activeSelf);
        Play("wait 1", "click 320 600");
        Assert.False(holdToSpin.activeSelf);
        Assert.True(gm.jumpApproval.gameObject.activeSelf);
        Until(() => trump.transform.position.y > 4f, 3, true);
        Assert.True(Camera.main.transform.position.y > 3.5f);
    }

    [Fact]
    public void HoldingSpinsAndEvery270DegreesCountsAFlip()
    {
        Round();
        Play("wait 0.6", "hold 0.3");
        Assert.Equal(0, gm.rotations);
        // The count moves from 0 to 1 within a second of further holding. At that moment the
        // body's z angle reads between 80 and 90 degrees.
        Until(() => gm.rotations == 1, 1, true);
        Assert.InRange(trump.transform.localRotation.eulerAngles.z, 80f, 90f);
    }

    [Fact]
    public void UprightLandingAfterFlipsBouncesHigherWobblesShakesAndRates()
    {
        Round();
        Play("hold 1.6");
        Until(() => gm.bounces == 2, 2);
        Assert.Equal(2, gm.rotations);
        // Two flips give an expected bounce speed of 11 + 3.3 × 2 = 17.6, checked to 0 decimal
        // places.
        Assert.Equal(11f + 3.3f * 2, trump.verticalVelocity, 0);
        Assert.True(Object.FindObjectOfType<Trumpoline>().GetComponent<AudioSource>().isPlaying);
        Play("wait 0.05");
        var trampoline = Object.FindObjectOfType<Trumpoline>();
        Assert.NotEqual(-0.25f, trampoline.curHeight);
        // Above its rest line too, the strip's triangles still wind clockwise, facing the camera.
        Until(() => trampoline.curHeight > 0f, 1);
        var mesh = trampoline.GetComponent<MeshFilter>().mesh;
        var corners = mesh.GetIndices(0).Select(index => mesh.vertices[index]).ToArray();
        for (int i = 0; i < corners.Length; i += 3)
        {
            Vector3 a = corners[i + 1] - corners[i], b = corners[i + 2] - corners[i];
            Assert.True(a.x * b.y - a.y * b.x <= 0f);
        }
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        Assert.True(Object.FindObjectOfType<SpeedSwoosh>().GetComponent<SpriteRenderer>().color.a > 0.5f);
        Play("wait 1");
        Assert.InRange(int.Parse(gm.jumpApproval.percentText.text.TrimEnd('%')), 80, 100);
    }

    // Drops the body onto the trampoline at the given angle, as after the given flips, and plays
    // until it bounces or falls.
    static Trump Land(int flips, float angle, float previousSpeed = 11f, float heldDistance = 0f, float freeDistance = 0f)
    {
        // Each call starts its own round. Because of that, gm and trump read afterwards refer to
        // the round this landing happened in.
        Round();
        var body = trump;
        body.transform.position = new Vector3(0f, -0.5f, 0f);
        body.verticalVelocity = -5f;
        // These writes go through reflection on private instance fields. If a field is renamed,
        // GetField returns null and SetValue throws, so the test fails before any landing.
        Set(body, "rotationalVelocity", 0f);
        Set(body, "currentDegreesRotated", angle);
        Set(body, "rotationsThisBounce", flips);
        Set(body, "previousVerticalVelocity", previousSpeed);
        Set(body, "bounceDistanceYHeldDown", heldDistance);
        Set(body, "bounceDistanceYNotHeldDown", freeDistance);
        // The loop stops on the first frame that shows an upward speed or a ragdoll. The velocity
        // that is returned is therefore the bounce speed itself. If neither happens within 60
        // frames, the test fails.
        Until(() => body.verticalVelocity > 0f || body.ragdollOn, 1);
        return body;
    }

    [Fact]
    public void BounceSpeedIsElevenAndAThirdPerFlipOverAFloorThatDropsWithMoreFlips()
    {
        // The expected speeds are 11 + 3.3 = 14.3 for one flip, 10 + 9.9 = 19.9 for three, and 7 +
        // 19.8 = 26.8 for six. The base falls from 11 to 10 to 7 as flips rise.
        Assert.Equal(11f + 3.3f, Land(1, 0f).verticalVelocity, 2);
        Assert.Equal(10f + 3.3f * 3, Land(3, 0f).verticalVelocity, 2);
        Assert.Equal(7f + 3.3f * 6, Land(6, 0f).verticalVelocity, 2);
    }

    [Fact]
    public void AboveTenFlipsTheShareOfFlightHeldDownSetsTheSpeedUpToTheCap()
    {
        // These cases use 11 flips. Held 78 and free 22 on a previous speed of 40 gives 45.5. Held
        // 40 and free 60 on a previous speed of 70 drops it to 45. Held 99 on a previous speed of
        // 195 stops at 200.
        Assert.Equal(40f + 5.5f, Land(11, 0f, 40f, 78f, 22f).verticalVelocity, 2);
        Assert.Equal(70f - 25f, Land(11, 0f, 70f, 40f, 60f).verticalVelocity, 2);
        Assert.Equal(200f, Land(11, 0f, 195f, 99f, 1f).verticalVelocity, 2);
    }

    [Fact]
    public void LandingAngleMakesACleanBounceASketchyOneOrAFall()
    {
        // At 5 degrees the bounce counts, so bounces reaches 2. At 20 degrees, and at 335 degrees
        // (25 degrees the other way), the body still bounces but the count stays at 1. At 60
        // degrees the body goes ragdoll and the game ends.
        Assert.False(Land(1, 5f).ragdollOn);
        Assert.Equal(2, gm.bounces);
        Assert.False(Land(1, 20f).ragdollOn);
        Assert.Equal(1, gm.bounces);
        Assert.False(Land(1, 335f).ragdollOn);
        Assert.Equal(1, gm.bounces);
        Assert.True(Land(1, 60f).ragdollOn);
        Assert.True(gm.endGame);
    }

    [Fact]
    public void RisingPastAVoteCountsItOnceAndMovesItAboveTheLast()
    {
        Round();
        // The first vote sits at y 11.25 before it is collected.
        Assert.Contains("Vote(Clone) 0 11.25 vote 1", Screen());
        Until(() => PlayerPrefs.GetInt("VotesCollected") == 1, 2);
        Assert.Equal("1", Object.FindObjectOfType<MarkerLineManager>().voteText.text);
        Assert.True(gm.collectVote.isPlaying);
        Assert.True(Object.FindObjectOfType<PopUpManager>().messageText.gameObject.activeSelf);
        // Once collected, the vote is expected at 493 + 4 + 0.25 × 49 = 509.25.
        Assert.Equal(493f + 4f + 0.25f * 49, gm.vote.transform.position.y, 2);
        Until(() => trump.verticalVelocity < 0f && trump.transform.position.y < 3f, 3);
        // Falling back past the vote's old height must not count it again.
        Assert.Equal(1, PlayerPrefs.GetInt("VotesCollected"));
        Assert.False(Object.FindObjectOfType<PopUpManager>().messageText.gameObject.activeSelf);
    }

    [Fact]
    public void SkyColourFollowsTheHeightBands()
    {
        Round();
        Assert.Equal(0.4f, Camera.main.backgroundColor.r, 2);
        // Moving the body and waiting one frame lets the camera colour catch up. Red is 0.4 at the
        // start and 0.7 at height 50, and green is 0.9 at height 3000.
        trump.transform.position = new Vector3(0f, 50f, 0f);
        Play("wait 0.0167");
        Assert.Equal(0.7f, Camera.main.backgroundColor.r, 1);
        trump.transform.position = new Vector3(0f, 3000f, 0f);
        Play("wait 0.0167");
        Assert.Equal(0.9f, Camera.main.backgroundColor.g, 2);
    }

    [Fact]
    public void FlyingThroughAHatEquipsIt()
    {
        Round();
        // Starting at y 38 and rising at 8, the body must reach the pickup within half a second.
        trump.transform.position = new Vector3(0f, 38f, 0f);
        trump.verticalVelocity = 8f;
        Play("wait 0.5");
        Assert.True(gm.mexicanHat.activeSelf);
        Assert.Contains(Screen().Split('\n'), line => line.StartsWith("MEXICAN_HAT 0 "));
        Assert.DoesNotContain("PICKUP_0", Screen());
        Assert.Contains("Mexican", GameCenterPluginManager.achievements);
        Assert.True(gm.pickupSounds[0].isPlaying);
    }

    [Fact]
    public void EachHatTakesOffTheSetBeforeIt()
    {
        Round();
        // Pickups 0 to 2 make up the first set. Collecting 3 must hide all three of its parts, and
        // each later pair of pickups is checked the same way against the set before it.
        for (int i = 0; i < 3; i++) gm.CollectPickup(i);
        gm.CollectPickup(3);
        Assert.False(gm.mexicanHat.activeSelf || gm.maraccasLHS.activeSelf || gm.maraccasRHS.activeSelf);
        gm.CollectPickup(4);
        gm.CollectPickup(6);
        Assert.False(gm.cowboyHat.activeSelf || gm.cowboyLHS.activeSelf);
        gm.CollectPickup(7);
        gm.CollectPickup(9);
        Assert.False(gm.buildersHat.activeSelf || gm.brickLHS.activeSelf);
        gm.CollectPickup(10);
        gm.CollectPickup(12);
        Assert.False(gm.usaFlagLHS.activeSelf);
        Assert.True(gm.spaceHat.activeSelf && gm.rainbowLHS.activeSelf);
    }

    [Fact]
    public void TiltedLandingEndsTheRoundAndSavesTheGame()
    {
        Fall();
        Assert.True(trump.ragdollOn);
        Assert.Equal(1, GameStateManager.GetGamesPlayed());
        Assert.Equal(1, PlayerPrefs.GetInt("BadGames"));
        Assert.Equal(1, GameStateManager.HighestVoteCount());
        Assert.Equal(1, GameCenterPluginManager.bestScore);
        // Analytics must hold exactly one event, and its text must match field for field.
        Assert.Equal("EndGame votes=1 rotations=0 gamesThisSession=1 gamesPlayed=1", FlurryAnalyticsManager.events.Single());
        Play("wait 1.9");
        // By 1.9 s after the fall, the rating shows between 1% and 9%. The restart button must
        // stay untappable until 3.1 s.
        Assert.InRange(int.Parse(gm.jumpApproval.percentText.text.TrimEnd('%')), 1, 9);
        Assert.False(Button(ButtonType.RESTART).GetComponent<Collider>().enabled);
        Play("wait 1.2");
        Assert.True(Button(ButtonType.RESTART).GetComponent<Collider>().enabled);
        Assert.Equal(1f, Alpha(Button(ButtonType.RESTART)), 2);
    }

    [Fact]
    public void TwoFlipsInARoundMakeAGoodGame()
    {
        Round();
        // The holds give two counted bounces before the deliberate fall. Because of this, BadGames
        // must stay at 0.
        Play("hold 1.6", "wait 1");
        Assert.Equal(2, gm.bounces);
        Play("hold 0.5");
        Until(() => gm.endGame, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("BadGames"));
        Assert.Equal(1, GameStateManager.GetGamesPlayed());
    }

    [Fact]
    public void HoldingAboveTheBottomFifthDragsTheRestingRagdoll()
    {
        Fall();
        Play("wait 2.5");
        var before = trump.transform.position;
        // y 30 is below a fifth of the 1136-pixel screen height, so this tap must not move the
        // body.
        Play("click 320 30");
        Assert.Equal(before.x, trump.transform.position.x, 3);
        Play("hold 0.2");
        // The hold is compared against the screen centre (320, 568). Dragging must bring the body
        // closer to that point than it was before.
        Vector3 touch = Camera.main.ScreenToWorldPoint(new Vector3(320f, 568f, 0f));
        Assert.True(Mathf.Abs(trump.transform.position.x - touch.x) < Mathf.Abs(before.x - touch.x));
        Assert.True(trump.isRagdollControl);
    }

    [Fact]
    public void PolaroidAppearsAfterTheFallAndEnlargesOnATapOrAShare()
    {
        Fall();
        var polaroid = gm.polaroidBackground;
        Play("wait 1");
        Assert.False(polaroid.activeSelf);
        Until(() => polaroid.activeSelf, 3);
        Play("wait 1.6");
        var small = polaroid.transform.localScale.x;
        Play(Tap(polaroid), "wait 1");
        Assert.Equal(small * 2f, polaroid.transform.localScale.x, 2);
        Play(Tap(polaroid), "wait 1");
        Assert.Equal(small, polaroid.transform.localScale.x, 2);

        // This click starts a share. The picture must enlarge and the share counter must go up by
        // one.
        Play("click 560 85", "wait 1");
        Assert.Equal(small * 2f, polaroid.transform.localScale.x, 2);
        Assert.Equal(1, ScreenShotManager.shares);
    }

    static string Tap(GameObject target)
    {
        Vector3 at = target.transform.position - Camera.main.ScreenToWorldPoint(Vector3.zero);
        // With the orthographic size of 4 seen on the title screen, this works out to 1136 / 8 =
        // 142 pixels per unit. For example, a target 2 units right of the bottom-left corner is
        // clicked at x 284.
        float pixelsPerUnit = 1136f / (2f * Camera.main.orthographicSize);
        return "click " + (int)(at.x * pixelsPerUnit) + " " + (int)(at.y * pixelsPerUnit);
    }

    [Fact]
    public void RestartGoesStraightIntoANewRoundWithTheTutorialForItsGame()
    {
        // With one game already played, the restarted round is game 2 and must show the land hint,
        // not the spin hint.
        Fall("pref GamesPlayed 1");
        var ended = gm;
        Play("wait 3.1", "click 320 114", "wait 0.1");
        Assert.NotSame(ended, gm);
        Assert.False(gm.endGame);
        Assert.False(GameManager.isMenu);
        Assert.True(trump.acceptingInput);
        var screens = Object.FindObjectOfType<TutorialManager>().screens;
        Assert.True(screens[(int)TUTSCREEN.LAND_TO_WIN].activeSelf);
        Assert.False(screens[(int)TUTSCREEN.HOLD_TO_SPIN].activeSelf);
    }

    [Fact]
    public void SeventhGameShowsSpinToWin()
    {
        Round("pref GamesPlayed 7");
        Assert.True(Object.FindObjectOfType<TutorialManager>().screens[(int)TUTSCREEN.SPIN_TO_WIN].activeSelf);
    }

    [Fact]
    public void MenuGoesBackToTheTitleScreen()
    {
        Fall();
        // This click is near the top-left of the screen, after the end buttons have become active.
        Play("wait 3.1", "click 64 1079", "wait 0.1");
        Assert.True(GameManager.isMenu);
        Assert.False(trump.acceptingInput);
        Assert.Equal(0f, Alpha(Button(ButtonType.START_GAME)));
        Play("wait 3");
        Assert.Equal(1f, Alpha(Button(ButtonType.START_GAME)), 2);
    }

    [Fact]
    public void FlamesChangeTwelveTimesASecondAndWrapRound()
    {
        Round();
        var fire = Object.FindObjectOfType<Fire>();
        var seen = new System.Collections.Generic.List<string>();
        // The loop runs 60 frames of 0.0167 s, about one second, and records each change of
        // sprite.
        for (int i = 0; i < 60; i++) {
            Play("wait 0.0167");
            if (seen.Count == 0 || seen[^1] != fire.GetComponent<SpriteRenderer>().sprite.name) {
                seen.Add(fire.GetComponent<SpriteRenderer>().sprite.name);
            }
        }
        Assert.Equal(12, seen.Count);
        // The last digit of each sprite name must be the previous digit plus one, modulo 4. For
        // example, a name ending in 3 is followed by one ending in 0.
        Assert.All(seen.Zip(seen.Skip(1)), pair => Assert.Equal((pair.First[^1] - '0' + 1) % 4, pair.Second[^1] - '0'));
    }

    [Fact]
    public void BurningHeadShowsTheFireAndDarkensToBlackOverASecond()
    {
        Round();
        trump.SetHeadOnFire();
        Play("wait 0.5");
        Assert.Equal("head on fire", trump.headSpriteRenderer.sprite.name);
        // Red is 0.5 at half a second and 0 after 1.1 s, which shows the darkening runs its full
        // course in about one second.
        Assert.Equal(0.5f, trump.headSpriteRenderer.color.r, 1);
        Play("wait 0.6");
        Assert.Equal(0f, trump.headSpriteRenderer.color.r, 2);
    }
}
