using UnityEngine;

/// <summary>
/// The badge on a shop button, shown while a locked lawn item is affordable.
/// </summary>
public class ShopButtonNotification : MonoBehaviour
{
    public void ShowNotificationIfCanAffordItem()
    {
        gameObject.SetActive(ShopManager.CanAffordItem());
    }

    public void HideNotifications()
    {
        gameObject.SetActive(false);
    }
}
