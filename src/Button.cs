/*
 * EnactButton turns a button's type into its action, looking the GameManager up by type on each
 * call: it starts or restarts the round, reloads level 0 for the menu, loads level 2 for either
 * shop button, toggles sound, opens the leaderboard or achievements, or shows, hides or posts the
 * screenshot. Types with no case, such as LOGO, RESTART_TEXT, TAP_TO_PLAY and NULL, do nothing.
 */
using UnityEngine;

public enum ButtonType
{
    LOGO,
    RESTART_TEXT,
    MENU,
    TAP_TO_PLAY,
    SOUND,
    SHOP,
    START_GAME,
    LEADERBOARD,
    ACHIEVEMENT,
    RESTART,
    SHOP_ENDGAME,
    SHARE_BUTTON,
    SHARE,
    NULL,
    SCREENSHOT,
    SCREENSHOT_BACKGROUND
}

/// <summary>
/// A tappable object tagged "UI". GameManager's CheckButtons finds it by raycast and calls
/// EnactButton; the types with no action are labels.
/// </summary>
public class Button : MonoBehaviour
{
    public ButtonType type;

    public void EnactButton()
    {
        GameManager gm = FindObjectOfType<GameManager>();

        switch (type) {
            case ButtonType.START_GAME:
                gm.StartGame();
                break;
            case ButtonType.RESTART:
                gm.RestartGame();
                break;
            case ButtonType.MENU:
                // Both statics are set before the reload so they carry into the new level; with
                // startGame true, AttachedCamera plays the opening zoom and title again.
                GameManager.isMenu = true;
                AttachedCamera.startGame = true;
                Application.LoadLevel(0);
                break;
            case ButtonType.SHOP:
            case ButtonType.SHOP_ENDGAME:
                Application.LoadLevel(2);
                break;
            case ButtonType.SOUND:
                GameManager.isSoundOn = !GameManager.isSoundOn;
                // Volume follows the flag just flipped: 1 when sound is now on, 0 when it is off.
                AudioListener.volume = GameManager.isSoundOn ? 1f : 0f;
                break;
            case ButtonType.LEADERBOARD:
                FindObjectOfType<GameCenterPluginManager>().ShowLeaderboard();
                break;
            case ButtonType.ACHIEVEMENT:
                FindObjectOfType<GameCenterPluginManager>().ShowAchievements();
                break;
            case ButtonType.SHARE_BUTTON:
                gm.ShowScreenShot(true);
                break;
            case ButtonType.SCREENSHOT:
                // The polaroid toggles: a tap while the shot is showing hides it, otherwise it is
                // shown.
                if (gm.isShowingScreenShot) {
                    gm.HideScreenShot();
                } else {
                    gm.ShowScreenShot();
                }
                break;
            case ButtonType.SCREENSHOT_BACKGROUND:
                gm.HideScreenShot();
                break;
            case ButtonType.SHARE:
                FindObjectOfType<ScreenShotManager>().PostToSocial();
                break;
        }
    }
}
