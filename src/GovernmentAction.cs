/// <summary>
/// One government action a country can take against the diseases in it. Actions are grouped by
/// GovAction.SubGroupType, the same list the government actions lab edits.
/// </summary>
public class GovernmentAction
{
	public string id;

	public GovernmentAction(string id)
	{
		this.id = id;
	}
}
