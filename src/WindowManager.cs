/*
 * Keeps a stack of UI windows and runs every open and close through a queue of WindowAction items,
 * drained by one coroutine. Public calls enqueue actions and start ProcessActions unless it is
 * already running. OPEN loads a prefab named after the window type, waits for the new Window to
 * register through currentManager and run Start, then opens it. CLOSE removes the window from
 * currentWindows, runs its close coroutine, refocuses the topmost remaining window and destroys
 * the closed one. OpenWindow also records its actions in a history stack, which OpenPreviousWindow
 * walks back through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WindowManager : MonoBehaviour
{

	//Variables
	public Canvas canvas;
	public Transform windowHolder;
	public RectTransform windowHolderRT;
    public UnityEngine.UI.CanvasScaler masterCanvas;
	/// <summary>
	/// Actions waiting here move into actionQueue at most one per completed close.
	/// </summary>
	Queue<WindowAction> onEmptyQueue = new Queue<WindowAction>();
	
	/// <summary>
	/// Static so Window.Awake can find the manager; it is set in Awake and set again before each
	/// prefab is instantiated.
	/// </summary>
	internal static WindowManager currentManager;
	/// <summary>
	/// Open windows in opening order; the last entry is the topmost, which GetCurrentWindow
	/// returns.
	/// </summary>
	List<Window> currentWindows = new List<Window>();
	Queue<WindowAction> actionQueue = new Queue<WindowAction>();
	Window currentWindow = null;
	Window previousWindow = null;
	/// <summary>
	/// True while ProcessActions is draining the queue, so a second drain coroutine cannot start.
	/// </summary>
	bool isRunning = false;

	Stack<WindowAction> historyStack = new Stack<WindowAction>();

    public event System.Action<Window> OnWindowOpen;
    public event System.Action OnAllWindowsClosed;

    enum State
    {
        IDLE,
        LOADING,
        CLOSING,
        OPENING,
        EMPTY,
        PREPPING,
    }
    /// <summary>
    /// Starts at IDLE, the first enum value; OpenWindow acts only in IDLE or EMPTY and ignores
    /// requests made in any other state.
    /// </summary>
    State state;

	Rect lastSafeArea = new Rect(0f, 0f, 0f, 0f);

	public static WindowManager instance 
	{
		get 
		{
			// Creates a manager on a new GameObject when none exists yet.
			if(currentManager == null) 
			{
				GameObject go = new GameObject("WindowManager");
				currentManager = go.AddComponent<WindowManager>();
			}
			return currentManager;
		}
	}

	void Awake()
	{
		currentManager = this;
	}

	void ApplySafeArea(Rect area)
	{
		// Converts a pixel rectangle into normalised anchors, e.g. area (0, 100, 1080, 1720) on a
		// 1080x1920 screen gives anchorMin (0, 0.052) and anchorMax (1, 0.948).
		var anchorMin = area.position;
		var anchorMax = area.position + area.size;
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;
		windowHolderRT.anchorMin = anchorMin;
		windowHolderRT.anchorMax = anchorMax;

		lastSafeArea = area;
	}

	Rect GetSafeArea()
	{
        // Returns the full screen in pixels, which maps to anchors (0,0) to (1,1).
        float x = 0f;
        float y = 0f;
        float w = Screen.width;
        float h = Screen.height;

		return new Rect(x, y, w, h);
	}

	public void SetWindow(Window window)
	{
		// Called from Window.Awake; LoadWindow waits for this to fill currentWindow after
		// instantiating a prefab.
		currentWindow = window;
	}

	//Opening a new Window
	public void OpenWindow<T>(int dir = 0)
	{
		this.OpenWindow<T>(null, dir);
	}
	public void OpenWindow<T>(WindowParams parameters, int dir = 0)
	{
		//Convert type to string
		string prefabName = typeof(T).Name;

		//we start the closing process here
		if(state == State.EMPTY || state == State.IDLE)
		{ 
			// No action when the current window's GameObject name equals the requested type name.
			if(currentWindow != null && currentWindow.name == prefabName)
			{
				return;
			}
			if(currentWindow != null)
			{
				//we are already in a window so we close it first by queuing a window close action
				WindowAction wa = new WindowAction{
				            		type = WindowAction.Type.CLOSE,
									window = currentWindow,
				            		direction = dir == 1 ? -1 : dir == -1 ? 1 : 0
				            	};
				// The close plays opposite to the open: dir 1 gives -1, dir -1 gives 1, and any
				// other value gives 0.
				actionQueue.Enqueue(wa);
			}

			//queue the window loading action
			WindowAction action = new WindowAction{
        		type = WindowAction.Type.OPEN,
				prefab = prefabName,
				parameters = parameters,
				direction = dir
			};
			actionQueue.Enqueue(action);
			// Only OpenWindow records history, so OpenPreviousWindow steps back through OpenWindow
			// calls alone.
			historyStack.Push(action);

			StartProcessActions();
		}
	}

	//Opening a new Window and Keeping previous window open
	public void OpenWindowOverlay<T>()
	{
		this.OpenWindowOverlay<T>(null);
	}
	public void OpenWindowOverlay<T>(WindowParams parameters)
	{
		//Convert type to string
		string prefabName = typeof(T).Name;

		//queue the window loading action
		WindowAction action = new WindowAction{
			type = WindowAction.Type.OPEN,
			prefab = prefabName,
			parameters = parameters
		};
		// Unlike OpenWindow, this queues in any state and just waits if a drain is under way; it
		// records no history and its direction stays 0.
		actionQueue.Enqueue(action);
		
		if(state == State.EMPTY || state == State.IDLE)
			StartProcessActions();
	}

	public void OpenPreviousWindow(int dir = 0)
	{
		//pop off the current window
		if(historyStack.Count > 0)
			historyStack.Pop();
		//get the previous window
		WindowAction prev = historyStack.Count > 0 ? historyStack.Peek() : null;
		// The top of history is the current window and was popped above; with one or no entries
		// prev is null and nothing happens.
		if(prev != null)
		{
			if(currentWindow != null)
			{
				//Close this window first
				WindowAction wa = new WindowAction{
			            		type = WindowAction.Type.CLOSE,
								window = currentWindow,
			            		direction = dir == 1 ? -1 : dir == -1 ? 1 : 0
			            	};
				actionQueue.Enqueue(wa);
			}
			//Then load the old one
			prev.direction = dir == 1 ? -1 : dir == -1 ? 1 : 0;	//Reverse the direction, since we're going backwards
			actionQueue.Enqueue(prev);
			
			StartProcessActions();
		}
	}

	public Window GetCurrentWindow()
	{
		return currentWindows.Count > 0 ? currentWindows[currentWindows.Count - 1] : null;
	}

	public List<Window> GetCurrentWindows()
	{
		return currentWindows;
	}

	public T FindWindow<T>() where T : Window
	{
		foreach (Window item in currentWindows)
		{
			// Exact type match only: a window whose type is a subclass of T is not returned.
			if(item.GetType() == typeof(T))
				return item as T;
		}
		return null;
	}

	void StartProcessActions()
	{
		// PREPPING is set only when a new drain actually starts.
		if (isRunning) return;
		SetState(State.PREPPING);
		StartCoroutine(ProcessActions());
	}

	IEnumerator ProcessActions()
	{
		isRunning = true;
        
		while (actionQueue.Count > 0)
		{
			WindowAction currentAction = actionQueue.Dequeue();
			switch (currentAction.type)
			{
                case WindowAction.Type.CLOSE:
                    // Removed before the close animation, so GetCurrentWindow and FindWindow
                    // already skip a closing window.
                    currentWindows.Remove(currentAction.window);

                    SetState(State.CLOSING);
                    // The loop waits for the window's Close coroutine before taking the next
                    // action, so queued actions never overlap.
                    yield return StartCoroutine(currentAction.window.Close(currentAction.direction));

                    //Close Old Window
                    previousWindow = currentAction.window;
                    currentWindow = null;

                    if (onEmptyQueue.Count > 0) {
                        actionQueue.Enqueue(onEmptyQueue.Dequeue());
                    }
                    if (currentWindows.Count > 0) {
                        currentWindow = currentWindows[currentWindows.Count - 1];
                        currentWindow.GainFocus();
                        SetState(State.IDLE);
                    } else {
                        SetState(State.EMPTY);
                    }

                    // Errors from the teardown hooks are logged with both window names and
                    // swallowed, so the rest of the queue still drains.
                    try {
                        previousWindow.PreFinaliseDestroy();
                        previousWindow.FinaliseDestroy();
                    } catch (System.Exception e) {
                        string previousWindowName = "undefined", currentWindowName = "undefined";
                        if (previousWindow != null) {
                            previousWindowName = previousWindow.name;
                        }
                        if (currentWindow != null) {
                            currentWindowName = currentWindow.name;
                        }
                        Debug.LogException(
                            new System.Exception(string.Format(
                                "{0}\nEncountered issue calling PreFinaliseDestroy()/FinaliseDestroy() when attempting to close window {1} from window {2}", e.Message, previousWindowName, currentWindowName)));
                    }
                    // Raised only after the last window closes with no action left in the queue.
                    if (actionQueue.Count == 0 && currentWindows.Count == 0) {
                        if (OnAllWindowsClosed != null) {
                            OnAllWindowsClosed();
                        }
                    }
                    break;

                case WindowAction.Type.OPEN:
					//load in new one
					LoseFocus();
					// All open windows have lost focus; LoadWindow leaves the new window in
					// currentWindow, which is then appended as topmost.
					yield return StartCoroutine(LoadWindow(currentAction));

					//Events
					currentWindows.Add(currentWindow);
					if (OnWindowOpen != null) {
						OnWindowOpen(currentWindow);
					}
					break;
            }
		}

		isRunning = false;
    }

    public void LoseFocus() {
        currentWindows.ForEach(win => win.LoseFocus1());
    }

    public void GainFocus() {
        if (currentWindow != null)
            currentWindow.GainFocus();
    }

	IEnumerator LoadWindow(WindowAction action)
	{
		SetState(State.LOADING);
		
		// Must be set before Instantiate, because the new Window's Awake registers with
		// currentManager and the loop below waits for that.
		currentManager = this;
 		currentWindow = null;
		
		// The path is UI/Windows/ plus the type name taken in OpenWindow, e.g. a type named
		// MainMenu loads UI/Windows/MainMenu.
		var targetGO = Resources.Load("UI/Windows/" + action.prefab);
		GameObject windowGO = GameObject.Instantiate(targetGO) as GameObject;
		windowGO.SetActive(true);

		//This will set ourselves as currentWindow
		while(currentWindow == null)
		{
			yield return null;
		}

		SetState(State.OPENING);

		//Move to correct layer
		currentWindow.transform.SetParent(windowHolder);

		//Make Size = 0
		currentWindow.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		//Make Scale = 1
		currentWindow.GetComponent<RectTransform>().localScale = Vector3.one;

        Vector3 pos = Vector3.zero;
        // The new window is not yet in currentWindows, so with 0 open windows z is 1, with 1 it is
        // -1 and with 2 it is -3, each window 2 units nearer than the one below.
        pos.z = -1 - (currentWindows.Count - 1) * 2;
        currentWindow.transform.localPosition = pos;

        // Start runs after Awake, so Open waits until the window's own Start has set hasStarted.
        while (!currentWindow.hasStarted)
		{
			yield return null;
		}

		//Open Window Here
		yield return StartCoroutine(currentWindow.Open(action.parameters, action.direction));

		SetState(State.IDLE);
	}

	public void CloseWindow()
	{
		if(currentWindow != null)
		{
			CloseWindow(currentWindow);
		}
	}
	public void CloseWindow(Window window)
	{
        CloseWindow(window, true);
	}

	void CloseWindow(Window window, bool isAutoStart)
	{
		//queue the window destroy action
		WindowAction action = new WindowAction{
    		type = WindowAction.Type.CLOSE,
    		window = window
    	};
		actionQueue.Enqueue(action);

        if (isAutoStart)
		    StartProcessActions();
	}

	public void CloseAllWindows()
	{
		// Goes from the topmost window down, so closes are queued top first; only the first call
		// may start processing.
		for (int i = currentWindows.Count - 1; i >= 0; i--) {
            CloseWindow(currentWindows[i], (i == currentWindows.Count - 1));
        }
	}

	/// <summary>
	/// The state is only recorded here; in the manager it is read only by OpenWindow and
	/// OpenWindowOverlay.
	/// </summary>
	void SetState(State state)
	{
		this.state = state;
	}
}


/// <summary>
/// One queued step: OPEN uses prefab, parameters and direction, and CLOSE uses window and
/// direction.
/// </summary>
public class WindowAction {
	public Type type;
	public string prefab;
	public Window window;
	public WindowParams parameters;
	public int direction;

	public enum Type {
		OPEN,
		CLOSE,
	}
}
