/*
 * Destroys each row-tagged object entering this trigger and asks the generator for a replacement
 * row.
 */
using UnityEngine;

public class BottomCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("row"))
        {
            Destroy(other.gameObject);
            BrickGenerator.GetInstance().CreateRow();
        }
    }
}
