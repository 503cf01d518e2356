using System;
using UnityEngine;
using UnityEngine.UI;

public class EffectHandle : BlockHandle
{
    private HandleEditorOverlay assignmentOverlay;
    private HandleEditorOverlay newsOverlay;

    private bool _singleton;
    private bool _last;

    // If this block is not singleton, there'll be some options
    // about duplication and moving the block that we can hide.
    public bool Singleton
    {
        get
        {
            return _singleton;
        }
        set
        {
            _singleton = value;
            Refresh();
        }
    }

    // If this block is last in the container, then there's no need
    // to have the option to go down. This indicates whether the block is last.
    public bool Last
    {
        get
        {
            return _last;
        }
        set
        {
            _last = value;
            Refresh();
        }
    }

    // Are there any other News effects in this effect tree?
    // If there are, we must remove the News block if this isn't of type news.
    private bool NewsValid
    {
        get
        {
            // News is allowed if the container has none yet, or if this handle already is the news
            // effect.
            return (block.Container as EffectBlockContainer).NewsValid || (SyntaxTree.Type == "function" && SyntaxTree.Data == "news");
        }
    }
    public static ParameterEffect XMLFromTree(EventNode tree)
    {

        // A null tree writes out an empty effect.
        if (tree.IsNull)
        {
            return new ParameterEffect();
        }
        return UIScenarioEditor_Event_Outcome_Expression_Window.XMLFromTree(tree);
    }

    public static EventNode TreeFromXML(ParameterEffect effect)
    {
        return UIScenarioEditor_Event_Outcome_Expression_Window.TreeFromXML(effect);
    }

    public override void Initialise()
    {
        base.Initialise();
        SyntaxTree = EventNode.Null;
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    private void ClickedDropdown()
    {

    }

    public void ClickedEditCurrent()
    {
        // Saves before looking at SyntaxTree, so the current edits decide which editor opens.
        Save();
        if (!HasCurrent)
        {
            return;
        }
        else if (SyntaxTree.Type == "operator")
        {
            OpenEditor(EditorOverlayType.Assignment, UIScenarioEditor_EventCore_Window.instance.Scope);
        } else if (SyntaxTree.Data == "news")
        {
            OpenEditor(EditorOverlayType.News, UIScenarioEditor_EventCore_Window.instance.Scope);
        }
    }

    public void ClickedAssignment()
    {
        Save();
        // Clears the tree before the editor opens, so it starts blank.
        SyntaxTree = EventNode.Null;
        OpenEditor(EditorOverlayType.Assignment, UIScenarioEditor_EventCore_Window.instance.Scope);
    }

    public void ClickedSetNews()
    {
        if (NewsValid)
        {
            Save();
            SyntaxTree = EventNode.Null;
            OpenEditor(EditorOverlayType.News, UIScenarioEditor_EventCore_Window.instance.Scope);
        }
    }
    public void ClickedAddEffect()
    {
        block.Container.InstantiateBlock<EffectBlock>(false);
    }
}
