// The start: what the app's Unity scene would hold. It creates the scene's GameObjects and hands
// them to the engine stand-in's player, which reads the user's commands from standard input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class SceneStart
{
	public static int Main(string[] args)
	{
		return Run(Console.In, Console.Out);
	}

	public static int Run(TextReader input, TextWriter output)
	{
		// The windows' animator controller: its quick fade-out clip ends with this animation event.
		Animator.events["DoQuickFadeOut"] = "QuickFadeOutComplete";
		var canvas = Create<Canvas>("Canvas");
		var holder = new GameObject("WindowHolder", typeof(RectTransform));
		holder.transform.SetParent(canvas.transform);
		Create<WindowManager>("WindowManager", wm => {
			wm.canvas = canvas;
			wm.windowHolder = holder.transform;
			wm.windowHolderRT = (RectTransform)holder.transform;
		});
		Create<EncodedResources>("EncodedResources", er => er.resources = Directory.GetFiles(Path.Combine(Resources.Folder, "Data/Languages"))
			.Select(f => new EncodedResources.Resource { name = Path.GetFileNameWithoutExtension(f), path = "Data/Languages/" + Path.GetFileName(f), asset = new TextAsset(File.ReadAllText(f)) }).ToArray());
		Create<AudioManager>("AudioManager", am => {
			am.audioClips = new[] { "buttonclick", "UI_Click", "vampire_created" }.Select(n => new AudioClip { name = n }).ToList();
			am.scenarioMusics = Enumerable.Range(1, 2).Select(i => new AudioMusicClip { clip = new AudioClip { name = "scenario_music_" + i, length = 180f }, volume = 1f }).ToList();
		});
		Create<AssetPoolManager>("AssetPoolManager", pm => pm.items = new[] { typeof(LoadScenario_ScenarioEntry), typeof(SaveScenario_ScenarioEntry), typeof(PublishScenario_ScenarioEntry), typeof(UIScenarioEditor_EventItem) }
			.Select(t => new AssetPoolManager.AssetListItem { prefab = (AssetPoolItem)Prefabs.Template(t, t.Name).GetComponent(t), initialCount = 10 }).ToList());
		Create<UIScenarioEditor_CacheManager>("UIScenarioEditor_CacheManager", cm => {
			cm.definitions = Enum.GetValues(typeof(Property.Type)).Cast<Property.Type>().Select(type => new UIScenarioEditor_CacheManager.CacheItem {
				type = type,
				gameObject = (UIScenarioEditor_CompCore)Prefabs.Template(ComponentClass(type), type.ToString()).GetComponent(ComponentClass(type)),
				count = 5
			}).ToList();
			cm.diseaseIcons = Enum.GetNames(typeof(Disease.EDiseaseType)).Select(n => Sprite.Blank(n.ToLower())).ToList();
			cm.hexColourIcons = new[] { "Hex_Evolved", "Hex_Evolved_Nurax", "Hex_Evolved_Necroa", "Hex_Evolved_Pota_Humans", "Hex_Evolved_Pota_Apes", "Hex_Evolved_Vampire_White", "Hex_Evolved_Vampire" }.Select(Sprite.Blank).ToList();
			cm.techIcons = Enumerable.Range(1, 10).Select(i => Sprite.Blank("tech_" + i)).ToList();
			cm.scenarioIcons = new[] { "scenario_DEFAULT" }.Concat(Enumerable.Range(1, 3).Select(i => "scenario_icon_" + i)).Select(Sprite.Blank).ToList();
			cm.eventIcons = new[] { "popup_disease", "popup_news" }.Concat(Enumerable.Range(1, 2).Select(i => "event_icon_" + i)).Select(Sprite.Blank).ToList();
		});
		Create<CountryMap>("CountryMap", map => {
			// One render a master country: the block heads ("id:") of the master country file.
			foreach (string line in File.ReadAllLines(Path.Combine(Resources.Folder, "World/countries.txt")).Where(l => l.EndsWith(":") && !l.StartsWith(" ")))
				new GameObject(line.TrimEnd(':'), typeof(Renderer), typeof(CountryRender)).transform.SetParent(map.transform);
		});
		// The publish and backup windows' slots: the three entries that a page shows (displayAmount).
		foreach (var window in new[] { "PublishScenarioWindow", "BackupScenarioWindow" }.Select(w => ((GameObject)Resources.Load("UI/Windows/" + w)).GetComponent<PublishScenarioWindow>()))
			for (int i = 0; i < 3; i++) {
				var entry = Prefabs.Template(typeof(PublishScenario_ScenarioEntry), "scenarioEntry");
				entry.transform.SetParent(window.transform);
				entry.SetActive(true);
				window.scenarioEntries.Add(entry.GetComponent<PublishScenario_ScenarioEntry>());
			}
		Create<ScenarioCreator>("ScenarioCreator");
		return Player.Run(holder.transform, input, output);
	}

	/// <summary>The editor component that shows a property of that type.</summary>
	static Type ComponentClass(Property.Type type)
	{
		switch (type)
		{
			case Property.Type.Icon: return typeof(UIScenarioEditor_Comp_IconSelect);
			case Property.Type.DateTime: return typeof(UIScenarioEditor_Comp_Date);
			case Property.Type.TechIcon: return typeof(UIScenarioEditor_Comp_TechIconEdit);
			default: return Prefabs.FindType("UIScenarioEditor_Comp_" + type);
		}
	}

	/// <summary>A scene object: its fields filled as the scene file would, then woken.</summary>
	static T Create<T>(string name, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		Prefabs.Fill(c, 0);
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}
}
