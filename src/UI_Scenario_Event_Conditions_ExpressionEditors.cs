/*
 * Edits an event-trigger condition: a ParameterCondition whose entries each name one event id and
 * whether it must have triggered. XMLFromTree and TreeFromXML convert between that and an
 * EventNode with a "triggered" and an "untriggered" child, each holding event nodes. OpenList
 * gathers one side's ids and opens a selection overlay on that list. When the overlay closes,
 * SetTriggers replaces that side and sets isDirty, so the next Refresh rebuilds both labels from
 * localised event titles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Condition_EventTriggers_WindowParams : WindowParams
{
	public SyntaxHandle handle;
}

public class UIScenarioEditor_Event_Condition_EventTriggers_Window : HandleEditorOverlay
{
    public TextMeshProUGUI triggeredLbl;
    public TextMeshProUGUI untriggeredLbl;

	UIScenarioEditor_Event_Condition_EventTriggers_WindowParams param;
	/// <summary>
	/// Replaced through SetData when SyntaxTree is assigned. Refresh does nothing while it is null.
	/// </summary>
	protected ParameterCondition paramRoot;

	/// <summary>
	/// The overlay's close callback passes this same list object to SetTriggers.
	/// </summary>
	List<string> modEventIdList;
	/// <summary>
	/// The labels are rebuilt only when this is set, then it is cleared.
	/// </summary>
	bool isDirty;


	/// <summary>
	/// Expects Children[0] to be the triggered side and Children[1] the untriggered side, each
	/// child's Data being an event id. Triggered {A} and untriggered {B, C} give three AND-combined
	/// entries: A true, B false, C false.
	/// </summary>
	public static ParameterCondition XMLFromTree(EventNode tree)
    {
        ParameterCondition p = new ParameterCondition();

        p.combinationOperation = ParameterCondition.ECombinationOp.AND;

        List<ParameterCondition> pses = new List<ParameterCondition>();

        EventNode left = tree.Children[0];
        EventNode right = tree.Children[1];

        foreach (EventNode one in left.Children)
        {
            ParameterCondition ps = new ParameterCondition();
            EventVal my = new EventVal();
            my.triggered = true;
            my.eventID = one.Data;

            ps.eventTrigger = my;
            pses.Add(ps);
        }

        foreach (EventNode three in right.Children)
        {
            ParameterCondition ps = new ParameterCondition();
            EventVal my = new EventVal();
            my.triggered = false;
            my.eventID = three.Data;

            ps.eventTrigger = my;
            pses.Add(ps);
        }

        p.parameterConditions = pses.ToArray();
        return p;
    }

    /// <summary>
    /// Starts from BlankTree and sorts each entry by its triggered flag, keeping order within each
    /// side. Entries without an eventTrigger are skipped.
    /// </summary>
    public static EventNode TreeFromXML(ParameterCondition cond)
	{
		EventNode node = BlankTree;
		EventNode lNode = node.Children[0];
		EventNode rNode = node.Children[1];

		foreach (ParameterCondition p in cond.parameterConditions)
		{
            EventVal my = p.eventTrigger;
            if (my != null) // safety
            {
                EventNode eNode = new EventNode("event", my.eventID);
                if (my.triggered == true)
                {
                    lNode.Children.Add(eNode);
                }
                else
                {
                    rNode.Children.Add(eNode);
                }
            }
		}
		return node;

	}


	/// <summary>
	/// Builds new nodes on every access, so adding children to one result never changes a later
	/// one.
	/// </summary>
	public static EventNode BlankTree
	{
		get
		{
			EventNode left = new EventNode("function", "triggered", null, "triggered");
			EventNode right = new EventNode("function", "untriggered", null, "untriggered");

			return new EventNode("function", "triggers.event", new List<EventNode>{left, right});
		}
	}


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
    /// Keeps the other side's entries, replaces this side with newEvents, and puts the new ones
    /// first. Existing [A true, B false] with SetTriggers(true, [C, D]) gives [C true, D true, B
    /// false].
    /// </summary>
    public void SetTriggers(bool isTriggered, List<string> newEvents)
    {
        // Event Triggers are ConditionsAnd - no Or Logic AFAIK
        List<ParameterCondition> culledCondition = new List<ParameterCondition>();
        for (int i = 0, paramCount = paramRoot.parameterConditions.Length; i < paramCount; i++)
        {
            ParameterCondition paramCond = paramRoot.parameterConditions[i];
            if (paramCond.eventTrigger.triggered != isTriggered )
            {
                culledCondition.Add(paramCond);
            }
        }

        List<ParameterCondition> newParaList = new List<ParameterCondition>();
        for (int i = 0; i < newEvents.Count; i++)
        {
            ParameterCondition newParam = new ParameterCondition();
            EventVal newEventVal = new EventVal();
            newEventVal.eventID = newEvents[i];
            newEventVal.triggered = isTriggered;
            newParam.eventTrigger = newEventVal;
            newParaList.Add(newParam);
        }

        // insert the new list of childrenm then add rest
        newParaList.AddRange(culledCondition);

        paramRoot.parameterConditions = newParaList.ToArray();

        isDirty = true;
    }

    public void SetData(ParameterCondition param)
    {
        paramRoot = param;
    }

    public void OpenList(bool isTriggered)
    {
        // A fresh list each time, holding only the ids on the requested side.
        modEventIdList = new List<string>();

        for (int i = 0; i < paramRoot.parameterConditions.Length; i++)
        {
            if (paramRoot.parameterConditions[i].eventTrigger.triggered == isTriggered)
            {
                modEventIdList.Add(paramRoot.parameterConditions[i].eventTrigger.eventID);
            }
        }

        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Condition_SelectEventTriggers_Window>(new UIScenarioEditor_Event_Condition_SelectEventTriggers_WindowParams()
        {
            isTriggered = isTriggered,
            eventIdList = modEventIdList,
            closeFunc = () =>
            {
                SetTriggers(isTriggered, modEventIdList);
            }
        });


    }


    /// <summary>
    /// Each event id is resolved to its event's title, which is then localised. Titles on each side
    /// are joined with ", ".
    /// </summary>
    public override void Refresh()
    {
		if (paramRoot == null)
		{
			return;
		}

		base.Refresh();

		if (isDirty == true)
		{
			isDirty = false;
            string t = string.Empty;
            string u = string.Empty;


            for (int i = 0; i < paramRoot.parameterConditions.Length; i++)
            {
                if (paramRoot.parameterConditions[i].eventTrigger.triggered == true)
                {
                    if(t.Length > 0)
                    {
                        t += ", ";
                    }
                    t += CLocalisationManager.GetText(ScenarioCreator.instance.currentScenario.eventsLab.FindEventById(paramRoot.parameterConditions[i].eventTrigger.eventID).title.value, false, string.Empty);
                }
                else
                {
                    if (u.Length > 0)
                    {
                        u += ", ";
                    }
                    u += CLocalisationManager.GetText(ScenarioCreator.instance.currentScenario.eventsLab.FindEventById(paramRoot.parameterConditions[i].eventTrigger.eventID).title.value, false, string.Empty);
                }
            }
            triggeredLbl.text = t;
            untriggeredLbl.text = u;
		}
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
        param = (UIScenarioEditor_Event_Condition_EventTriggers_WindowParams)parameters;

        // Forces the first Refresh to fill both labels.
        isDirty = true;

        // Initialise runs before Handle is assigned.
        Initialise();
		Handle = param.handle;

		return base.ProcessOpen(parameters, dir);
	}

	public void ClickApply()
	{
		ClickedApply();
	}

	/// <summary>
	/// Cancel goes through the base ClickedClose, while ClickClose below calls CloseSelf directly.
	/// </summary>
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
