/*
 * Defines XML shapes for a Data root holding Languages, each with Tag entries, plus a component
 * that serves text assets from an inspector-filled list. Awake stores the component in a static
 * instance that the static Load uses, so Load needs Awake to have run first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class AllText
{
    [XmlArray("Languages")]
    [XmlArrayItem("Language")]
    public Language[] languages { get; set; }
}

[XmlRoot("Data")]
public class AllTexts
{
    [XmlArray("Languages")]
    [XmlArrayItem("Language")]
    public LanguageText[] languages { get; set; }
}

[XmlRoot("Languages")]
public class Language
{
    [XmlAttribute("languageName")]
    public string languageName { get; set; }
    [XmlArray("Tags")]
    [XmlArrayItem("Tag")]
    public Tag[] tags { get; set; }
}

[XmlRoot("Languages")]
public class LanguageText
{
	[XmlArray("Tags")]
	[XmlArrayItem("Tag")]
	public string[] text { get; set; }
}

public class Tag
{
    [XmlAttribute("name")]
    public string tagName { get; set; }
}



public class EncodedResources : MonoBehaviour
{
	[Serializable]
	public class Resource
	{
		public string name;
		public TextAsset asset;
		public string path;
	}
		public Resource[] resources;

		public static EncodedResources instance;

		void Awake()
		{

		instance = this;

		}

	public static TextAsset Load(string name,Type type=null)
	{
		// A null type counts as a text request. Any other type is logged and yields null.
		if (type == typeof(TextAsset) || null == type)
		{
				return instance.LoadTextAsset(name);
		}

		Debug.LogError("Trying to load something that isn't text from encoded resources: " + type+ " name: "+name);
		return null;
	}

	TextAsset LoadTextAsset(string name)
	{
		for (int i = 0; i < resources.Length; i++)
				{
						// A name without extension also matches its .txt entry, so
						// "Data/Languages/en" finds "Data/Languages/en.txt". The first match in
						// array order wins.
						if (resources [i].path == name || resources [i].path == name + ".txt") {
								return resources [i].asset;
						}
				}
		return null;
	}

	public string[] GetDirectories(string folder) {
		if (!folder.EndsWith("/")) {
			folder += "/";
		}
		HashSet<string> strings = new HashSet<string>();
		for (int i = 0; i < resources.Length; i++)
		{
			if (resources[i].path.StartsWith(folder)) {
				string outString = resources[i].path.Substring(folder.Length);
				// Only paths with another '/' after the folder count. For folder "a", the path
				// "a/b/c.txt" yields "b" while "a/c.txt" is skipped, and the set drops repeats.
				int stop = outString.IndexOf("/");
				if (stop < 0) {
					continue;
				}
				outString = outString.Substring(0,stop);
				strings.Add(outString);
			}
		}
		return new List<string>(strings).ToArray();
	}
}
