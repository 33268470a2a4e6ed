/*
 * Switches to music track 2 while the credits object is enabled, back to track 1 when it is
 * disabled, and opens clicked credit links.
 */
using UnityEngine;

public class CreditScript : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.instance.SwitchToMusic(2);
    }

    private void OnDisable()
    {
        GameManager.instance.SwitchToMusic(1);
    }

    public void CreditClick(string url)
    {
        Application.OpenURL(url);
    }
}
