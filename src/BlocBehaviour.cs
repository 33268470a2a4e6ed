/*
 * Drives one board tile: its sprites, spawn and swap animations, hover tint and ambient sound, and
 * its click handling. Every tile hears the same OnLeftClick, OnRightClick and OnOver broadcasts
 * and reacts only when the parameter equals its GameObject name, so tile names must be unique.
 * Clicks become OnSelectRealm, OnAddTile or OnRemoveTile events carrying either the realm name or
 * the tile index as text.
 */
using UnityEngine;

public class BlocBehaviour : MonoBehaviour
{
    [SerializeField] private float timeForPopUp = 1;
    public BlocScriptable myBlocData;
    public int blocIndex;
    public int blocType;

    private SpriteRenderer spriteRenderer;
    private AudioSource audioSource;

    [SerializeField] private AnimationCurve spawnCurve;
    [SerializeField] private SpriteRenderer topSprite;
    [SerializeField] private ParticleSystem navetPS;
    [SerializeField] private ParticleSystem citrouillePS;
    [SerializeField] private ParticleSystem poireauPS;

    [Header("balancing")]
    bool wasOver;
    Tween popupTween;
    Sprite targetSprite;

    EventManager em
    {
        get
        {
            return GameManager.instance.events;
        }
    }
    TweenManager tm
    {
        get
        {
            return GameManager.instance.tween;
        }
    }

    private void Awake()
    {
        transform.localScale = Vector3.zero;
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
        // Subscribing here requires GameManager.instance.events to exist before the tile is
        // created.
        em.StartListening(JAEvents.OnLeftClick, OnLeftClick);
        em.StartListening(JAEvents.OnRightClick, OnRightClick);
        em.StartListening(JAEvents.OnOver, OnOver);
    }

    private void OnDestroy()
    {
        em.StopListening(JAEvents.OnLeftClick, OnLeftClick);
        em.StopListening(JAEvents.OnRightClick, OnRightClick);
        em.StopListening(JAEvents.OnOver, OnOver);
    }

    /// <summary>
    /// A first setup applies sprites and sorting order at once, so higher-index tiles draw on top.
    /// An update instead defers the sprite change to a swap animation that starts after a random 0
    /// to 0.8 s delay.
    /// </summary>
    public void Setup(int index, BlocScriptable blocData, int _type, bool update = false)
    {
        blocIndex = index;
        myBlocData = blocData;
        blocType = _type;
        audioSource.clip = myBlocData.ambiant;
        if (!update)
        {
            spriteRenderer.sortingOrder = index;
            topSprite.sortingOrder = index;
            spriteRenderer.sprite = myBlocData.blocSprite;
            topSprite.sprite = myBlocData.topSprite;
        }
        else
        {
            tm.AddTween(AnimationCurve.Linear(0, 0, 1, 1), Random.Range(0f, 0.8f), null, Swap);
        }
    }

    private void Swap(float unUsed)
    {
        // Scale rises from 1 to 1.2 over 0.5 s, and OnSwapEnd changes the sprites at peak size.
        tm.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 0.5f, OnSwap, OnSwapEnd);
    }

    private void OnSwap(float value)
    {
        transform.localScale = Vector3.one * (1 + 0.2f * value);
    }

    private void OnSwapEnd(float value)
    {
        transform.localScale = Vector3.one * 1.2f;
        spriteRenderer.sprite = myBlocData.blocSprite;
        topSprite.sprite = myBlocData.topSprite;
        // The reversed curve drives OnSwap from 1 to 0, settling the scale from 1.2 back to 1 in
        // 0.1 s.
        tm.AddTween(AnimationCurve.EaseInOut(0, 1, 1, 0), 0.1f, OnSwap, OnSwap);
    }

    public void Spawn(float delay)
    {
        GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), delay, null, OnWaitEnd);
    }

    private void OnWaitEnd(float value)
    {
        GameManager.instance.tween.AddTween(spawnCurve, 0.5f, OnGrow, OnGrow);
    }

    private void OnGrow(float value)
    {
        Color c = Color.white;
        c.a = value;
        spriteRenderer.color = c;
        // Update resets the colour every frame, but tweens run later in LateUpdate, so this alpha
        // is what renders while the tile grows.
        transform.localScale = Vector3.one * (value);
    }

    private void OnLeftClick(string name)
    {
        if (name == gameObject.name)
        {
            // City tiles select their realm. Other tiles are added only if the active scene allows
            // this index.
            if (myBlocData.isCity)
            {
                em.TriggerEvent(JAEvents.OnSelectRealm, myBlocData.realmName);
            }
            else if (GameManager.instance.activeScene.CanAddThisTile(blocIndex))
            {
                em.TriggerEvent(JAEvents.OnAddTile, "" + blocIndex);
                em.TriggerEvent(JAEvents.OnPlaySound, JAEvents.OnAddTileSound);
                string realmName = GameManager.instance.activeScene.GetComponent<RealmController>().selectedRealm.realmName;
                if (realmName == "Navet")
                {
                    navetPS.Play();
                }
                if (realmName == "Poireau")
                {
                    poireauPS.Play();
                }
                if (realmName == "Citrouille")
                {
                    citrouillePS.Play();
                }
            }
        }
    }
    private void OnRightClick(string name)
    {
        if (name == gameObject.name && !myBlocData.isCity)
        {
            em.TriggerEvent(JAEvents.OnRemoveTile, "" + blocIndex);
            em.TriggerEvent(JAEvents.OnPlaySound, JAEvents.OnAddTileSound);
        }
    }

    private void OnOver(string name)
    {
        // The named tile starts its hover once; any other tile that was hovered ends its hover.
        if (name == gameObject.name)
        {
            if (!wasOver)
            {
                wasOver = true;
                em.TriggerEvent(JAEvents.OnTileOver, "" + blocIndex);
                audioSource.Play();
                audioSource.volume = 0;
                // Because OnSoundUp halves the value, the ambient sound fades from 0 to 0.5 volume
                // over 1 s.
                tm.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 1, OnSoundUp, OnSoundUp);
            }
        }
        else
        {
            if (wasOver)
            {
                wasOver = false;
                // Fades the ambient sound from 0.5 to 0 over 0.3 s, then stops it unless the pointer
                // came back meanwhile; the null check covers a tile destroyed during the fade.
                tm.AddTween(AnimationCurve.EaseInOut(0, 1, 1, 0), 0.3f, OnSoundUp, (value) =>
                {
                    if (audioSource != null && !wasOver)
                    {
                        audioSource.Stop();
                    }
                });
            }
        }
    }

    private void OnSoundUp(float value)
    {
        if (audioSource != null)
        {
            audioSource.volume = value * 0.5f;
        }
    }

    void Update()
    {
        Color c = Color.white * 0.7f;
        // Multiplying white by 0.7 also scaled alpha, so alpha is reset to opaque.
        c.a = 1;

        if (wasOver)
        {
            // PingPong(Time.time * 3, 1) completes a cycle every 2/3 s. At a factor of 0.3, each
            // channel is 1 + (0.7 - 1) * 0.3 = 0.91.
            c = Color.Lerp(Color.white, c, Mathf.PingPong(Time.time * 3, 1));
        }
        else
        {
            c = Color.white;
        }

        spriteRenderer.color = c;
    }
}
