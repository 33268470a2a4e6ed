/*
 * Fades the camera background to the selected realm's colour over one second each time
 * OnSelectRealm fires.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    private Color targetColor;
    private Color baseColor;
    private new Camera camera;
    private bool isInitialize;

    void Start()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        // The subscription waits in Update until the GameManager's EventManager exists, then
        // happens only once.
        if(!isInitialize && GameManager.instance.events != null)
        {
            GameManager.instance.events.StartListening(JAEvents.OnSelectRealm, UpdateColor);
            isInitialize = true;
        }
    }

    private void OnDestroy()
    {
        GameManager.instance.events.StopListening(JAEvents.OnSelectRealm, UpdateColor);
    }

    private void UpdateColor(string realm)
    {
        targetColor = GameManager.instance.activeScene.GetColor(realm);
        // Starting from the current colour lets a new selection blend smoothly, even mid-fade.
        baseColor = camera.backgroundColor;
        GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 1, OnUpdateColor, OnUpdateColor);
    }

    void OnUpdateColor(float value)
    {
        camera.backgroundColor = Color.Lerp(baseColor, targetColor, value);
    }
}
