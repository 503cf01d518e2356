/*
 * Short loading screen that starts once its opening animation completes. It calls
 * UIScenarioEditor_CacheManager.instance.Create, waits 0.2 seconds if that returns true or 0.5
 * seconds otherwise, then closes itself while a dotted label coroutine runs alongside.
 */
using System.Collections;

public class LoadingWindowParams : WindowParams
{
    public System.Action onProcessFunc;
}

public class LoadingWindow : ScenarioCreatorWindow
{
    LoadingWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as LoadingWindowParams;

        return base.ProcessOpen(parameters, dir);
    }

    protected override void OnAnimateInComplete()
    {
        base.OnAnimateInComplete();

        StartCoroutine(DoLoadProcessCo());
        StartCoroutine(UpdateLabelCo());
    }

    IEnumerator DoLoadProcessCo()
    {
        if(UIScenarioEditor_CacheManager.instance.Create() == true)
            yield return new UnityEngine.WaitForSeconds(0.2F);
        else
            yield return new UnityEngine.WaitForSeconds(0.5F);

        CloseSelf();
    }

    IEnumerator UpdateLabelCo()
    {
        // Rebuilds ".loading."-style text every 0.8 seconds in an endless loop that stops only
        // when Unity stops the coroutine.
        int count = 1;
        string msg;

        while (true)
        {
            msg = string.Empty;

            for (int i = 0; i < count; i++)
            {
                msg += ".";
            }

            msg += "loading";

            for (int i = 0; i < count; i++)
            {
                msg += ".";
            }

            count++;

            if (count < 3)
                count = 1;

            yield return new UnityEngine.WaitForSeconds(0.8F);
        }
    }
}
