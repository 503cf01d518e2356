using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the line-based data files: "section:" headings, " id:" entry headings, and deeper
/// "name:value" lines whose snake_case names are the camelCase fields of the objects filled.
/// The inverse of DataExporter.
/// </summary>
public class DataImporter
{
	/// <summary>
	/// snake_case to camelCase, e.g. news_priority gives newsPriority; a name without underscores
	/// comes back unchanged.
	/// </summary>
	public static string ConvertParameterName(string name)
	{
		string[] parts = name.Split('_');
		StringBuilder sb = new StringBuilder(parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			if (parts[i].Length > 0)
			{
				sb.Append(char.ToUpper(parts[i][0]));
				sb.Append(parts[i], 1, parts[i].Length - 1);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Reads the entries of one section, as SerializeDataHash writes it, into hash, keyed by each
	/// entry's heading. A section is a line "name:" at the start of a line and runs to the next
	/// one. Within it, the least indented lines head entries and deeper lines set a field of the
	/// entry. Blank lines and lines starting with '#' are skipped; a value runs from the first
	/// colon to the end of the line.
	/// </summary>
	public static void UnserializeDataHash<T>(Dictionary<string, T> hash, string data, string sectionName) where T : class, new()
	{
		string section = null;
		int entryIndent = -1;
		T current = null;
		foreach (string line in CExtraUtils.GetLines(data))
		{
			string text = line.Trim();
			int colon = text.IndexOf(':');
			if (text.Length == 0 || text[0] == '#' || colon < 0)
			{
				continue;
			}
			int indent = line.Length - line.TrimStart().Length;
			string key = text.Substring(0, colon).Trim();

			if (indent == 0)
			{
				section = key;
				entryIndent = -1;
				current = null;
			}
			else if (section == sectionName)
			{
				if (entryIndent < 0)
				{
					entryIndent = indent;
				}
				if (indent <= entryIndent)
				{
					current = new T();
					hash[key] = current;
				}
				else if (current != null)
				{
					SetMember(current, key, text.Substring(colon + 1).Trim());
				}
			}
		}
	}

	/// <summary>
	/// The dynamic news items of the "dynamic_news" section; an item without an id takes its
	/// heading.
	/// </summary>
	public static List<DynamicNewsItem> ImportDynamicNews(string newsData)
	{
		Dictionary<string, DynamicNewsItem> hash = new Dictionary<string, DynamicNewsItem>();
		UnserializeDataHash(hash, newsData, "dynamic_news");
		foreach (KeyValuePair<string, DynamicNewsItem> pair in hash)
		{
			if (string.IsNullOrEmpty(pair.Value.id))
			{
				pair.Value.id = pair.Key;
			}
		}
		return new List<DynamicNewsItem>(hash.Values);
	}

	/// <summary>
	/// Fills the world with countries and routes, from the files WorldLab reads. countryText holds
	/// blocks of an "id:" line and " name:value" lines; a list of country ids (e.g. neighbours)
	/// is comma separated. routeText holds land_routes_mult and the air_routes, ocean_routes and
	/// ape_migration_ocean_routes sections of "id1,id2:frequency" lines; each route is kept by its
	/// first country. countryOrderText, one id a line (or comma separated), sets the countries'
	/// numbers; unlisted countries follow in file order.
	/// </summary>
	public static void ImportWorld(World world, string countryText, string routeText, string countryOrderText)
	{
		world.countries.Clear();

		// Country lists are resolved once every country exists.
		List<KeyValuePair<Country, KeyValuePair<string, string>>> countryLists = new List<KeyValuePair<Country, KeyValuePair<string, string>>>();
		Country country = null;
		foreach (string line in CExtraUtils.GetLines(countryText))
		{
			string text = line.Trim();
			int colon = text.IndexOf(':');
			if (text.Length == 0 || text[0] == '#' || colon < 0)
			{
				continue;
			}
			string key = text.Substring(0, colon).Trim();
			string value = text.Substring(colon + 1).Trim();
			if (line.Length == line.TrimStart().Length)
			{
				country = world.CreateCountry();
				country.id = key;
				world.countries.Add(country);
			}
			else if (country != null && value.Length > 0)
			{
				MemberInfo member = FindMember(country.GetType(), ConvertParameterName(key));
				if (member != null && MemberType(member) == typeof(List<Country>))
				{
					countryLists.Add(new KeyValuePair<Country, KeyValuePair<string, string>>(country, new KeyValuePair<string, string>(key, value)));
				}
				else
				{
					SetMember(country, key, value);
				}
			}
		}

		if (!string.IsNullOrEmpty(countryOrderText))
		{
			List<string> order = new List<string>();
			foreach (string id in countryOrderText.Split(new char[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				order.Add(id.Trim());
			}
			List<Country> sorted = new List<Country>(world.countries);
			sorted.Sort((a, b) =>
			{
				int ia = order.IndexOf(a.id);
				int ib = order.IndexOf(b.id);
				if (ia < 0) ia = order.Count + world.countries.IndexOf(a);
				if (ib < 0) ib = order.Count + world.countries.IndexOf(b);
				return ia.CompareTo(ib);
			});
			world.countries.Clear();
			world.countries.AddRange(sorted);
		}
		for (int i = 0; i < world.countries.Count; i++)
		{
			world.countries[i].countryNumber = i;
		}

		foreach (KeyValuePair<Country, KeyValuePair<string, string>> entry in countryLists)
		{
			List<Country> list = new List<Country>();
			foreach (string id in entry.Value.Value.Split(','))
			{
				Country other = world.GetCountry(id.Trim());
				if (other != null)
				{
					list.Add(other);
				}
			}
			SetMemberValue(entry.Key, FindMember(entry.Key.GetType(), ConvertParameterName(entry.Value.Key)), list);
		}

		string type = string.Empty;
		foreach (string line in CExtraUtils.GetLines(routeText))
		{
			string text = line.Trim();
			int colon = text.IndexOf(':');
			if (text.Length == 0 || text[0] == '#')
			{
				continue;
			}
			if (colon < 0)
			{
				type = string.Empty;
				continue;
			}
			string key = text.Substring(0, colon).Trim();
			string value = text.Substring(colon + 1).Trim();
			if (key == "land_routes_mult")
			{
				int.TryParse(value, out world.landRoutesMult);
			}
			else if (key == "air_routes" || key == "ocean_routes" || key == "ape_migration_ocean_routes")
			{
				type = key;
			}
			else
			{
				string[] ids = key.Split(',');
				float frequency;
				if (ids.Length != 2 || !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out frequency))
				{
					continue;
				}
				Country source = world.GetCountry(ids[0].Trim());
				Country destination = world.GetCountry(ids[1].Trim());
				if (source == null || destination == null)
				{
					continue;
				}
				TravelRoute route = new TravelRoute(frequency);
				route.source = source;
				route.destination = destination;
				if (type == "air_routes")
				{
					source.airRoutes.Add(route);
				}
				else if (type == "ocean_routes")
				{
					source.seaRoutes.Add(route);
				}
				else if (type == "ape_migration_ocean_routes")
				{
					source.apeMigrationRoutes.Add(route);
				}
			}
		}
	}

	/// <summary>
	/// The SHUFFLE cheat: deals the techs of each grid the grid's positions at random. A start
	/// point belongs to its position, so each tech takes the start point of its new position.
	/// The new positions and start points are kept by tech id in shuffleMap and shuffleStartMap.
	/// </summary>
	public static void ShuffleTech(Disease disease)
	{
		disease.shuffleMap = new Dictionary<string, int>();
		disease.shuffleStartMap = new Dictionary<string, int>();
		foreach (Technology.ETechType gridType in Enum.GetValues(typeof(Technology.ETechType)))
		{
			List<Technology> grid = new List<Technology>();
			foreach (Technology tech in disease.technologies)
			{
				if (tech.gridType == gridType)
				{
					grid.Add(tech);
				}
			}
			List<int> positions = new List<int>();
			Dictionary<int, int> startPoints = new Dictionary<int, int>();
			foreach (Technology tech in grid)
			{
				positions.Add(tech.gridPosition);
				startPoints[tech.gridPosition] = tech.startPoint;
			}
			foreach (Technology tech in grid)
			{
				int index = ModelUtils.IntRand(0, positions.Count - 1);
				tech.gridPosition = positions[index];
				tech.startPoint = startPoints[tech.gridPosition];
				positions.RemoveAt(index);
				disease.shuffleMap[tech.id] = tech.gridPosition;
				disease.shuffleStartMap[tech.id] = tech.startPoint;
			}
		}
	}

	/// <summary>
	/// The LUCKY_DIP cheat: the disease starts with random traits evolved for free, one of each
	/// grid where one can evolve.
	/// </summary>
	public static void ApplyLuckyDip(Disease disease)
	{
		foreach (Technology.ETechType gridType in Enum.GetValues(typeof(Technology.ETechType)))
		{
			List<string> grid = new List<string>();
			foreach (Technology tech in disease.technologies)
			{
				if (tech.gridType == gridType)
				{
					grid.Add(tech.id);
				}
			}
			if (grid.Count > 0)
			{
				disease.EvolveRandomTech(grid.ToArray());
			}
		}
	}

	#region Members

	private static MemberInfo FindMember(Type type, string name)
	{
		PropertyInfo prop = type.GetProperty(name);
		if (prop != null && prop.CanWrite)
		{
			return prop;
		}
		return type.GetField(name);
	}

	private static Type MemberType(MemberInfo member)
	{
		PropertyInfo prop = member as PropertyInfo;
		return prop != null ? prop.PropertyType : ((FieldInfo)member).FieldType;
	}

	private static void SetMemberValue(object obj, MemberInfo member, object value)
	{
		PropertyInfo prop = member as PropertyInfo;
		if (prop != null)
		{
			prop.SetValue(obj, value, null);
		}
		else
		{
			((FieldInfo)member).SetValue(obj, value);
		}
	}

	/// <summary>
	/// Sets the field or property named by the snake_case key from its text: numbers in invariant
	/// culture, bools from True/False or 1/0, enums by name or number. Unknown names and
	/// unreadable values are logged and skipped.
	/// </summary>
	private static void SetMember(object obj, string key, string value)
	{
		MemberInfo member = FindMember(obj.GetType(), ConvertParameterName(key));
		if (member == null)
		{
			Debug.Log("No field for " + obj.GetType() + " " + key + ":" + value);
			return;
		}
		Type type = MemberType(member);
		object converted;
		try
		{
			if (type == typeof(string))
			{
				converted = value;
			}
			else if (type == typeof(bool))
			{
				converted = value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
			}
			else if (type.IsEnum)
			{
				int number;
				converted = int.TryParse(value, out number) ? Enum.ToObject(type, number) : Enum.Parse(type, value, true);
			}
			else
			{
				converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
		}
		catch (Exception)
		{
			Debug.LogWarning("Can't read " + obj.GetType() + " " + key + ":" + value);
			return;
		}
		SetMemberValue(obj, member, converted);
	}

	#endregion
}
