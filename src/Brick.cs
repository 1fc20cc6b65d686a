/*
 * Keeps a brick's health and shows it both as label text and as the palette colour at that index.
 * A hit from a killer whose isInside is set costs one health, scores a point, spawns a copy of
 * part, disables the killer and asks for a new one.
 */
using System;
using UnityEngine;

public class Brick : MonoBehaviour
{
    private static Brick Instance { get; set; }

    /// <summary>
    /// Returns the cached brick or, if unset, whatever a scene search finds; Instance ends up as
    /// the last brick whose Start ran.
    /// </summary>
    public static Brick GetInstance()
    {
        return Instance == null ? FindObjectOfType<Brick>() : Instance;
    }

    public int Health;
    Material m;
    bool inside;
    public GameObject part;

    public void SetHealth(int h)
    {
        if (h < 0)
        {
            return;
        }
        Health = h;
        GetComponentInChildren<TextMesh>(true).text = Health + "";
        SetColor(h);
    }

    private void SetColor(int h)
    {
        gameObject.GetComponent<Renderer>().material.color = ColorMaker.Instance.myColoresList[h];
    }

    void Start()
    {
        Instance = this;
        inside = true;
        m = gameObject.GetComponent<Renderer>().material;
        // If ColorMaker has not filled its list yet, the index lookup throws and is caught, so the
        // brick keeps its default colour.
        try
        {
            m.color = ColorMaker.GetInstance().myColoresList[Health];
            GetComponentInChildren<TextMesh>().text = Health + "";
            SetColor(Health);

        }
        catch (Exception e) { Console.WriteLine(e); }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("killer") && col.gameObject.GetComponent<KillerScript>().isInside)
        {
            SoundManagerScript.GetInstance().playPop();
            GameObject p = Instantiate(part, col.gameObject.transform.position, Quaternion.identity);
            p.SetActive(true);
            Health--;
            if (Health <= 0)
            {
                gameObject.SetActive(false);
            }

            GameScripts.GameController.GetInstance().IncreaseScore(1);
            col.gameObject.SetActive(false);
            KillerGenerater.GetInstance().getNewKiller();
            // Runs even after the brick is hidden at zero, so the label and colour still refresh,
            // using palette entry 0.
            SetHealth(Health);
        }
    }

    void Update()
    {

    }
}
