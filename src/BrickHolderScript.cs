/*
 * An empty component; it adds no behaviour to the object it is attached to.
 */
using UnityEngine;

public class BrickHolderScript : MonoBehaviour
{
}
