/*
 * Holds a palette indexed by brick health: a brick with health h reads entry h, so the order of
 * the list matters. Start fills the list and only then publishes Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorMaker : MonoBehaviour
{
    public static ColorMaker Instance { get; set; }

    /// <summary>
    /// Falls back to a scene search when Instance is unset, which can return this component before
    /// Start has filled its list.
    /// </summary>
    public static ColorMaker GetInstance()
    {
        return Instance == null ? FindObjectOfType<ColorMaker>() : Instance;
    }

    public static bool FinishedArray = false;

    /// <summary>
    /// Filled with 25 entries, indices 0 to 24; a health above 24 has no entry, and the lookup
    /// throws.
    /// </summary>
    public List<Color32> myColoresList = new List<Color32>();

    // Use this for initialization
    void Start()
    {
        createArray();
        // Set after the list is filled, so code that reads Instance directly, like Brick.SetColor,
        // never gets a partly built list.
        Instance = this;
    }

    void createArray()
    {
        myColoresList.Add(new Color32(255, 255, 255, 255));



        myColoresList.Add(new Color32(244, 67, 54, 255));
        myColoresList.Add(new Color32(233, 30, 99, 228));
        myColoresList.Add(new Color32(156, 39, 176, 228));
        myColoresList.Add(new Color32(103, 58, 183, 255));
        myColoresList.Add(new Color32(148, 78, 220, 255));
        myColoresList.Add(new Color32(63, 81, 181, 255));
        myColoresList.Add(new Color32(33, 150, 243, 255));
        myColoresList.Add(new Color32(0, 150, 136, 255));
        myColoresList.Add(new Color32(36, 104, 243, 255));
        myColoresList.Add(new Color32(00, 123, 251, 255));

        myColoresList.Add(new Color32(245, 124, 0, 255));
        myColoresList.Add(new Color32(239, 108, 0, 255));
        myColoresList.Add(new Color32(230, 81, 0, 255));
        myColoresList.Add(new Color32(255, 99, 11, 255));
        myColoresList.Add(new Color32(255, 61, 0, 255));
        myColoresList.Add(new Color32(255, 112, 67, 255));
        myColoresList.Add(new Color32(255, 87, 34, 255));
        myColoresList.Add(new Color32(255, 76, 10, 255));
        myColoresList.Add(new Color32(244, 81, 30, 255));
        myColoresList.Add(new Color32(230, 74, 25, 255));

        myColoresList.Add(new Color32(90, 70, 220, 255));
        myColoresList.Add(new Color32(92, 46, 255, 255));
        myColoresList.Add(new Color32(45, 26, 135, 255));
        myColoresList.Add(new Color32(43, 0, 150, 255));
    }
}
