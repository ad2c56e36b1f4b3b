/*
 * Resets a static score to zero on Start and writes it into a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text scoreText;
    public static int currentScore;

    void Start()
    {
        currentScore = 0;
        UpdateScoreText();
    }

    public void UpdateScoreText()
    {
        scoreText.text = "Score: " + currentScore.ToString();
    }
}
