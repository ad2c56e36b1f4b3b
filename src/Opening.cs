/*
 * Hooks the start and exit buttons on Start: start loads the scene named GameScene, and exit quits
 * the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Opening : MonoBehaviour
{
    public Button startButton;
    public Button exitButton;

    void Start()
    {
        // A button left unassigned is skipped.
        if (startButton != null)
        {
            startButton.onClick.AddListener(OnStartClicked);
        }

        if (exitButton != null)
        {
            exitButton.onClick.AddListener(OnExitClicked);
        }
    }

    void OnStartClicked()
    {
        SceneManager.LoadScene("GameScene");
    }

    void OnExitClicked()
    {
        Application.Quit();
    }
}
