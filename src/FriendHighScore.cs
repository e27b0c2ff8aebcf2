using UnityEngine;

/// <summary>
/// A friend's score bar, placed by the GameManager at the height of that friend's best vote.
/// </summary>
public class FriendHighScore : MonoBehaviour
{
    public void SetHighScoreText(string text, Color color)
    {
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = text;
        textMesh.color = color;
    }

    public void AlignScoreTextToLeftEdge()
    {
        Camera cam = Camera.main;
        float leftEdge = cam.ScreenToWorldPoint(Vector3.zero).x;
        transform.position = new Vector3(leftEdge, transform.position.y, transform.position.z);
    }
}
