/// <summary>
/// Active abilities, named as their ids in the active ability data.
/// </summary>
public enum EAbilityType
{
	zombie_horde,
	create_colony,
	move,
	rampage,
	neurax,
	bloodrage,
	vampiretravel,
	castle,
	unscheduled_flight,
	immune_shock,
	benign_mimic
}
