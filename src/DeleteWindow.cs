/*
 * Handles deletion of a custom scenario once the window's open animation ends. If online deletion
 * was requested, it removes the scenario from the server and then closes; otherwise it closes at
 * once. ProcessOpen stores the typed parameters that OnAnimateInComplete reads later, so opening
 * must happen first.
 */
using System.Collections;
using UnityEngine;

public class DeleteWindowParams : WindowParams
{
    public CustomScenario scenario;
    public bool deleteOnline;
}

public class DeleteWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The as cast yields null for any other WindowParams type, so callers must pass
        // DeleteWindowParams.
        param = (parameters as DeleteWindowParams);
        return base.ProcessOpen(parameters, dir);
    }
    protected override void OnAnimateInComplete()
    {
        base.OnAnimateInComplete();
        if (param.deleteOnline)
        {
            StartCoroutine(DoUnpublishProcessCo());
            StartCoroutine(UpdateLabelCo());
        }
        else
        {
            CloseSelf();
        }
    }
    private IEnumerator DoUnpublishProcessCo()
    {
        // The window stays open until the server removal coroutine has finished.
        yield return StartCoroutine(User.me.RemoveScenarioFromServerCo(param.scenario, false));
        CloseSelf();
    }
    private IEnumerator UpdateLabelCo()
    {
        int phase = 1;
        // This loop has no exit; it rebuilds the string every 0.8 seconds until Unity stops the
        // coroutine.
        for (; ; )
        {
            string msg = string.Empty;
            for (int i = 0; i < phase; i++)
            {
                msg += ".";
            }
            msg += "deleting";
            for (int j = 0; j < phase; j++)
            {
                msg += ".";
            }
            phase++;
            if (phase < 3)
            {
                phase = 1;
            }
            yield return new WaitForSeconds(0.8f);
        }
    }
    protected DeleteWindowParams param;
}
