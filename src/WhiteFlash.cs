using UnityEngine;

// GameManager finds this script in the level; nothing calls it.
public class WhiteFlash : MonoBehaviour
{
}
