using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed set of copies of one prefab, one pool per prefab. The copies are made on the first request
/// (prepareCount of them, inactive); GetInstance hands out an inactive one, active under the given parent,
/// or null when all are in use. A copy goes back to the pool by deactivating itself.
/// </summary>
public class Pool
{
	static Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();

	GameObject prefab;
	List<GameObject> instances;

	public int prepareCount { get; set; }

	Pool(GameObject prefab)
	{
		this.prefab = prefab;
		prepareCount = 1;
	}

	public static Pool GetObjectPool(GameObject prefab)
	{
		Pool pool;
		if (!pools.TryGetValue(prefab, out pool) || pool.instances != null && pool.instances.Exists(i => i == null))
		{
			pool = new Pool(prefab);
			pools[prefab] = pool;
		}
		return pool;
	}

	public GameObject GetInstance(Transform parent)
	{
		if (instances == null)
		{
			instances = new List<GameObject>();
			for (int i = 0; i < prepareCount; ++i)
			{
				GameObject obj = (GameObject)Object.Instantiate(prefab);
				obj.SetActive(false);
				instances.Add(obj);
			}
		}
		foreach (GameObject obj in instances)
		{
			if (obj.activeSelf) continue;
			obj.transform.parent = parent;
			obj.SetActive(true);
			return obj;
		}
		return null;
	}
}
