/*
 * Edits the tech conditions of an event: which techs must be triggered and which must not. The
 * state lives in paramRoot, a ParameterCondition whose children each hold one TechVal. SyntaxTree
 * converts between it and a tree with a triggered branch and an untriggered branch. OpenList
 * copies one group's ids into a list and opens the tech selection window on it. On close,
 * SetTriggers replaces that group and marks the window dirty, and Refresh rebuilds the two label
 * texts only while dirty.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Condition_TechTriggers_WindowParams : WindowParams
{
    public SyntaxHandle handle;
}

public class UIScenarioEditor_Event_Condition_TechTriggers_Window : HandleEditorOverlay
{
    public TextMeshProUGUI triggeredLbl;
    public TextMeshProUGUI untriggeredLbl;


    private UIScenarioEditor_Event_Condition_TechTriggers_WindowParams param;
    protected ParameterCondition paramRoot;
    /// <summary>
    /// Shared with the selection window, which edits it in place before the close callback reads
    /// it.
    /// </summary>
    private List<string> modTechIdList;

    /// <summary>
    /// Set on open and after SetTriggers; Refresh clears it once the labels are rebuilt.
    /// </summary>
    private bool isDirty = false;

    /// <summary>
    /// Expects the first child of the tree to hold triggered techs and the second the untriggered
    /// ones. Each child node's data becomes a tech id, and all the resulting conditions are
    /// combined with AND, triggered ones first.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree)
    {

        ParameterCondition paramCondition = new ParameterCondition();
        paramCondition.combinationOperation = ParameterCondition.ECombinationOp.AND;

        List<ParameterCondition> children = new List<ParameterCondition>();

        EventNode trigBranch = tree.Children[0];
        EventNode untrigBranch = tree.Children[1];

        foreach (EventNode trig in trigBranch.Children)
        {
            ParameterCondition condition = new ParameterCondition();
            condition.techTrigger = new TechVal();
            condition.techTrigger.triggered = true;
            condition.techTrigger.techID = trig.Data;
            children.Add(condition);
        }

        foreach (EventNode untrig in untrigBranch.Children)
        {
            ParameterCondition condition = new ParameterCondition();
            condition.techTrigger = new TechVal();
            condition.techTrigger.triggered = false;
            condition.techTrigger.techID = untrig.Data;
            children.Add(condition);
        }

        paramCondition.parameterConditions = children.ToArray();

        return paramCondition;
    }

    /// <summary>
    /// Starts from BlankTree and sorts each condition holding a TechVal into the triggered or
    /// untriggered branch, skipping any condition without one. For example, conditions A
    /// (triggered) and B (untriggered) give triggered: [A] and untriggered: [B].
    /// </summary>
    public static EventNode TreeFromXML(ParameterCondition cond)
    {

        EventNode root = BlankTree;
        EventNode trigBranch = root.Children[0];
        EventNode untrigBranch = root.Children[1];

        foreach (ParameterCondition child in cond.parameterConditions)
        {
            TechVal tech = child.techTrigger;


            if (tech != null)
            {
                EventNode node = new EventNode("tech", tech.techID);
                if (tech.triggered)
                {
                    trigBranch.Children.Add(node);
                }
                else
                {
                    untrigBranch.Children.Add(node);
                }
            }
        }

        return root;
    }

    /// <summary>
    /// Builds a new tree on each read, so the branches that TreeFromXML fills are never shared
    /// between calls.
    /// </summary>
    public static EventNode BlankTree
    {
        get
        {
            EventNode trigTree = new EventNode("function", "triggered",
                null,
                "triggered");

            EventNode untrigTree = new EventNode("function", "untriggered",
                null,
                "untriggered");

            return new EventNode("function", "triggers.tech",
                new List<EventNode> {
                    trigTree,
                    untrigTree
                });
        }
    }

    /// <summary>
    /// The getter builds a fresh tree from paramRoot each time; the setter replaces paramRoot with
    /// a new condition converted from the tree.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            return TreeFromXML(paramRoot);
        }
        set
        {
            SetData(XMLFromTree(value));
        }
    }

    /// <summary>
    /// Keeps the conditions of the other group and replaces this group with new conditions for the
    /// given ids, placing the new ones first. For example, with [A triggered, B untriggered],
    /// SetTriggers(true, [C, D]) gives [C, D, B].
    /// </summary>
    public void SetTriggers(bool isTriggered, List<string> newTechs)
    {
        List<ParameterCondition> keptConditions = new List<ParameterCondition>();
        for (int i = 0, l = paramRoot.parameterConditions.Length; i < l; i++)
        {
            ParameterCondition condition = paramRoot.parameterConditions[i];
            if(condition.techTrigger.triggered != isTriggered)
            {
                keptConditions.Add(condition);
            }
        }
        List<ParameterCondition> modConditions = new List<ParameterCondition>();

        for(int i = 0; i < newTechs.Count; i++)
        {
            ParameterCondition condition = new ParameterCondition();
            TechVal tech = new TechVal();
            tech.techID = newTechs[i];
            tech.triggered = isTriggered;
            condition.techTrigger = tech;
            modConditions.Add(condition);
        }
        modConditions.AddRange(keptConditions);
        paramRoot.parameterConditions = modConditions.ToArray();
        isDirty = true;
    }

    protected void NewTrigger(bool isTriggered)
    {

    }

    public void SetData(ParameterCondition param)
    {
        paramRoot = param;
    }

    /// <summary>
    /// Collects the ids of the requested group, in stored order, into a fresh list and hands that
    /// list to the selection window. The close callback then applies whatever the window left in
    /// it.
    /// </summary>
    public void OpenList(bool isTriggered)
    {
        modTechIdList = new List<string>();

        for(int i = 0; i < paramRoot.parameterConditions.Length; i++)
        {
            if(paramRoot.parameterConditions[i].techTrigger.triggered == isTriggered)
            {
                modTechIdList.Add(paramRoot.parameterConditions[i].techTrigger.techID);
            }
        }

        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Condition_SelectTechTriggers_Window>(
new UIScenarioEditor_Event_Condition_SelectTechTriggers_WindowParams()
{
    isTriggered = isTriggered,
    techIdList = modTechIdList,
    closeFunc = () =>
    {
        SetTriggers(isTriggered, modTechIdList);
        }
});
    }

    /// <summary>
    /// Does nothing until data has been set. Each id is looked up in the scenario's disease lab and
    /// its localised title appended with ', ' between titles, so two triggered techs give 'Title1,
    /// Title2'.
    /// </summary>
    public override void Refresh()
    {
        if (paramRoot == null)
            return;

        base.Refresh();
        if (isDirty)
        {
            isDirty = false;
            string triggeredTechs = string.Empty;
            string notTriggeredTechs = string.Empty;

            for(int i = 0; i < paramRoot.parameterConditions.Length; i++)
            {
                if(paramRoot.parameterConditions[i].techTrigger.triggered)
                {
                    if(triggeredTechs.Length > 0)
                    {
                        triggeredTechs += ", ";
                    }
                    triggeredTechs += CLocalisationManager.GetText(DiseaseLab.GetTechById(ScenarioCreator.instance.currentScenario.diseaseLab, paramRoot.parameterConditions[i].techTrigger.techID).title.value);
                }
                else
                {
                    if (notTriggeredTechs.Length > 0)
                    {
                        notTriggeredTechs += ", ";
                    }
                    notTriggeredTechs += CLocalisationManager.GetText(DiseaseLab.GetTechById(ScenarioCreator.instance.currentScenario.diseaseLab, paramRoot.parameterConditions[i].techTrigger.techID).title.value);
                }
            }

            triggeredLbl.text = triggeredTechs;
            untriggeredLbl.text = notTriggeredTechs;
        }
    }

    // WindowManager Overrides
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_Event_Condition_TechTriggers_WindowParams)parameters;

        // Marked dirty so that the first Refresh fills both labels.
        isDirty = true;
        Initialise();
        Handle = param.handle;

        return base.ProcessOpen(parameters, dir);
    }

    // UI Callbacks

    public void ClickApply()
    {
        ClickedApply();
    }

    public void ClickCancel()
    {
        ClickedClose();
    }

    public void ClickClose()
    {
        CloseSelf();
    }

    public void ClickOpenTriggeredList()
    {
        OpenList(true);
    }

    public void ClickOpenUntriggeredList()
    {
        OpenList(false);
    }
}
