/*
 * Plays the pop clip once through the AudioSource on its own object; GetInstance searches the
 * scene until Start has stored the instance.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour
{
    private static SoundManagerScript Instance { get; set; }

    public static SoundManagerScript GetInstance()
    {
        return Instance == null ? FindObjectOfType<SoundManagerScript>() : Instance;
    }

    public AudioClip pop;

    void Start()
    {
        Instance = this;
    }

    public void playPop()
    {
        GetComponent<AudioSource>().PlayOneShot(pop);
    }
}
