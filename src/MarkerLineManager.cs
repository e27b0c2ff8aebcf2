using UnityEngine;

/// <summary>
/// The line that rides at the body's height, with the round's vote count on it.
/// </summary>
public class MarkerLineManager : MonoBehaviour
{
    public TextMesh voteText;

    public void Initialise()
    {
        UpdateVoteText(0);
    }

    public void UpdateMarkers(Vector3 bodyPosition)
    {
        transform.position = new Vector3(transform.position.x, bodyPosition.y, transform.position.z);
    }

    public void UpdateVoteText(int votes)
    {
        voteText.text = votes.ToString();
    }
}
