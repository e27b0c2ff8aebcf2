using UnityEngine;

/// <summary>
/// The speed lines shown after a great bounce, fading as the body slows.
/// </summary>
public class SpeedSwoosh : MonoBehaviour
{
    float fullSpeed = 20f;

    public void UpdateSwoosh(float verticalVelocity)
    {
        SetAlpha(Mathf.Clamp01(verticalVelocity / fullSpeed));
    }

    public void HideSpeedSwoosh()
    {
        SetAlpha(0f);
    }

    void SetAlpha(float alpha)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
    }
}
