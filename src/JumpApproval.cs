using UnityEngine;

/// <summary>
/// The approval bar: each bounce's rating (0 to 1) fills the bar sprite's x scale and a "N%" text,
/// moving toward the rating a little each frame.
/// </summary>
public class JumpApproval : MonoBehaviour
{
    public GameObject bar;
    public TextMesh percentText;
    float fillSpeed = 2f;
    float fill;
    float targetFill;

    public void ShowJumpApprovalBar(float percent)
    {
        targetFill = percent;
        SetVisible(true);
    }

    public void JumpApprovalUpdateFrame()
    {
        fill = Mathf.MoveTowards(fill, targetFill, fillSpeed * Time.deltaTime);
        bar.transform.localScale = new Vector3(fill, 1f, 1f);
        percentText.text = Mathf.RoundToInt(fill * 100f) + "%";
    }

    public void Activate()
    {
        fill = targetFill = 0f;
        SetVisible(true);
    }

    public void HideApprovalBarImmediately()
    {
        fill = targetFill = 0f;
        SetVisible(false);
    }

    void SetVisible(bool visible)
    {
        bar.SetActive(visible);
        percentText.gameObject.SetActive(visible);
    }
}
