/*
 * Runs a side-scrolling tutorial under the parent orthographic camera. Each page prefab is
 * instantiated as a child and placed one viewport width further right, with the first page
 * starting one width off screen, and Scroll eases all pages left or right by one width per step.
 * Start's first Scroll brings page 0 into view while the background fades in. MainButton ids
 * right, left, righthanded and lefthanded drive the scrolling. A handedness choice stores
 * rightHanded, scrolls past the last page, fades the background out midway, destroys the object
 * and raises onDone. Taps are blocked while a scroll runs.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    public GameObject[] tutorialPages;

    public GameObject background;

    public MainButton buttonPrevious;
    public MainButton buttonNext;

    public GameObject tutLeft;
    public GameObject tutRight;

    public event System.Action onDone;

    public AbstractTransitionSequence hudHintPrefab;
    private AbstractTransitionSequence hudHint;

    private GameObject[] tutorialSteps;

    private bool tapBlocked = false;

    private float viewportWidth = 0;

    private int _currentIndex = -1;
    /// <summary>
    /// Setting the index also toggles the navigation buttons: -1 hides both, 0 shows only next, the
    /// last index shows only previous, and any other index shows both. With a single page, index 0
    /// matches the second branch first, so next stays visible.
    /// </summary>
    private int currentIndex
    {
        get
        {
            return _currentIndex;
        }
        set
        {
            _currentIndex = value;
            if(_currentIndex == -1)
            {
                buttonNext.gameObject.SetActive(false);
                buttonPrevious.gameObject.SetActive(false);
            }
            else
            if (_currentIndex == 0)
            {
                buttonNext.gameObject.SetActive(true);
                buttonPrevious.gameObject.SetActive(false);
            }
            else
            if (currentIndex == tutorialSteps.Length - 1)
            {
                buttonNext.gameObject.SetActive(false);
                buttonPrevious.gameObject.SetActive(true);
            }
            else
            {
                buttonNext.gameObject.SetActive(true);
                buttonPrevious.gameObject.SetActive(true);
            }
        }
    }


    void Start ()
    {
        // The visible width of an orthographic camera is 2 × orthographicSize × aspect; for
        // example, size 5 at 16:9 gives 10 × 1.778 ≈ 17.8 units, which is the distance one scroll
        // moves.
        Camera c = transform.parent.GetComponent<Camera>();
        float frustumHeight = c.orthographicSize * 2;
        viewportWidth = frustumHeight * c.aspect;

        tutorialSteps = new GameObject[tutorialPages.Length];
        for(int i = 0; i < tutorialPages.Length; i++)
        {
            tutorialSteps[i] = Instantiate(tutorialPages[i]);
            tutorialSteps[i].transform.parent = transform;
            // Vector3.forward puts each page one unit in front of this object along local z.
            tutorialSteps[i].transform.localPosition = Vector3.forward;
            tutorialSteps[i].transform.localScale = Vector3.one;
            tutorialSteps[i].transform.localRotation = Quaternion.identity;  
        }

        for(int i = 0; i < tutorialSteps.Length; i++)
        {
            Vector3 localPos = tutorialSteps[i].transform.localPosition;
            // Page i starts (i+1) widths to the right, so every page is off screen until the first
            // Scroll shifts them all one width left and centers page 0.
            localPos.x += viewportWidth * (i+1);

            tutorialSteps[i].transform.localPosition = localPos;
            tutorialSteps[i].gameObject.SetActive(true);
        }
        
        background.AddComponent<ScalePlaneToScreen>();

        //Allign paralel to camera
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        MainButton.onActivate += OnClick;

        // The index starts at -1 with both buttons hidden; the opening Scroll raises it to 0 only
        // once the slide ends.
        currentIndex = -1;
        StartCoroutine(Scroll(true, false));

		StartCoroutine(BlendIn());
    }

    /// <summary>
    /// Spawns the hud hint under this object and plays its A-to-B transition; BlendOut later
    /// reverses it if one was spawned.
    /// </summary>
    public void ShowHudHint()
    {
        hudHint = Instantiate(hudHintPrefab);
        hudHint.transform.SetParent(transform);
        hudHint.transform.localScale = Vector3.one;
        hudHint.transform.localPosition = Vector3.zero;
        hudHint.transform.localRotation = Quaternion.identity;

        hudHint.TransitFromAToB();
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into a destroyed controller.
        MainButton.onActivate -= OnClick;
    }

    private void OnClick(string buttonId)
    {
        // Clicks during a scroll are dropped, including the handedness ids, so a new step cannot
        // start while pages are moving.
        if (tapBlocked)
            return;

        if(buttonId == "right")
        {
            StartCoroutine(Scroll(true, false));
        }
        if (buttonId == "left")
        {
            StartCoroutine(Scroll(false, false));
        }
        // A handedness choice hides both hint objects, stores the choice, and scrolls with
        // killAfterWards so that the tutorial ends.
        if (buttonId == "righthanded" || buttonId == "lefthanded")
        {
            tutLeft.SetActive(false);
            tutRight.SetActive(false);

            PlayerStateManager.Get().rightHanded = buttonId == "righthanded";
            StartCoroutine(Scroll(true, true));
            
        }
    }

    IEnumerator Scroll(bool toLeft, bool killAfterWards = false) 
    {
        DeactivateTap();
        float time = 0;
        float duration = 1;

        // Positions are captured once so that each frame tweens from a fixed origin rather than
        // compounding the offset.
        Vector3[] startPositions = new Vector3[tutorialSteps.Length];
        for(int i = 0; i < tutorialSteps.Length; i++)
        {
            startPositions[i] = tutorialSteps[i].transform.localPosition;
        }
        Easing easing = Easing.Get();
        Vector3 changePos = new Vector3(toLeft ? -viewportWidth : viewportWidth, 0, 0);

        bool startedBlendOut = false;
        while(time < duration)
        {
            yield return null;
            time += Time.deltaTime;
            for(int i = 0; i < tutorialSteps.Length; i++)
            {
                Vector3 newPos = easing.VectorTween
                    (
                        Easing.Type.INOUT_SIN,
                        time,
                        startPositions[i],
                        changePos,
                        duration
                    );
                tutorialSteps[i].transform.localPosition = newPos;
            }

            // The background fade starts once, after half of the one-second slide, so the 0.25 s
            // BlendOut ends about three quarters of the way through.
            if (killAfterWards && !startedBlendOut && time > duration / 2)
            {
                startedBlendOut = true;
                StartCoroutine(BlendOut());
            }
        }
        
        // Each page snaps to exactly one width from its start, because the last frame's time
        // usually overshoots duration.
        for(int i = 0; i < tutorialSteps.Length; i++)
        {
            tutorialSteps[i].transform.localPosition = startPositions[i] + changePos;
        }

        currentIndex += toLeft ? 1 : -1;

        if (!killAfterWards)
        {
            ActivateTap();
        }
        else
        {
            // Destroy takes effect at the end of the frame, so onDone still runs afterward in this
            // call.
            Destroy(gameObject);

            if (onDone != null)
            {
                onDone();
            }
        }
    }

    IEnumerator BlendIn()
    {
        float time = 0;
        float duration = 0.5f;

        // The material's configured color is the target: alpha is set to 0 first, then eased back
        // up to the original alpha over 0.5 s.
        var endColor = background.GetComponent<Renderer>().material.color;
        background.GetComponent<Renderer>().material.color = new Color(endColor.r, endColor.g, endColor.b, 0);

        Easing easing = Easing.Get();

        while (time < duration)
        {
            yield return null;
            time += Time.deltaTime;

            var col = new Color(endColor.r, endColor.g, endColor.b, easing.EaseWithEnd(Easing.Type.IN_SIN, time, 0, endColor.a, duration ));
            background.GetComponent<Renderer>().material.color = col;
        }

        // The final assignment restores the exact configured color after the loop.
        background.GetComponent<Renderer>().material.color = endColor;
    }

    IEnumerator BlendOut()
    {
        float time = 0;
        float duration = 0.25f;

        var startColor = background.GetComponent<Renderer>().material.color;

        Easing easing = Easing.Get();

        // Reverses the hud hint only if ShowHudHint created one.
        if (hudHint != null)
            hudHint.TransitFromBToA();

        while (time < duration)
        {
            yield return null;
            time += Time.deltaTime;

            var col = new Color(startColor.r, startColor.g, startColor.b, easing.EaseWithEnd(Easing.Type.IN_SIN, time, startColor.a, 0, duration));
            background.GetComponent<Renderer>().material.color = col;
        }
    }

    private void DeactivateTap()
    {
        // Disables both navigation buttons and sets tapBlocked, which OnClick checks for every
        // button id.
        tapBlocked = true;
        buttonNext.SetEnabled(false);
        buttonPrevious.SetEnabled(false);
    }

    private void ActivateTap()
    {
        tapBlocked = false;
        buttonNext.SetEnabled(true);
        buttonPrevious.SetEnabled(true);
    }
}
