/*
 * Puts killers in play: getNewKiller clones the killer prefab at the player's current position,
 * marks it as in play and activates it, and enabling the generator does this once. GetInstance
 * searches the scene until Start stores the instance.
 */
using UnityEngine;

public class KillerGenerater : MonoBehaviour
{
    private static KillerGenerater Instance { get; set; }

    public static KillerGenerater GetInstance()
    {
        return Instance == null ? FindObjectOfType<KillerGenerater>() : Instance;
    }

    public GameObject killer;
    public Transform player;

    void Start()
    {
        Instance = this;
    }

    // Switching the generator on puts the first killer in play.
    private void OnEnable()
    {
        getNewKiller();
    }

    public void getNewKiller()
    {
        GameObject k = Instantiate(killer, player.position, Quaternion.identity);
        k.GetComponent<KillerScript>().isInside = true;
        k.SetActive(true);
    }
}
