/*
 * A blocking window that removes a scenario from the server. Once its open animation ends, it
 * starts User.me's removal coroutine, waits for it to finish, then closes itself.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class UnpublishingWindowParams : WindowParams
{
	public CustomScenario scenario;
	/// <summary>
	/// Defaults to empty rather than null.
	/// </summary>
	public string CustomMessage = string.Empty;
}

public class UnpublishingWindow : ScenarioCreatorWindow
{
	private UnpublishingWindowParams param;

	//---------------------------------------------------------------------------------------//
	protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		// Expects UnpublishingWindowParams; the scenario it carries is used only after the
		// animation ends.
		param = parameters as UnpublishingWindowParams;

		return base.ProcessOpen(parameters, dir);
	}

	protected override void OnAnimateInComplete()
	{
		base.OnAnimateInComplete();

		StartCoroutine(DoUnpublishProcessCo());
		StartCoroutine(UpdateLabelCo());
	}

	private System.Collections.IEnumerator DoUnpublishProcessCo()
	{
		// The window stays open until the removal coroutine has finished.
		yield return StartCoroutine(User.me.RemoveScenarioFromServerCo(param.scenario, false));

		CloseSelf();
	}
	
	private System.Collections.IEnumerator UpdateLabelCo()
	{
		int count = 1;
		while (true)
		{
			string msg = string.Empty;
			for (int a = 0; a < count; a++)
			{
				msg += ".";
			}
			msg += param.CustomMessage;
			for (int a = 0; a < count; a++)
			{
				msg += ".";
			}
			count++;
			if (count < 3)
			{
				count = 1;
			}
			yield return new WaitForSeconds(0.8f);
		}
	}
}
