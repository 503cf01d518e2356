using UnityEngine;

/// <summary>
/// A bubble shown over a country that its disease's player can click for a reward.
/// </summary>
public class BonusIcon {

	public enum EBonusIconType {
		DNA,
		CURE,
		INFECT,
		DEATH,
		NEURAX,
		CASTLE,
		APE_COLONY,
		NEXUS_FOUND,
		NEXUS_DNA,
		DOUBLE_INFECTED_DNA,
		NUKE
	}

	static int idCounter = 0;

	public int id;
	public EBonusIconType type;
	public Disease disease;
	public Country country;

	/// <summary>
	/// The disease turn on which World.AddBonusIcon added it.
	/// </summary>
	public int bornTurn;

	public float delay = 0f;
	public bool disableAutoHide;
	public Vector3 spawnPosition;

	public BonusIcon(Disease disease, Country country, EBonusIconType type) {
		id = ++idCounter;
		this.disease = disease;
		this.country = country;
		this.type = type;
	}

	public static void ResetCounter(int to = 0) {
		idCounter = to;
	}
}
