/*
 * Startup window that builds caches, loads the master data in sequence, initialises the user and
 * then closes itself. Loading starts only after the opening animation completes, alongside an
 * animated label coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialLoadingWindowParams : WindowParams
{}

public class InitialLoadingWindow : ScenarioCreatorWindow
{
    InitialLoadingWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as InitialLoadingWindowParams;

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
        // Each yield return StartCoroutine in this method waits for that load to finish, so the
        // steps below run strictly in order.
        AssetPoolManager.instance.CreateCache();

        UIScenarioEditor_CacheManager.instance.Create();
        UIScenarioEditor_CacheManager.instance.CreateUI();

        // Load master technologies...
        yield return StartCoroutine(CustomScenario.LoadMasterTechCo());

        // Load master world data...
        yield return StartCoroutine(CustomScenario.LoadMasterWorldCo());

        // Load master government actions...
        yield return StartCoroutine(CustomScenario.LoadMasterGovActionsCo());

        // Load master active abilities...
        yield return StartCoroutine(CustomScenario.LoadMasterActiveAbilitiesCo());

        // Load all catagories objects
        CustomScenario.LoadCatagories();

        // Load default data...
        yield return StartCoroutine(CustomScenario.LoadDefaultDataCo(false));

        // User.Init runs only after all master, category and default data have loaded.
        User.Init();

        CloseSelf();
    }

    IEnumerator UpdateLabelCo()
    {
        // Same dotted-label loop as the other loading windows, giving ".loading." for count 1. It
        // rebuilds every 0.8 seconds and has no exit.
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

            yield return new WaitForSeconds(0.8F);
        }
    }
}
