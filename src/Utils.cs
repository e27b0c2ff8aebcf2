using UnityEngine;

public static class Utils
{
    // The phone's back key (Escape) quits the game.
    public static void CheckAndroidBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
