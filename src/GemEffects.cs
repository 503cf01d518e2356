/*
 * Turns data-defined gem abilities into live effects attached to a country. GemAbility holds the
 * raw values, with each infectivity, lethality or severity given as a string whose first character
 * is an operator and whose rest is a number. The GemEffect constructor copies those values, parses
 * the modifier strings into a value plus a multiply flag, registers itself with its country and
 * takes the next id from a static counter that every instance shares. AllEvents is the XML root
 * that holds an array of game events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;


[XmlRoot("Data")]
public class AllEvents
{
   [XmlArray("GameEvents")]
   [XmlArrayItem("GameEvent")]
   public GameEvent[] gameEvents { get; set; }

}

[Serializable]
public class GemAbility
{
	public string name;
	public string icon;
	public string description;

	public int cost;

	public int duration;
	public int cooldown;

	public int move;

	/// <summary>
	/// The first character must be '/', '*', '+' or '-', followed by a number that float.Parse
	/// accepts.
	/// </summary>
	public string infectivity;
	public string lethality;
	public string severity;

	public float localConditionMultiplierMin;
    public float localConditionMultiplierMax;

	public bool providesVisibility;
	public bool smashGems;
}

public class GemEffect
{
	public int id;
	public Disease disease;
	public MPCountry country;

	/// <summary>
	/// Shared by every GemEffect, so ids are unique only until ResetCounter is called.
	/// </summary>
	private static int idCounter = 0;

	public int lifeTime;
	public int pauseTime;

	public bool wasDestroyed;

	public string abilityName;

	public Vector3? position;

	public float infectivityModifer;
	public bool isInfectityAMultiplyer;

	public float lethalityModifer;
	public bool isLethalityAMultiplyer;

	public float severityModifer;
	public bool isSeverityAMultiplyer;

	public float localConditionMultiplierMin;
	public float localConditionMultiplierMax;

	public bool providesVisibility;
	public bool smashGems;

    public int cost;

	public GemEffect()
	{
		// Pre-increment means that after a reset to 0 the first id handed out is 1.
		id = ++idCounter;
	}

	public GemEffect(Disease d, Country c, GemAbility ga)
	{
		disease = d;
		// Throws an InvalidCastException if the country passed in is not an MPCountry.
		country = (MPCountry)c;

		country.AddGem(this);

        lifeTime = ga.duration;

		// A null string leaves the modifier at 0 and its flag false.
		if (ga.infectivity != null)
		{
			infectivityModifer = ReadModifyer(ga.infectivity);
			isInfectityAMultiplyer = IsMultiplyer(ga.infectivity);
		}

		if (ga.lethality != null)
		{
			lethalityModifer = ReadModifyer(ga.lethality);
			isLethalityAMultiplyer = IsMultiplyer(ga.lethality);
		}

		if (ga.severity != null)
		{
			severityModifer = ReadModifyer(ga.severity);
			isSeverityAMultiplyer = IsMultiplyer(ga.severity);
		}

		localConditionMultiplierMin = ga.localConditionMultiplierMin;
		localConditionMultiplierMax = ga.localConditionMultiplierMax;

		providesVisibility = ga.providesVisibility;
		smashGems = ga.smashGems;

		id = ++idCounter;
		abilityName = ga.name;
        cost = ga.cost;
	}

	/// <summary>
	/// Returns the id most recently handed out, not the next one.
	/// </summary>
	public static int GetCounter()
	{
		return idCounter;
	}

	/// <summary>
	/// The next id handed out will be to + 1.
	/// </summary>
	public static void ResetCounter(int to = 0)
	{
		idCounter = to;
	}

	private bool IsMultiplyer(string modifyer)
	{
		char operation = modifyer[0];

		// Only '*' counts as a multiplier; '/' also scales, but it is stored as a reciprocal with
		// this flag left false.
		return operation == '*';
	}

	/// <summary>
	/// An empty string throws when the first character is read, and a non-numeric remainder makes
	/// float.Parse throw.
	/// </summary>
	private float ReadModifyer(string modifyer)
	{
		char operation = modifyer[0];

		modifyer = modifyer.Remove(0, 1);
		
		
		float value = float.Parse(modifyer);
		float result = 0;
		
		switch (operation)
		{
			// "/4" gives 0.25, and "-3" gives -3 further down.
			case '/':
				result = (1f/value);
				break;
				
			case '*':
			case '+':
				result = value;
				break;
				
			case '-':
				result = (-value);
				break;
			default:
                // An unknown operator returns a neutral 1 and logs the error instead of throwing.
                result = 1;
				Debug.LogError("Unsupported operation " + operation);
				break;
		}

		return result;
	}

    /// <summary>
    /// Detaches from the current country before attaching to the new one, so the gem is registered
    /// in only one country's list.
    /// </summary>
    public void SetCountry(Country c, int pause)
    {
        if (country != null)
            country.RemoveGem(this);

        country = (MPCountry)c;
        country.AddGem(this);

        pauseTime = pause;
    }

	public override string ToString()
	{
		// For example, id 3 with no disease gives "GemEffect(3, null/" followed by the country
		// name and ")".
		return "GemEffect(" + id + (disease == null? ", null" : ", " + disease.name) + (country == null ? "/null)" : "/" + country.name + ")");
	}


	/// <summary>
	/// Does not unregister from the country; it only zeroes the lifetime and sets the flag.
	/// </summary>
	internal void Destroy()
	{
		lifeTime = 0;
		wasDestroyed = true;
	}

}
