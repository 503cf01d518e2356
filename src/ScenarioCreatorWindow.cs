/*
 * A window for scenario creator screens that animates itself in and out around the base Window
 * open and close steps. With an Animator it fires triggers named by direction (dir 1 is right, -1
 * is left, anything else is a fade) and waits a fixed 0.2 s. Without one it tweens the CanvasGroup
 * alpha through iTween and scales the duration by the distance left to travel. The canvas starts
 * transparent, becomes non-interactable in Disable and interactable again in PreFinaliseDestroy.
 * Subclasses hook in through OnAnimateInComplete, ScrollToPositionCo, QuickFadeOutComplete and
 * NavigateBack, which runs when Escape is pressed.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCreatorWindow : Window
{
    /// <summary>
    /// Seconds waited after an Animator trigger, used for both entering and exiting.
    /// </summary>
    private const float ANIMATE_IN_LEN = 0.2f;

    public Animator animator;
    public CanvasGroup canvasGroup;
    public UnityEngine.UI.RawImage cloak;

    /// <summary>
    /// Duration of a full 0-to-1 alpha tween when no Animator is assigned.
    /// </summary>
    protected float animationLength = 0.1f;




    protected override void Awake()
    {
        base.Awake();

        // Starting at zero alpha lets the first fade-in run from fully transparent.
        canvasGroup.alpha = 0;
    }

    protected override void Start()
    {
        base.Start();

        if(cloak != null)
        {
            FullScreenRect(cloak.rectTransform);
        }
    }

    protected override void Disable()
    {
        if(canvasGroup != null)
        {
            canvasGroup.interactable = false;
        }
        else
        {
            Debug.LogException(new System.Exception("Disable() - canvasGroup null for " + name));
        }

        base.Disable();
    }


    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        yield return StartCoroutine(base.ProcessOpen(parameters, dir));
    }


    protected override IEnumerator Show(int dir)
    {
        // The base show finishes before the enter animation starts.
        yield return StartCoroutine(base.Show(dir));
        yield return StartCoroutine(AnimateIn(dir));
    }

    protected override IEnumerator ProcessClose(int dir = 0)
    {
        // The exit animation starts first, and the base close waits for its length;
        // base.ProcessClose is called without dir.
        float dynamicAnimLength = AnimateOut(dir);
        yield return new WaitForSeconds(dynamicAnimLength);
        yield return StartCoroutine(base.ProcessClose());
    }


    IEnumerator AnimateIn(int dir)
    {
        if (animator != null)
        {
            animator.SetTrigger(dir == 1 ? "DoEnterRight" : (dir == -1 ? "DoEnterLeft" : "DoFadeIn"));

            yield return new WaitForSeconds(ANIMATE_IN_LEN);
            OnAnimateInComplete();

            yield break;
        }

        // Stopping the running tween keeps an earlier fade-out from fighting this fade-in.
        iTween.Stop(gameObject);

        // Duration scales with the distance left: from alpha 0.4 with animationLength 0.1, the
        // tween lasts 0.06 s. OnAnimateUpdate writes each value into canvasGroup.alpha.
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", animationLength * (1 - canvasGroup.alpha),
            "from", canvasGroup.alpha,
            "to", 1f,

            "easetype", iTween.EaseType.easeInOutSine,
            "onupdate", "OnAnimateUpdate",
            "oncomplete", "OnAnimateInComplete"
            ));
        
    }

    protected virtual void OnAnimateInComplete()
    {
        
    }

    float AnimateOut(int dir)
    {
        if (animator != null)
        {
            animator.SetTrigger("DoExit" + (dir == 1 ? "Right" : (dir == -1 ? "Left" : string.Empty)));
            return ANIMATE_IN_LEN;
        }

        // Same scaling in reverse: alpha 1 fades over the full 0.1 s, and alpha 0 returns 0, so
        // ProcessClose does not wait.
        float length = animationLength * canvasGroup.alpha;

        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash(
            "time", length,
            "from", canvasGroup.alpha,
            "to", 0f,

            "easetype", iTween.EaseType.easeInOutSine,
            "onupdate", "OnAnimateUpdate"
            ));

        return length;
    }

    void OnAnimateUpdate(float val)
    {
        canvasGroup.alpha = val;
    }




    protected void ScrollToIndex(int itemCount, int index)
    {
        // Float division, so the int itemCount never makes the divisor zero. Example with 20 items
        // and index 10: 10/13.3 ≈ 0.752, minus 0.06 gives ≈ 0.692, which is clamped to [0,1] and
        // passed on as 0.308. With fewer than 7 items the divisor is negative, so any positive
        // index clamps to 0 and passes 1.
        float pos = index / (itemCount - 6.7f);
        pos -= 0.06f; // Scroll a little bit lower

        if (pos < 0) pos = 0f;
        if (pos > 1) pos = 1f;

        this.StartCoroutine(ScrollToPositionCo(1 - pos));
    }


    protected virtual IEnumerator ScrollToPositionCo(float pos)
    {
        yield break;
    }




    /// <summary>
    /// Unlike AnimateIn and AnimateOut, this has no iTween fallback and uses animator directly.
    /// </summary>
    protected void QuickFadeOut()
    {
        animator.SetTrigger("DoQuickFadeOut");
    }



    /// <summary>
    /// By default, finishing the quick fade-out fades straight back in.
    /// </summary>
    protected virtual void QuickFadeOutComplete()
    {
        QuickFadeIn();
    }

    protected void QuickFadeIn()
    {
        animator.SetTrigger("DoQuickFadeIn");
    }




    protected void FullScreenRect(RectTransform rect)
    {
        // The anchors are the camera's world position divided by the screen size, with max one
        // screen further on. With the camera at the origin, min is (0,0) and max is (1,1), so the
        // rect stretches over its parent.
        Vector2 screenCenter = (Vector2)Camera.main.transform.TransformPoint(Vector2.zero);

        Rect parentRect = new Rect(screenCenter.x, screenCenter.y, Screen.width, Screen.height);

        Vector2 min = parentRect.position;
        Vector2 max = parentRect.position + parentRect.size;

        min.x /= Screen.width;
        min.y /= Screen.height;
        max.x /= Screen.width;
        max.y /= Screen.height;

        rect.anchorMin = min;
        rect.anchorMax = max;
    }




    void Update()
    {
        // Escape is checked every frame; the default NavigateBack does nothing.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            NavigateBack();
        }
    }

    protected virtual void NavigateBack() { }

    internal override void PreFinaliseDestroy()
    {
        // This restores the interactivity that Disable turned off, and logs rather than throws
        // when canvasGroup is missing.
        if(canvasGroup != null)
        {
            canvasGroup.interactable = true;
        }
        else
        {
            Debug.LogException(new System.Exception("PreFinaliseDestroy() canvasGroup null for " + name));
        }


        base.PreFinaliseDestroy();
    }

    internal override void FinaliseDestroy()
    {
        base.FinaliseDestroy();
    }
}
