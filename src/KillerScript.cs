using UnityEngine;

public class KillerScript : MonoBehaviour
{
    // Only a killer in play counts a hit on a brick.
    public bool isInside;
}
