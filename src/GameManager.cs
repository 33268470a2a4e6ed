/*
 * The persistent root object. It owns the shared EventManager and TweenManager, the active scene
 * references, the main menu and game canvas, and the background music. Escape or Restart unloads
 * the additively loaded "Game" scene and returns to the menu. A music change fades the current
 * track out, swaps clips, then fades the new track in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [HideInInspector] public EventManager events;
    [HideInInspector] public TweenManager tween;
    [HideInInspector] public SceneController activeScene;
    [HideInInspector] public RealmController realm;
    [SerializeField] private MainMenu mainMenu;
    [SerializeField] private GameObject gameCanvas;

    public GameObject GameCanvas
    {
        get
        {
            return gameCanvas;
        }
        set
        {
            gameCanvas = value;
        }
    }

    [SerializeField] private AudioClip musique1;
    [SerializeField] private AudioClip musique2;
    [SerializeField] private AudioClip musique3;
    [SerializeField] private AudioClip musique4;
    AudioClip nextClip;
    AudioSource audioSource;

    #region SINGLETON_PATTERN

    public static GameManager instance;

    #endregion

    public int levelIndex;
    public bool tuto;

    private void Awake()
    {
        // Only the first Awake registers the singleton and keeps the object across scene loads.
        if (instance == null)
        {
            instance = FindObjectOfType<GameManager>();
            DontDestroyOnLoad(gameObject);
            if (instance == null)
                Debug.LogError("There is no gamemanager in project");
        }
    }

    void Start()
    {
        // Other scripts reach events and tween through instance, so both are null until this Start
        // has run; SwitchToMusic also needs tween.
        events = gameObject.AddComponent<EventManager>().Init();
        tween = gameObject.AddComponent<TweenManager>().Init();
        instance.SwitchToMusic(1);
    }

    public void Restart()
    {
        //unload game scene
        if (SceneManager.GetSceneByName("Game").isLoaded)
        {
            // Unloading is asynchronous, and the menu is shown without waiting for it.
            SceneManager.UnloadSceneAsync("Game");
        }

        //enable main menu
        mainMenu.gameObject.SetActive(true);

        //disable game canvas
        GameCanvas.SetActive(false);

        instance.SwitchToMusic(1);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Restart();
        }
    }

    public void SwitchToMusic(int nb)
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        // Tracks are numbered 1 to 4; any other number plays track 1.
        switch (nb)
        {
            case 1:
                nextClip = musique1;
                break;
            case 2:
                nextClip = musique2;
                break;
            case 3:
                nextClip = musique3;
                break;
            case 4:
                nextClip = musique4;
                break;
            default:
                nextClip = musique1;
                break;
        }
        // Fades the volume from 0.6 to 0 over 0.5 s; OnSwitchMusic then swaps the clip.
        tween.AddTween(AnimationCurve.EaseInOut(0, 1, 1, 0), 0.5f, ChangeVolume, OnSwitchMusic);
    }

    void ChangeVolume(float value)
    {
        // 0.6 is the full music volume that the fade-in reaches.
        audioSource.volume = value * 0.6f;
    }

    void OnSwitchMusic(float value)
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        audioSource.clip = nextClip;
        audioSource.Play();
        // The new clip fades in from 0 to 0.6 over 2 s.
        tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 2, ChangeVolume, ChangeVolume);
    }
}
