/*
 * Plays one-shot sound effects on this object's AudioSource whenever an OnPlaySound event names a
 * known sound, taking the clips from the active scene's data.
 */
using UnityEngine;

public class AudioEventController : MonoBehaviour
{
    AudioSource audioSource;

    EventManager em
    {
        get
        {
            return GameManager.instance.events;
        }
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        em.StartListening(JAEvents.OnPlaySound, PlaySound);
    }

    private void OnDestroy()
    {
        em.StopListening(JAEvents.OnPlaySound, PlaySound);
    }

    private void PlaySound(string soundName)
    {
        // These case labels compile only because the sound names are const. Unknown sound names
        // are ignored.
        switch (soundName)
        {
            case JAEvents.OnAddTileSound:
                audioSource.PlayOneShot(GameManager.instance.activeScene.data.onAddTileSound);
                break;
            case JAEvents.OnLevelUpSound:
                audioSource.PlayOneShot(GameManager.instance.activeScene.data.onLevelUpSound);
                break;
            default:
                break;
        }
    }
}
