using UnityEngine;

/// <summary>
/// Shows one of its campaign messages for a second each time a vote is collected.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    public TextMesh messageText;
    public string[] messages;
    float showSecs = 1f;
    float curShowSecs;

    public void ShowNewMessage()
    {
        messageText.text = messages[Random.Range(0, messages.Length)];
        messageText.gameObject.SetActive(true);
        curShowSecs = showSecs;
    }

    void Update()
    {
        if (curShowSecs > 0f) {
            curShowSecs -= Time.deltaTime;
            if (curShowSecs <= 0f) {
                messageText.gameObject.SetActive(false);
            }
        }
    }
}
