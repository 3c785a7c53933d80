/*
 * Reuses instances of a prefab under one parent: GetItem takes the oldest recycled item and
 * reactivates it, or instantiates a new one when none is free; RecycleItem deactivates an item and
 * queues it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool<T> where T : MonoBehaviour
{
	public readonly GameObject prefab;
	public readonly RectTransform parent;
	public readonly List<T> pool = new List<T>();

	public ObjectPool(GameObject prefab, RectTransform parent)
	{
		if (null == prefab)
		{
			UnityEngine.Debug.LogError("Prefab cannot be null");
		}
		this.prefab = prefab;
		this.parent = parent;
	}

	public T GetItem()
	{
		T item;

		if (pool.Count > 0)
		{
			item = pool[0];
			pool.RemoveAt(0);
			item.gameObject.SetActive(true);
		}
		else
		{
			item = GameObject.Instantiate(prefab).GetComponent<T>();
			// false keeps the prefab's local layout under the parent.
			item.transform.SetParent(parent, false);
		}

		return item;
	}

	public void RecycleItem(T item)
	{
		if (null == item)
			return;

		pool.Add(item);
		item.gameObject.SetActive(false);
	}
}
