/*
 * Keeps type-keyed pools of AssetPoolItem clones under this object. CreateCache must run once
 * first: it builds one pool per configured prefab and fills it with initialCount inactive clones.
 * Get<T> moves an item from the available list to the taken list, cloning a new one when none is
 * free. Reset<T>, ResetItems<T> and ResetEverything deactivate taken items, parent them back to
 * the manager and return them to the available list. Pools are keyed by the prefab's runtime type,
 * so each prefab type may be listed only once and T must be exactly that type.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AssetPoolManager : MonoBehaviour
{
	[System.Serializable]
	public class AssetListItem
	{
		public AssetPoolItem prefab;
		public int initialCount;
	}

	[System.Serializable]
	public class AssetItemPool<T> where T : AssetPoolItem
	{
		public T prefab;
		public int initialCount;
		public List<T> availablePool = new List<T>();
		public List<T> takenPool = new List<T>();
	}

	public static AssetPoolManager instance;

	public List<AssetListItem> items;
	public Dictionary<System.Type, AssetPoolItem> prefabDict = new Dictionary<System.Type, AssetPoolItem>();
	public Dictionary<System.Type, AssetItemPool<AssetPoolItem>> poolDict = new Dictionary<System.Type, AssetItemPool<AssetPoolItem>>();

	//---------------------------------------------------------------------------------------//
	private void Awake()
	{
		instance = this;
	}

	public void CreateCache()
	{
		// A second call throws instead of adding duplicate keys.
		if (poolDict.Count > 0)
		{
			throw new System.Exception("Cache has already been created");
		}

		for (int a = 0, count = items.Count; a < count; a++)
		{
			AssetListItem assetListItem = items[a];
			System.Type itemType = assetListItem.prefab.GetType();
			AssetItemPool<AssetPoolItem> assetItemPool = new AssetItemPool<AssetPoolItem>();

			for (int c = 0; c < assetListItem.initialCount; c++)
			{
				AssetPoolItem item = this.CustomInstantiate(assetListItem.prefab, false);
				item.transform.SetParent(transform);
				assetItemPool.availablePool.Add(item);
			}

			// Dictionary.Add throws if two entries share a prefab type.
			prefabDict.Add(itemType, assetListItem.prefab);
			poolDict.Add(itemType, assetItemPool);
		}
	}

	private T AddItem<T>() where T : AssetPoolItem
	{
		AssetPoolItem prefab = prefabDict[typeof(T)];
		T item = this.CustomInstantiate((T)prefab, false);
		item.gameObject.transform.SetParent(transform);
		poolDict[typeof(T)].availablePool.Add(item);

        return item;
	}

	public T Get<T>() where T : AssetPoolItem
	{
		AssetItemPool<AssetPoolItem> assetPool = poolDict[typeof(T)];

		// An empty pool grows by one. AddItem puts the new clone at index 0 of the empty list, so
		// the next line takes it.
		if (assetPool.availablePool.Count == 0)
		{
			AddItem<T>();
		}
		// Items are handed out inactive, and callers enable them, for example through
		// AssetPoolItem.Activate(parent).
		T item = (T)assetPool.availablePool[0];
		assetPool.availablePool.RemoveAt(0);
		assetPool.takenPool.Add(item);
        return item;
	}

	public void Reset<T>(T item) where T : AssetPoolItem
	{
		// Looked up by runtime type, which matches the keys CreateCache built.
		AssetItemPool<AssetPoolItem> assetPool = poolDict[item.GetType()];

		ResetItem(item);
		assetPool.takenPool.Remove(item);
		assetPool.availablePool.Add(item);
	}

	public void ResetItems<T>() where T : AssetPoolItem
	{
		AssetItemPool<AssetPoolItem> assetPool = poolDict[typeof(T)];

		for (int a = 0, count = assetPool.takenPool.Count; a < count; a++)
		{
			AssetPoolItem item = assetPool.takenPool[a];
			ResetItem(item);
			assetPool.availablePool.Add(item);
		}
		assetPool.takenPool.Clear();
	}

	private void ResetItem(AssetPoolItem item)
	{
		item.Deactivate();
		item.transform.SetParent(transform);
	}

	public void ResetEverything()
	{
		foreach (KeyValuePair<System.Type, AssetItemPool<AssetPoolItem>> pair in poolDict)
		{
			for (int a = 0, count = pair.Value.takenPool.Count; a < count; a++)
			{
				AssetPoolItem item = pair.Value.takenPool[a];
				ResetItem(item);
				pair.Value.availablePool.Add(item);
			}
			pair.Value.takenPool.Clear();
		}
	}
}
