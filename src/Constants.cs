public class Constants
{
    // The PlayerPrefs key the best score is stored under.
    public const string HIGHSCORE = "HIGHSCORE";
}
