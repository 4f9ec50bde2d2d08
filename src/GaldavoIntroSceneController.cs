/*
 * Plays an intro as a sequence of pages, each faded in from black, held for its pageDuration entry
 * and faded back out, by changing the alpha of the DarkenPlane material, then loads MenuScene.
 * Start looks up that material and the easing helper, subscribes to MainButton.onActivate and
 * starts DoIntro. Any button press stops all coroutines and fades to the menu instead. OnDestroy
 * removes the subscription. pageDuration is indexed per page, so it needs at least as many entries
 * as pages.
 */
using UnityEngine;
using System.Collections;

public class GaldavoIntroSceneController : MonoBehaviour
{
    public GameObject[] pages;
    public float fadeDuration = 1;

    public float[] pageDuration;

    Material darkplane;
    Easing easing;

    void Start ()
    {
        darkplane = GameObject.Find("DarkenPlane").GetComponent<Renderer>().material;
        easing = Easing.Get();

        MainButton.onActivate += OnButtonClick;

        StartCoroutine(DoIntro());
    }

    void ShowPage(int num)
    {
        // An out-of-range index returns early and leaves the current page visibility unchanged.
        if (num < 0 || num >= pages.Length)
            return;

        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActiveRecursively(i == num);
        }
    }

    void OnDestroy()
    {
        MainButton.onActivate -= OnButtonClick;
    }

    void OnButtonClick(string buttonId)
    {
        StopAllCoroutines();
        SceneFaderManager.Get().FadeToLevel("MenuScene");
    }

    IEnumerator DoIntro()
    {
        for(int i = 0; i < pages.Length; i++)
        {
            ShowPage(i);
            yield return StartCoroutine(FadeFromBlack(fadeDuration));
            yield return new WaitForSeconds(pageDuration[i]);
            yield return StartCoroutine(FadeToBlack(fadeDuration));
        }
        SceneFaderManager.Get().ForceTransitionNeeded();
        Application.LoadLevel("MenuScene");
    }

    IEnumerator FadeFromBlack(float duration)
    {
        float time = 0;
        Debug.Log("fading");
        while (time < duration)
        {
            yield return null;
            // Start 1 and change -1 take alpha from 1 toward 0 over duration.
            float alpha = easing.Ease(Easing.Type.IN_SIN, time, 1, -1, duration);
            SetDarkplaneAlpha(alpha);

            time += Time.deltaTime;
        }
        // The loop can stop with time just short of duration, so the end value is set explicitly.
        SetDarkplaneAlpha(0);
    }

    IEnumerator FadeToBlack(float duration)
    {
        float time = 0;
        while (time < duration)
        {
            yield return null;
            float alpha = easing.Ease(Easing.Type.OUT_SIN, time, 0, 1, duration);
            SetDarkplaneAlpha(alpha);

            time += Time.deltaTime;
        }
        SetDarkplaneAlpha(1);
    }

    void SetDarkplaneAlpha(float alpha)
    {
        Color c = darkplane.color;
        c.a = alpha;
        darkplane.color = c;
    }
}
