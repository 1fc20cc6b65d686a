/*
 * Writes the score and best score as decimal text, hides the finger hint and shows the end panel
 * on demand. GetInstance searches the scene until Start stores the instance; a destroyed instance
 * compares equal to null, so after a reload the new one is found.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    private static UIController Instance { get; set; }

    public static UIController GetInstance()
    {
        return Instance == null ? FindObjectOfType<UIController>() : Instance;
    }

    public TextMesh scoreText, highScoreText;
    public GameObject fingerAnim, endPanel;

    void Start()
    {
        Instance = this;
    }

    public void ShowHighScore(int highScore)
    {
        highScoreText.text = highScore + "";
    }

    public void ShowScore(int score)
    {
        scoreText.text = score + "";
    }

    public void HideFingerAnim()
    {
        fingerAnim.SetActive(false);
    }

    public void ShowEndPanel()
    {
        endPanel.SetActive(true);
    }
}
