using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Change screen controller that change to other screen effect
/// </summary>
public class ChangeScreenController : MonoBehaviour
{
    /// <summary>
    /// accum time changing screen
    /// </summary>
    public float AccumTime = 0.0f;

    /// <summary>
    /// plus minus that interval to change screen
    /// </summary>
    public float PlusMinus = 0.25f;

    /// <summary>
    /// screen state : idle, show, hide
    /// </summary>
    public string State = "idle";

    /// <summary>
    /// event callback after changing show
    /// </summary>
    private Action eventCallback;

    /// <summary>
    /// ui texture
    /// </summary>
    public RawImage uiTexture;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Start caches the RawImage and, unless Show has already been called, collapses the
        // overlay to zero scale and deactivates it, so nothing is drawn until Show is called.
        uiTexture = GetComponent<RawImage>();
        transform.position = Vector3.zero;
        if (State == "idle")
        {
            transform.localScale = Vector3.zero;
        }
        // The uvRect is sized in pixels, so the texture tiles once per pixel across the screen
        // rather than stretching.
        uiTexture.uvRect = new Rect(0, 0, Screen.width, Screen.height);
        if (State == "idle")
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        Color color = uiTexture.color;
        switch (State)
        {
            case "idle":
                break;
            case "show":
                // Alpha rises by deltaTime times PlusMinus; at 0.25 per second it passes 0.5 after
                // about two seconds, which ends the show fade at half opacity.
                AccumTime += Time.deltaTime * PlusMinus;
                color = uiTexture.color;
                color.a = AccumTime;
                uiTexture.color = color;
                if (AccumTime > .5f)
                {
                    State = "idle";
                    if (null != eventCallback)
                    {
                        // The callback runs once, then it is cleared so a later state change
                        // cannot fire it again.
                        eventCallback();
                    }

                    eventCallback = null;
                }

                break;
            case "hide":
                // Hide fades down from whatever alpha Show reached, so at the default rate it also
                // takes about two seconds to drop below zero.
                AccumTime -= Time.deltaTime * PlusMinus;

                color = uiTexture.color;
                color.a = AccumTime;
                uiTexture.color = color;
                if (AccumTime < .0f)
                {
                    // The object is deactivated before the callback runs, so IsHide already
                    // returns true inside the callback.
                    gameObject.SetActive(false);

                    if (null != eventCallback)
                    {
                        eventCallback();
                    }

                    eventCallback = null;
                }

                break;
        }
    }

    /// <summary>
    /// Show the specified callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Show(Action callback = null)
    {
        // The RawImage is fetched again here because Show may be called before Start has run.
        uiTexture = GetComponent<RawImage>();
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        AccumTime = 0;
        var color = uiTexture.color;
        color.a = AccumTime;
        uiTexture.color = color;
        State = "show";

        eventCallback = callback;
    }

    /// <summary>
    /// Hide the specified callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Hide(Action callback = null)
    {
        State = "hide";
        // Calling Hide replaces any callback still pending from Show, and that callback never
        // runs.
        eventCallback = callback;
    }

    /// <summary>
    /// This method returns is hide or not
    /// </summary>
    /// <returns>The hide.</returns>
    public bool IsHide()
    {
        return !gameObject.activeSelf;
    }

    /// <summary>
    /// This method returns is show or not
    /// </summary>
    /// <returns>The show.</returns>
    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// This method returns is show complete or not
    /// </summary>
    /// <returns><c>true</c>, if show complete was ised, <c>false</c> otherwise.</returns>
    public bool IsShowComplete()
    {
        // This threshold matches the 0.5 at which Update stops the show fade.
        if (uiTexture.color.a >= .5)
        {
            return true;
        }

        return false;
    }
}
