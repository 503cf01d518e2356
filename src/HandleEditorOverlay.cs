using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HandleEditorOverlay : ScenarioCreatorWindow {

	/// Ui elements
	[Header ("Handle Editor Exit Buttons")]
	[SerializeField] protected Button okButton;
	[SerializeField] protected Button cancelButton;
	[SerializeField] protected Button exitButton;
	[Header ("Handle Editor Title")]
	[SerializeField] protected TextMeshProUGUI title;

	/// Tags added as suffices to configure localisation
	[SerializeField] protected string titleTypeTag = string.Empty;
	[SerializeField] protected string titleActionTag = string.Empty;

	/// Handle that opened this editor
	private SyntaxHandle _handle;
	/// <summary>
	/// Setting the handle also loads its tree into this editor, so subclasses must be ready to
	/// accept SyntaxTree before a handle is assigned.
	/// </summary>
	public SyntaxHandle Handle {
		get { return _handle; }
		set {
			_handle = value;
			SyntaxTree = value.SyntaxTree;

			// Update title text and label associated with the handle
			if (titleActionTag == string.Empty || value.Label == string.Empty) {
				title.text = CLocalisationManager.GetText (titleTypeTag);
			} else title.text = string.Format (
				"{0} {1} - {2}",
				CLocalisationManager.GetText (titleTypeTag),
				value.Label,
				CLocalisationManager.GetText (titleActionTag)
			);
		}
	}

	/// <summary>
	/// Subclasses must override this; the base version only logs an error and hands back a
	/// null-typed node.
	/// </summary>
	public virtual EventNode SyntaxTree {
		get { Debug.LogError ("HandleEditorOverlay.SyntaxTree can't be get."); return new EventNode ("null"); }
		set { Debug.LogError ("HandleEditorOverlay.SyntaxTree can't be set."); }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public virtual void Initialise () {}

	/// Disables the Ok button if the expression isn't valid.
	public void Update () {
		// Refresh the state of the exit buttons
		Refresh ();
	}

	/// <summary>
	/// Runs every frame from Update, so SyntaxTree is rebuilt and validated once per frame.
	/// </summary>
	public virtual void Refresh() {
		// Valid if expression is valid
		okButton.interactable = SyntaxTree.Valid;
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Transaction and event tidy up
	//
	//-----------------------------------------------------------------------------------------

	public virtual void ClickedClose () {
		CloseSelf();
	}

	//Ok was clicked - write handle back to the source
	public virtual void ClickedApply () {
		// The edited tree is written back only on Ok; closing by other routes leaves the handle's
		// tree as it was.
		Handle.SyntaxTree = SyntaxTree;
		ScenarioCreator.instance.currentScenario.SetDirty ();
		CloseSelf ();
	}
		
	/// Set the variable preset to be a nonnumeric variable
	public virtual void SetNonNumericMode (EventVariable var=null) {}
	/// Sets the editor to be an expression editor
	public virtual void SetExpressionMode () {}
	public virtual void SetExpressionMode (EventNode syntaxTree) {}
}
