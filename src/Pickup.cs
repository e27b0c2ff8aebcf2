using UnityEngine;

/// <summary>
/// A hat or side item. When the body's trigger meets one waiting to be collected, the
/// GameManager equips it by its id.
/// </summary>
public class Pickup : MonoBehaviour
{
    int pickupID;

    public void SetPickupID(int id)
    {
        pickupID = id;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Trump>() != null) {
            FindObjectOfType<GameManager>().CollectPickup(pickupID);
        }
    }
}
