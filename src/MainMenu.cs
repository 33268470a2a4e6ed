/*
 * Handles the menu buttons. Starting a game or the tutorial resets the UI and records the level
 * index and tutorial flag on GameManager. It then loads the "Game" scene additively beside the
 * persistent one, hides the menu and switches music. The other buttons quit or open a link.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void StartGame()
    {
        UIManager.MyInstance.ReInit();
        GameManager.instance.levelIndex = 0;
        GameManager.instance.tuto = false;
        SceneManager.LoadScene("Game", LoadSceneMode.Additive);
        gameObject.SetActive(false);
        GameManager.instance.SwitchToMusic(3);
    }

    public void Tuto()
    {
        UIManager.MyInstance.ReInit();
        GameManager.instance.levelIndex = 1;
        GameManager.instance.tuto = true;
        SceneManager.LoadScene("Game", LoadSceneMode.Additive);
        gameObject.SetActive(false);
        GameManager.instance.SwitchToMusic(4);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void CreditClick(string url)
    {
        Application.OpenURL(url);
    }
}
