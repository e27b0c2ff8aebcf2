using UnityEngine;

public enum TUTSCREEN
{
    HOLD_TO_SPIN,
    LAND_TO_WIN,
    SPIN_TO_WIN
}

/// <summary>
/// Shows one tutorial screen at a time; screens are indexed by TUTSCREEN.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public GameObject[] screens;

    public void ShowTutScreen(TUTSCREEN screen)
    {
        HideTutScreen();
        screens[(int)screen].SetActive(true);
    }

    public void HideTutScreen()
    {
        foreach (var screen in screens) {
            screen.SetActive(false);
        }
    }
}
