using System.Collections.Generic;

/// <summary>
/// Holds the government actions of the loaded disease type.
/// </summary>
public class GovernmentActionManager
{
	public List<GovernmentAction> actions = new List<GovernmentAction>();

	public GovAction.SubGroupType actionType;

	/// <summary>
	/// Reads the action file format of the government actions lab: a header line ("id:" with no
	/// value and no two-space indent) starts an action; indented "key: value" lines follow it.
	/// </summary>
	public void LoadActions(string actionData, GovAction.SubGroupType actionType)
	{
		this.actionType = actionType;
		actions.Clear();
		if (string.IsNullOrEmpty(actionData))
		{
			return;
		}
		foreach (string line in CExtraUtils.GetLines(actionData))
		{
			if (line.StartsWith("#") || line.StartsWith("  "))
			{
				continue;
			}
			string[] parts = line.Split(':');
			string key = parts[0].Trim();
			if (parts.Length > 1 && parts[1].Trim().Length == 0 && key.Length > 0 && key != "government_actions")
			{
				actions.Add(new GovernmentAction(key));
			}
		}
	}

	/// <summary>
	/// The rules by which a country takes an action are not part of this code, so no action is
	/// taken here.
	/// </summary>
	public void CheckGovernmentActions(Country forCountry)
	{
	}
}
