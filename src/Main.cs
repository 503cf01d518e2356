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
		Create<WindowManager>("WindowManager", wm =>
		{
			wm.canvas = canvas;
			wm.windowHolder = holder.transform;
			wm.windowHolderRT = (RectTransform)holder.transform;
		});
		Create<EncodedResources>("EncodedResources", er => er.resources = Directory.GetFiles(Path.Combine(Resources.Folder, "Data/Languages"))
			.Select(f => new EncodedResources.Resource { name = Path.GetFileNameWithoutExtension(f), path = "Data/Languages/" + Path.GetFileName(f), asset = new TextAsset(File.ReadAllText(f)) }).ToArray());
		Create<AudioManager>("AudioManager", am =>
		{
			am.audioClips = new[] { "buttonclick", "UI_Click", "vampire_created" }.Select(n => new AudioClip { name = n }).ToList();
			am.scenarioMusics = Enumerable.Range(1, 2).Select(i => new AudioMusicClip { clip = new AudioClip { name = "scenario_music_" + i, length = 180f }, volume = 1f }).ToList();
		});
		Create<AssetPoolManager>("AssetPoolManager", pm => pm.items = new[] { typeof(LoadScenario_ScenarioEntry), typeof(SaveScenario_ScenarioEntry), typeof(PublishScenario_ScenarioEntry), typeof(UIScenarioEditor_EventItem) }
			.Select(t => new AssetPoolManager.AssetListItem { prefab = (AssetPoolItem)Prefabs.Template(t, t.Name).GetComponent(t), initialCount = 10 }).ToList());
		Create<UIScenarioEditor_CacheManager>("UIScenarioEditor_CacheManager", cm =>
		{
			cm.definitions = Enum.GetValues(typeof(Property.Type)).Cast<Property.Type>().Select(type => new UIScenarioEditor_CacheManager.CacheItem
			{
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
		Create<CountryMap>("CountryMap", map =>
		{
			// One render a master country: the block heads ("id:") of the master country file. The map's art is absent: each
			// is a blank box on the WorldMap layer, in a row along the map, with its default and selected materials.
			var materials = new[] { new Material { name = "countryDefault" }, new Material { name = "countrySelected" } };
			int place = 0;
			foreach (string line in File.ReadAllLines(Path.Combine(Resources.Folder, "World/countries.txt")).Where(l => l.EndsWith(":") && !l.StartsWith(" ")))
			{
				var render = new GameObject(line.TrimEnd(':'), typeof(Renderer), typeof(CountryRender), typeof(BoxCollider));
				render.transform.SetParent(map.transform);
				render.transform.position = new Vector3(300 * place++, 0, 0);
				render.layer = LayerMask.NameToLayer("WorldMap");
				render.GetComponent<BoxCollider>().size = new Vector3(200, 200, 1);
				render.GetComponent<CountryRender>().defaultMat = render.GetComponent<Renderer>().sharedMaterial = materials[0];
				render.GetComponent<CountryRender>().selectedMat = materials[1];
			}
			// Its camera (the scene's one) looks at the map from in front; the markers of a tap's probes (the point and two
			// rings of eight around it) start hidden.
			map.mainCam.transform.position = new Vector3(0, 0, -10);
			map.tapObjs = Enumerable.Range(1, 17).Select(i => new GameObject("tap" + i)).Select(tap => { tap.SetActive(false); tap.transform.SetParent(map.transform); return tap.transform; }).ToArray();
		});
		// A tap on the world map window's map goes to the country map.
		((GameObject)Resources.Load("UI/Windows/UIScenarioEditor_WorldMap_Window")).GetComponent<UIScenarioEditor_WorldMap_Window>().mapGrp.AddComponent<CountryImage>();
		// The publish and backup windows' slots: the three entries that a page shows (displayAmount).
		foreach (var window in new[] { "PublishScenarioWindow", "BackupScenarioWindow" }.Select(w => ((GameObject)Resources.Load("UI/Windows/" + w)).GetComponent<PublishScenarioWindow>()))
			for (int i = 0; i < 3; i++)
			{
				var entry = Prefabs.Template(typeof(PublishScenario_ScenarioEntry), "scenarioEntry");
				entry.transform.SetParent(window.transform);
				entry.SetActive(true);
				window.scenarioEntries.Add(entry.GetComponent<PublishScenario_ScenarioEntry>());
			}
		// The icon chooser's four tabs (hex colour, trait icon, overlay, numeral), each a button with its label.
		var chooseIcon = ((GameObject)Resources.Load("UI/Windows/UIScenarioEditor_ChooseIcon_Window")).GetComponent<UIScenarioEditor_ChooseIcon_Window>();
		for (int i = 1; i <= 4; i++)
		{
			var tab = Prefabs.Template(typeof(UnityEngine.UI.Button), "tab" + i);
			tab.transform.SetParent(chooseIcon.tabHolderGrp.transform);
			tab.SetActive(true);
			chooseIcon.tabButtons.Add(tab.GetComponent<UnityEngine.UI.Button>());
			var label = Prefabs.Template(typeof(TMPro.TextMeshProUGUI), "tabLbl");
			label.transform.SetParent(tab.transform);
			label.SetActive(true);
			chooseIcon.tabLabels.Add(label.GetComponent<TMPro.TextMeshProUGUI>());
		}
		// The editors that step through their items with a quick fade have an animator controller on the window; the
		// other windows fade in and out by iTween.
		foreach (var w in new[] { "UIScenarioEditor_CountryCore_Window", "UIScenarioEditor_WorldRouteCore_Window", "UIScenarioEditor_GovActionCore_Window", "UIScenarioEditor_TechCore_Window", "UIScenarioEditor_EventCore_Window" })
		{
			var window = (GameObject)Resources.Load("UI/Windows/" + w);
			window.GetComponent<ScenarioCreatorWindow>().animator = window.AddComponent<Animator>();
		}
		EventEditorPrefabs();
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

	/// <summary>The event editor's prefabs: each block panel's container of its kind with the blocks it makes, and each
	/// block's selection handle pointing at the block and at the handle that Edit opens.</summary>
	static void EventEditorPrefabs()
	{
		var expression = Block<ExpressionBlock>();
		Select(expression, Set(expression, "condition", Handle<ExpressionHandle>("condition", expression)));
		var or = Block<OrBlock>();
		var inner = new GameObject("expressions").transform;
		inner.SetParent(or.transform);
		// One level below the block: moving an expression past either end looks for the block at its container's parent's parent.
		var expressions = Set(or, "subconditions", Container<ExpressionBlockContainer>("subconditions", inner, expression));
		Select(or, Set(expressions, "inlineCondition", Handle<ExpressionHandle>("inlineCondition", or, expressions.transform)));
		var effect = Block<EffectBlock>();
		Select(effect, Set(effect, "effect", Handle<EffectHandle>("effect", effect)));
		var always = Block<AlwaysBlock>();
		Set(always, "effects", Container<EffectBlockContainer>("effects", always, effect));
		var elseIf = Block<ElseIfBlock>();
		Set(elseIf, "condition", Handle<ConditionHandle>("condition", elseIf));
		Set(elseIf, "effects", Container<EffectBlockContainer>("effects", elseIf, effect));
		var @else = Block<ElseBlock>();
		Set(@else, "effects", Container<EffectBlockContainer>("effects", @else, effect));
		var @if = Block<IfBlock>();
		Set(@if, "condition", Handle<ConditionHandle>("condition", @if));
		Set(@if, "effects", Container<EffectBlockContainer>("effects", @if, effect));
		Set(@if, "elses", Container<ElseBlockContainer>("elses", @if, elseIf, @else));
		foreach (var block in new Block[] { expression, or, effect, always, elseIf, @else, @if })
			foreach (var c in block.GetComponentsInChildren<MonoBehaviour>(true))
				if (c.GetType().Assembly == typeof(Block).Assembly && !(c is SelectionHandle)) Prefabs.Fill(c, 0);
		foreach (var window in new[] { "UIScenarioEditor_EventCore_Window", "UIScenarioEditor_Event_Outcome_Condition_Window" })
			foreach (var panel in ((GameObject)Resources.Load("UI/Windows/" + window)).GetComponentsInChildren<BlockPanel>(true))
			{
				UnityEngine.Object.DestroyImmediate(panel.Blocks.gameObject);
				Prefabs.Fill(Set(panel, "container", panel is OutcomePanel ? Container<ConditionalBlockContainer>("container", panel, always, @if) : (BlockContainer)Container<OrBlockContainer>("container", panel, or)), 0);
			}
		// An expression row, saved active: its brackets point at it, and its literal and random editors stand beside
		// its variable handle, which hides itself when one of them is chosen.
		var assets = new GameObject("Prefabs");
		assets.SetActive(false);
		var row = Part<ExpressionEditorRow>("expressionRowPrefab", assets.transform);
		row.operator_ = Part<OperatorDropdown>("operator_", row.transform);
		row.openBracket = Part<BracketDropdown>("openBracket", row.transform);
		row.variable = Part<VariableHandle>("variable", row.transform);
		Set(row.variable, "literalEditor", Part<LiteralInput>("literalEditor", row.transform));
		Set(row.variable, "randomEditor", Part<RandomRange>("randomEditor", row.transform));
		row.closeBracket = Part<BracketDropdown>("closeBracket", row.transform);
		row.closeBracket.type = BracketDropdown.Type.Close;
		Set(row.openBracket, "row", row);
		Set(row.closeBracket, "row", row);
		foreach (var c in row.GetComponentsInChildren<MonoBehaviour>(true))
			if (c.GetType().Assembly == typeof(Block).Assembly) Prefabs.Fill(c, 0);
		// An operator or bracket shows its choice only while it can be used.
		foreach (var choice in new[] { row.operator_.dropdown, row.openBracket.dropdown, row.closeBracket.dropdown })
			choice.transform.SetParent(choice.transform.parent.Find("enabledContainer"));
		// The expression editors: the numeric side in one container, the non-numeric one in the other; the comparisons offered.
		foreach (var window in new[] { "UIScenarioEditor_Event_Condition_Expression_Window", "UIScenarioEditor_Event_Outcome_Expression_Window" })
		{
			var editor = ((GameObject)Resources.Load("UI/Windows/" + window)).transform;
			foreach (var subpanel in editor.GetComponentsInChildren<ExpressionEditorSubpanel>(true))
			{
				Set(subpanel, "expressionRowPrefab", row);
				subpanel.transform.SetParent(editor.Find("expressionContainer"));
			}
			foreach (var part in new[] { "variable", "comparatorDrp", "comparatorLabel" })
				if (editor.Find(part) != null) editor.Find(part).SetParent(editor.Find("expressionContainer"));
			editor.Find("nonNumericExpression").SetParent(editor.Find("nonNumericContainer"));
			if (editor.Find("comparatorLabelNonNumeric") != null) editor.Find("comparatorLabelNonNumeric").SetParent(editor.Find("nonNumericContainer"));
			editor.GetComponentInChildren<UIScenarioEditor_Comp_Event_Comparison>(true).options = window.Contains("Outcome") ? new[] { "=", "+=", "-=", "*=", "/=" }.ToList() : new[] { "=", "≠", "<", ">", "≤", "≥" }.ToList();
		}
	}

	/// <summary>A block template with its selection handle.</summary>
	static T Block<T>() where T : Block
	{
		var block = Part<T>(typeof(T).Name, null);
		var selection = Set(block, "selectionHandle", Part<SelectionHandle>("selectionHandle", block.transform));
		Set(selection, "block", block);
		Set(selection, "handle", Part<UnityEngine.UI.Toggle>("handle", selection.transform));
		return block;
	}

	/// <summary>Selecting the block also selects that handle of it.</summary>
	static void Select(Block block, BlockHandle handle)
	{
		Set(block.GetComponentInChildren<SelectionHandle>(true), handle is ExpressionHandle ? "expressionHandle" : "effectHandle", handle);
	}

	static T Handle<T>(string name, Block block, Transform parent = null) where T : BlockHandle
	{
		var handle = Part<T>(name, parent ?? block.transform);
		Set(handle, "block", block);
		return handle;
	}

	static T Container<T>(string name, Component owner, params Block[] blocks) where T : BlockContainer
	{
		var container = Part<T>(name, owner.transform);
		Set(container, "childBlockPrefabs", blocks.ToList());
		return container;
	}

	/// <summary>A child of that name holding a component of that type, or an inactive template when there is no parent.</summary>
	static T Part<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		if (parent == null) return c;
		go.transform.SetParent(parent);
		go.SetActive(true);
		return c;
	}

	/// <summary>Sets a serialized field, as a prefab file does.</summary>
	static V Set<V>(object target, string field, V value)
	{
		System.Reflection.FieldInfo f = null;
		for (var t = target.GetType(); f == null; t = t.BaseType)
			f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
		f.SetValue(target, value);
		return value;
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
