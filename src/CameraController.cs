/*
 * Follows the player along z at the offset captured in Start, keeping its own height and pinning x
 * to 0.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private float offsetZ;
    public Transform player;

    private void Start()
    {
        offsetZ = transform.position.z - player.position.z;
    }

    void Update()
    {
        transform.position = new Vector3(0, transform.position.y,
            player.position.z + offsetZ);
    }
}
