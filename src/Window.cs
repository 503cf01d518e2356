/*
 * Base class for UI windows driven by WindowManager. In Awake a window registers itself with the
 * static current manager, which is how the manager finds the object it just instantiated. Start
 * sets hasStarted so the manager can wait before opening it. Opening runs Show and then
 * OnOpenComplete, which calls Enable; closing calls Disable and then ProcessClose. After that the
 * manager calls PreFinaliseDestroy and FinaliseDestroy. Subclasses override the virtual hooks to
 * animate and to react to focus changes.
 */
using UnityEngine;
using System.Collections;

public class Window : MonoBehaviour
{

	protected WindowManager parentManager;
	/// <summary>
	/// Set only in Start; WindowManager.LoadWindow polls it before calling Open.
	/// </summary>
	internal bool hasStarted = false;
	private WindowParams param;

	// Use this for initialization
	protected virtual void Awake()
	{
		if(WindowManager.currentManager != null)
		{
			parentManager = WindowManager.currentManager;
			parentManager.SetWindow(this);
		}
	}

	protected virtual void Start() {
		hasStarted = true;
	}

	protected virtual void Enable() {}
	protected virtual void Disable() {}

	public virtual void Refresh() {}

	private void OnDestroy()
	{
	}

	public virtual void LoseFocus1() {}
	public virtual void GainFocus() {}

	//OPENING: Called one others. Manager handles the loading of the window and animating on
	public IEnumerator Open(WindowParams parameters, int dir)
	{
		// Open replaces any earlier params, so a close callback set by SetCloseFunc before opening
		// is dropped; call SetCloseFunc after Open.
		param = parameters;
		yield return StartCoroutine(ProcessOpen(parameters, dir));
	}

	protected virtual IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		yield return StartCoroutine(Show(dir));
		OnOpenComplete();
	}

	protected virtual IEnumerator Show(int dir) {
		yield break;
	}

	protected virtual void OnOpenComplete()
	{
		Enable();
	}

	public void SetCloseFunc(System.Action closeFunc)
	{
		if(param == null)
		{
			param = new WindowParams();
		}
		param.closeFunc = closeFunc;
	}

	//Methods
	protected void CloseSelf()
	{
		parentManager.CloseWindow(this);
	}

	public IEnumerator Close(int dir = 0)
	{
		Disable();
		yield return StartCoroutine(ProcessClose(dir));
	}

	protected virtual IEnumerator ProcessClose(int dir = 0)
	{
		yield break;
	}

	internal virtual void PreFinaliseDestroy() {}

	internal virtual void FinaliseDestroy()
	{
		// The close callback runs before the GameObject is deactivated and destroyed.
		if(param != null && param.closeFunc != null)
		{
			param.closeFunc();
		}
		if(gameObject != null)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}

public class WindowParams
{
	public System.Action closeFunc;
}
