/*
 * A loading window that, once its open animation ends, calls the supplied onProcessFunc
 * synchronously and then closes itself. With no callback it just closes.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

public class UploadImageLoadingWindowParams : WindowParams
{
	/// <summary>
	/// Optional work to run once the window is shown.
	/// </summary>
	public Action onProcessFunc;
}

public class UploadImageLoadingWindow : ScenarioCreatorWindow
{
	private UploadImageLoadingWindowParams param;

	//---------------------------------------------------------------------------------------//
	protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = parameters as UploadImageLoadingWindowParams;

		return base.ProcessOpen(parameters, dir);
	}

	protected override void OnAnimateInComplete()
	{
		base.OnAnimateInComplete();

		StartCoroutine(DoLoadProcessCo());
		StartCoroutine(UpdateLabelCo());
	}

	private System.Collections.IEnumerator DoLoadProcessCo()
	{
		// CloseSelf is called as soon as the callback returns, so any work that must finish first
		// has to complete inside the callback.
		if (param.onProcessFunc != null)
		{
			param.onProcessFunc();
		}
		CloseSelf();

		yield break;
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
			msg += "loading";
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
