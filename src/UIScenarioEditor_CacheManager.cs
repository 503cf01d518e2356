/*
 * Pools the scenario editor's reusable UI objects and indexes its icon sprites by name. Awake
 * publishes a static instance and creates the empty pools. Create then fills each empty pool with
 * copies of its prefab, parented under this object, and loads several sprite lists into name-keyed
 * dictionaries; CreateUI does the same for the scenario and event sprites. Property components
 * move between a closed list and an open list per type through GetComponentItem and ResetItems.
 * The other pools are plain lists exposed to callers and returned by their matching Reset methods,
 * and icon lookups succeed only after the dictionaries are filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class UIScenarioEditor_CacheManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and stays null until an instance has woken; with several instances in a scene,
    /// the last one to wake is the one stored here.
    /// </summary>
    public static UIScenarioEditor_CacheManager instance;

    //components--------------------------------------------------------------------------------------------------------
    public Dictionary<Property.Type, List<UIScenarioEditor_CompCore>> closedItems { get; private set; }
    /// <summary>
    /// Per property type, the components handed out since the last ResetItems; an item listed here
    /// is not reused until ResetItems moves it back to closedItems.
    /// </summary>
    public Dictionary<Property.Type, List<UIScenarioEditor_CompCore>> openItems { get; private set; }

    /// <summary>
    /// Pools of menu buttons and list items, each filled once by Create with a hard-coded count;
    /// their Reset methods hide and re-parent active members but never remove any from the list.
    /// </summary>
    public List<UIScenarioEditor_LabMenuButton> labButtons { get; private set; }
    public List<UIScenarioEditor_TechMenuButton> techButtons { get; private set; }
    public List<UIScenarioEditor_CountryMenuButton> countryButtons { get; private set; }
    public List<UIScenarioEditor_GovActionMenuButton> govActionButtons { get; private set; }
    public List<UIScenarioEditor_EventMenuButton> eventButtons { get; private set; }
    public List<UIScenarioEditor_EventSubMenuButton> eventSubButtons { get; private set; }
    public List<UIScenarioEditor_SelectionItem> selectionItems { get; private set; }
    public List<UIScenarioEditor_TreeCategoryItem> treeCategoryItems { get; private set; }
    public List<UIScenarioEditor_TreeItem> treeItems { get; private set; }
    public List<UIScenarioEditor_TechItem> techItems { get; private set; }
    public List<UIScenarioEditor_CountryItem> countryItems { get; private set; }
    public List<UIScenarioEditor_GovActionItem> govActionItems { get; private set; }
    public List<TechHex> techHexes { get; private set; }
    public List<UIScenarioEditor_DiseaseIconItem> diseaseIconItems { get; private set; }
    public List<UIScenarioEditor_IconHolder> iconHolders { get; private set; }

    //components
    [Header("Components")]
    public List<CacheItem> definitions = new List<CacheItem>();

    //Other
    [Header("Other")]
    public UIScenarioEditor_LabMenuButton labButtonPfb;
    public UIScenarioEditor_TechMenuButton techButtonPfb;
    public UIScenarioEditor_CountryMenuButton countryButtonPfb;
    public UIScenarioEditor_GovActionMenuButton govActionButtonPfb;
    public UIScenarioEditor_EventMenuButton eventButtonPfb;
    public UIScenarioEditor_EventSubMenuButton eventSubButtonPfb;

    /// <summary>
    /// Each prefab must be assigned before Create runs, because its pool is built by copying it.
    /// </summary>
    public UIScenarioEditor_SelectionItem selectionItemPfb;
    public UIScenarioEditor_TreeCategoryItem treeCategoryItemPfb;
    public UIScenarioEditor_TreeItem treeItemPfb;
    public UIScenarioEditor_TechItem techItemPfb;
    public UIScenarioEditor_CountryItem countryItemPfb;
    public UIScenarioEditor_GovActionItem govActionItemPfb;
    public TechHex techHexPfb;
    public UIScenarioEditor_DiseaseIconItem diseaseIconItemPfb;
    public Sprite emptyIcon;

    //Icons
    [Header("Icons")]
    public List<Sprite> diseaseIcons;
    /// <summary>
    /// Keyed by Sprite.name; a later sprite with the same name replaces an earlier one instead of
    /// throwing.
    /// </summary>
    private Dictionary<string, Sprite> diseaseIconDict = new Dictionary<string, Sprite>();
    public List<Sprite> techIcons;
    private Dictionary<string, Sprite> techIconDict = new Dictionary<string, Sprite>();
    public UIScenarioEditor_IconHolder iconHolderPfb;
    public List<Sprite> scenarioIcons;
    private Dictionary<string, Sprite> scenarioIconDict = new Dictionary<string, Sprite>();
    public List<Sprite> eventIcons;
    private Dictionary<string, Sprite> eventIconDict = new Dictionary<string, Sprite>();
    /// <summary>
    /// GetHexColourIcon reads this list by enum position rather than through its dictionary, so the
    /// list order, not the sprite names, decides what that method returns.
    /// </summary>
    public List<Sprite> hexColourIcons;
    private Dictionary<string, Sprite> hexColourIconDict = new Dictionary<string, Sprite>();
    public List<Sprite> overlayIcons;
    private Dictionary<string, Sprite> overlayIconDict = new Dictionary<string, Sprite>();
    public List<Sprite> numeralIcons;
    private Dictionary<string, Sprite> numeralIconDict = new Dictionary<string, Sprite>();

    //Other
    private Dictionary<string, Sprite> allIconsDict = new Dictionary<string, Sprite>();

    /// <summary>
    /// Only the pool containers are created here; the icon dictionaries already exist through their
    /// field initialisers. Create and GetComponentItem depend on these containers, so they must not
    /// run before Awake.
    /// </summary>
    void Awake()
    {
        instance = this;

        closedItems = new Dictionary<Property.Type, List<UIScenarioEditor_CompCore>>();
        openItems = new Dictionary<Property.Type, List<UIScenarioEditor_CompCore>>();

        labButtons = new List<UIScenarioEditor_LabMenuButton>();
        techButtons = new List<UIScenarioEditor_TechMenuButton>();
        countryButtons = new List<UIScenarioEditor_CountryMenuButton>();
        govActionButtons = new List<UIScenarioEditor_GovActionMenuButton>();
        eventButtons = new List<UIScenarioEditor_EventMenuButton>();
        eventSubButtons = new List<UIScenarioEditor_EventSubMenuButton>();
        selectionItems = new List<UIScenarioEditor_SelectionItem>();
        treeCategoryItems = new List<UIScenarioEditor_TreeCategoryItem>();
        treeItems = new List<UIScenarioEditor_TreeItem>();
        techItems = new List<UIScenarioEditor_TechItem>();
        countryItems = new List<UIScenarioEditor_CountryItem>();
        govActionItems = new List<UIScenarioEditor_GovActionItem>();
        techHexes = new List<TechHex>();
        diseaseIconItems = new List<UIScenarioEditor_DiseaseIconItem>();
        iconHolders = new List<UIScenarioEditor_IconHolder>();
    }

    /// <summary>
    /// Registers scenario and event sprites in their own dictionaries and in allIconsDict, keyed by
    /// sprite name. It creates no objects and can be called again safely, since the indexer
    /// overwrites existing keys.
    /// </summary>
    public void CreateUI()
    {
        int count;
        int i;

        //scenario icons
        count = scenarioIcons.Count;
        for (i = 0; i < count; i++)
        {
            // The indexer is used rather than Add, so a repeated name overwrites the earlier entry
            // instead of throwing.
            scenarioIconDict[scenarioIcons[i].name] = scenarioIcons[i];
            allIconsDict[scenarioIcons[i].name] = scenarioIcons[i];
        }

        //event icons
        count = eventIcons.Count;
        for (i = 0; i < count; i++)
        {
            eventIconDict[eventIcons[i].name] = eventIcons[i];
            allIconsDict[eventIcons[i].name] = eventIcons[i];
        }
    }

    /// <summary>
    /// Fills every pool that is still empty and registers the disease, tech, hex colour, overlay
    /// and numeral sprites. A second call builds no new objects, because each pool is filled only
    /// while empty, but it rewrites the icon entries. Returns true only when the property component
    /// pools were built during this call; with an empty definitions list closedItems stays empty,
    /// so every call returns true.
    /// </summary>
    public bool Create()
    {
        Debug.Log("Create!");

        bool newItems = false;

        //Components-----------------------------------------------------
        if (closedItems.Count == 0)
        {
            int count = definitions.Count;
            for (int i = 0; i < count; i++)
            {
                CacheItem definition = definitions[i];
                // For example, a definition with count 4 yields four copies under this transform
                // in closedItems, plus an empty open list for the same type.
                List<UIScenarioEditor_CompCore> items = new List<UIScenarioEditor_CompCore>();
                for (int j = 0; j < definition.count; j++)
                {
                    UIScenarioEditor_CompCore item = this.CustomInstantiate<UIScenarioEditor_CompCore>(definition.gameObject, false);
                    // Spare items stay children of the manager until a caller moves them
                    // elsewhere.
                    item.transform.SetParent(this.transform);
                    items.Add(item);
                }

                closedItems.Add(definition.type, items);
                // Every type also gets an open list, so GetComponentItem and ResetItems can index
                // openItems[type] without hitting a missing key.
                openItems.Add(definition.type, new List<UIScenarioEditor_CompCore>());
            }

            newItems = true;
        }

        //Selection items
        if (labButtons.Count == 0)
        {
            // Each pool has a fixed starting size (15 here); nothing in this class adds to these
            // lists later.
            for (int i = 0; i < 15; i++)
            {
                UIScenarioEditor_LabMenuButton btn = this.CustomInstantiate<UIScenarioEditor_LabMenuButton>(labButtonPfb, false);
                btn.transform.SetParent(this.transform);
                labButtons.Add(btn);
            }
        }

        if (techButtons.Count == 0)
        {
            for (int i = 0; i < 15; i++)
            {
                UIScenarioEditor_TechMenuButton btn = this.CustomInstantiate<UIScenarioEditor_TechMenuButton>(techButtonPfb, false);
                btn.transform.SetParent(this.transform);
                techButtons.Add(btn);
            }
        }

        if (countryButtons.Count == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                UIScenarioEditor_CountryMenuButton btn = this.CustomInstantiate<UIScenarioEditor_CountryMenuButton>(countryButtonPfb, false);
                btn.transform.SetParent(this.transform);
                countryButtons.Add(btn);
            }
        }

        if (govActionButtons.Count == 0)
        {
            for (int i = 0; i < 15; i++)
            {
                UIScenarioEditor_GovActionMenuButton btn = this.CustomInstantiate<UIScenarioEditor_GovActionMenuButton>(govActionButtonPfb, false);
                btn.transform.SetParent(this.transform);
                govActionButtons.Add(btn);
            }
        }

        if (eventButtons.Count == 0)
        {
            for (int i = 0; i < 15; i++)
            {
                UIScenarioEditor_EventMenuButton btn = this.CustomInstantiate<UIScenarioEditor_EventMenuButton>(eventButtonPfb, false);
                btn.transform.SetParent(this.transform);
                eventButtons.Add(btn);
            }
        }

        if (eventSubButtons.Count == 0)
        {
            for (int i = 0; i < 15; i++)
            {
                UIScenarioEditor_EventSubMenuButton btn = this.CustomInstantiate<UIScenarioEditor_EventSubMenuButton>(eventSubButtonPfb, false);
                btn.transform.SetParent(this.transform);
                eventSubButtons.Add(btn);
            }
        }

        if (selectionItems.Count == 0)
        {
            for (int i = 0; i < 150; i++)
            {
                UIScenarioEditor_SelectionItem item = this.CustomInstantiate<UIScenarioEditor_SelectionItem>(selectionItemPfb, false);
                item.transform.SetParent(this.transform);
                selectionItems.Add(item);
            }
        }
        
        if (treeCategoryItems.Count == 0)
        {
            for (int i = 0; i < 20; i++)
            {
                UIScenarioEditor_TreeCategoryItem item = this.CustomInstantiate<UIScenarioEditor_TreeCategoryItem>(treeCategoryItemPfb, false);
                item.transform.SetParent(this.transform);
                treeCategoryItems.Add(item);
            }
        }

        if (treeItems.Count == 0)
        {
            for (int i = 0; i < 70; i++)
            {
                UIScenarioEditor_TreeItem item = this.CustomInstantiate<UIScenarioEditor_TreeItem>(treeItemPfb, false);
                item.transform.SetParent(this.transform);
                treeItems.Add(item);
            }
        }

        if (techItems.Count == 0)
        {
            for (int i = 0; i < 150; i++)
            {
                UIScenarioEditor_TechItem item = this.CustomInstantiate<UIScenarioEditor_TechItem>(techItemPfb, false);
                item.transform.SetParent(this.transform);
                techItems.Add(item);
            }
        }

        if (countryItems.Count == 0)
        {
            for (int i = 0; i < 60; i++)
            {
                UIScenarioEditor_CountryItem item = this.CustomInstantiate<UIScenarioEditor_CountryItem>(countryItemPfb, false);
                item.transform.SetParent(this.transform);
                countryItems.Add(item);
            }
        }

        if (govActionItems.Count == 0)
        {
            for (int i = 0; i < 200; i++)
            {
                UIScenarioEditor_GovActionItem item = this.CustomInstantiate<UIScenarioEditor_GovActionItem>(govActionItemPfb, false);
                item.transform.SetParent(this.transform);
                govActionItems.Add(item);
            }
        }

        if (techHexes.Count == 0)
        {
            for (int i = 0; i < 60; i++)
            {
                TechHex item = this.CustomInstantiate<TechHex>(techHexPfb, false);
                item.transform.SetParent(this.transform);
                techHexes.Add(item);
            }
        }

        if (diseaseIconItems.Count == 0)
        {
            for (int i = 0; i < 12; i++)
            {
                UIScenarioEditor_DiseaseIconItem item = this.CustomInstantiate<UIScenarioEditor_DiseaseIconItem>(diseaseIconItemPfb, false);
                item.transform.SetParent(this.transform);
                diseaseIconItems.Add(item);
            }
        }

        //disease icons
        int count2 = diseaseIcons.Count;
        // Sprite lists are registered on every call, unlike the pools, so the sprites are indexed
        // even when all the pools already exist.
        for (int i = 0; i < count2; i++)
        {
            Sprite icon = diseaseIcons[i];
            diseaseIconDict[icon.name] = icon;
            // allIconsDict merges all the sprite lists. When names clash, the later registration
            // wins, so within Create a numeral sprite replaces an overlay, hex colour, tech or
            // disease sprite of the same name.
            allIconsDict[icon.name] = icon;
        }

        //tech icons
        count2 = techIcons.Count;
        for (int i = 0; i < count2; i++)
        {
            Sprite icon = techIcons[i];
            techIconDict[icon.name] = icon;
            allIconsDict[icon.name] = icon;
        }        

        if (iconHolders.Count == 0)
        {
            for (int i = 0; i < 200; i++)
            {
                UIScenarioEditor_IconHolder item = this.CustomInstantiate<UIScenarioEditor_IconHolder>(iconHolderPfb, false);
                item.transform.SetParent(this.transform);
                iconHolders.Add(item);
            }
        }

        //Hex icons
        count2 = hexColourIcons.Count;
        for (int i = 0; i < count2; i++)
        {
            Sprite icon = hexColourIcons[i];
            hexColourIconDict[icon.name] = icon;
            allIconsDict[icon.name] = icon;
        }

        count2 = overlayIcons.Count;
        for (int i = 0; i < count2; i++)
        {
            Sprite icon = overlayIcons[i];
            overlayIconDict[icon.name] = icon;
            allIconsDict[icon.name] = icon;
        }

        count2 = numeralIcons.Count;
        for (int i = 0; i < count2; i++)
        {
            Sprite icon = numeralIcons[i];
            numeralIconDict[icon.name] = icon;
            allIconsDict[icon.name] = icon;
        }

        // The flag reflects only the property components; building the other pools does not change
        // it.
        return newItems;
    }

    /// <summary>
    /// Returns every handed-out property component: each one is reset, hidden, re-parented to the
    /// manager and inserted at the front of its closed list. Clearing the open list inside the
    /// foreach is allowed because it changes a list value, not the dictionary being enumerated.
    /// </summary>
    public void ResetItems()
    {
        foreach (KeyValuePair<Property.Type, List<UIScenarioEditor_CompCore>> pair in openItems)
        {
            int count = pair.Value.Count;
            for (int j = 0; j < count; j++)
            {
                UIScenarioEditor_CompCore item = pair.Value[j];
                item.Reset();
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
                // For example, open [A, B, C] returned ahead of closed [D]: inserting each at
                // index 0 gives [C, B, A, D], so GetComponentItem next hands out C.
                closedItems[pair.Key].Insert(0, item);
            }
            pair.Value.Clear();
        }
    }    

    /// <summary>
    /// Hands out a component of the given type by taking the front of its closed list and recording
    /// it in the open list, so ResetItems can reclaim it. When the closed list is empty it makes a
    /// fresh copy from the definition's prefab instead, so the pool grows with demand; that new
    /// copy is parented to the manager only once ResetItems returns it.
    /// </summary>
    public UIScenarioEditor_CompCore GetComponentItem(Property.Type type)
    {
        // The type must come from definitions and Create must have run, because the read on the
        // next statement needs the key to be present.
        if (!closedItems.ContainsKey(type))
        {
            Debug.LogError("NOT CACHED - type:" + type);
        }

        List<UIScenarioEditor_CompCore> items = closedItems[type];
        if (items.Count > 0)
        {
            UIScenarioEditor_CompCore item = items[0];
            items.RemoveAt(0);
            openItems[type].Add(item);
            return item;
        }
        else
        {
            // Find returns the first definition with this type, and one exists whenever
            // closedItems has the key, since both are built from definitions.
            UIScenarioEditor_CompCore item = this.CustomInstantiate<UIScenarioEditor_CompCore>(definitions.Find((CacheItem _def) => _def.type == type).gameObject, false);
            openItems[type].Add(item);
            return item;
        }
    }

    /// <summary>
    /// Calls Reset on every lab button, including hidden ones, but deactivates and re-parents only
    /// those still active. The Reset methods that follow repeat these steps for their own pools.
    /// </summary>
    public void ResetLabButtons()
    {
        int count = labButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_LabMenuButton item = labButtons[i];
            item.Reset();
            // The activeSelf check skips hiding and re-parenting items that are already back under
            // the manager.
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetTechButtons()
    {
        int count = techButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_TechMenuButton item = techButtons[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetCountryButtons()
    {
        int count = countryButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_CountryMenuButton item = countryButtons[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetGovActionButtons()
    {
        int count = govActionButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_GovActionMenuButton item = govActionButtons[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetEventButtons()
    {
        int count = eventButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_EventMenuButton item = eventButtons[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetEventSubButtons()
    {
        int count = eventSubButtons.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_EventSubMenuButton item = eventSubButtons[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetSelectionItems()
    {
        int count = selectionItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_SelectionItem item = selectionItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetTreeCategoryItems()
    {
        int count = treeCategoryItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_TreeCategoryItem item = treeCategoryItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetTreeItems()
    {
        int count = treeItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_TreeItem item = treeItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetTechItems()
    {
        int count = techItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_TechItem item = techItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetCountryItems()
    {
        int count = countryItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_CountryItem item = countryItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetGovActionItems()
    {
        int count = govActionItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_GovActionItem item = govActionItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetDiseaseIconItems()
    {
        int count = diseaseIconItems.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_DiseaseIconItem item = diseaseIconItems[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetTechHexes()
    {
        int count = techHexes.Count;
        for (int i = 0; i < count; i++)
        {
            TechHex item = techHexes[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    public void ResetIconHolders()
    {
        int count = iconHolders.Count;
        for (int i = 0; i < count; i++)
        {
            UIScenarioEditor_IconHolder item = iconHolders[i];
            item.Reset();
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(this.transform);
            }
        }
    }

    /// <summary>
    /// Looks up the enum member's name in lower case, so disease sprites must be named in lower
    /// case to match. Returns null with a warning if Create has not registered that sprite.
    /// </summary>
    public Sprite GetDiseaseIcon(Disease.EDiseaseType diseaseType)
    {
        string id = diseaseType.ToString().ToLower();
        if (!diseaseIconDict.ContainsKey(id))
        {
            Debug.LogWarning("---Couldn't find disease icon for:" + diseaseType + ", id:" + id);
            return null;
        }

        return diseaseIconDict[id];
    }

    /// <summary>
    /// Exact, case-sensitive lookup among the scenario sprites that CreateUI registers; returns
    /// null when the name is missing.
    /// </summary>
    public Sprite GetScenarioIcon(string name)
    {
        if (!scenarioIconDict.ContainsKey(name))
        {
            Debug.LogWarning("---Couldn't find tech icon for:" + name);
            return null;
        }

        return scenarioIconDict[name];
    }

    /// <summary>
    /// Uses the enum's integer value as a list index, so hexColourIcons must be ordered to match
    /// Technology.EHexType; a value past the end of the list throws ArgumentOutOfRangeException.
    /// </summary>
    public Sprite GetHexColourIcon(Technology.EHexType hexType)
    {
        return hexColourIcons[(int)hexType];
    }

    /// <summary>
    /// Searches the merged dictionary of every registered sprite list. An unknown empty name
    /// returns null silently, while any other unknown name also logs a warning.
    /// </summary>
    public Sprite GetIcon(string name)
    {
        if (!allIconsDict.ContainsKey(name))
        {
            if (name.Length > 0)
            {
                Debug.LogWarning("---Couldn't find tech icon for:" + name);
            }
            return null;
        }

        return allIconsDict[name];
    }

    /// <summary>
    /// Marked Serializable so entries can be edited in the Unity inspector as part of definitions.
    /// </summary>
    [Serializable]
    public class CacheItem
    {
        public Property.Type type;
        public UIScenarioEditor_CompCore gameObject;
        /// <summary>
        /// Number of copies Create builds up front; GetComponentItem makes more beyond this when
        /// the closed list runs out.
        /// </summary>
        public int count;
    }
}
