using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes copies of named templates and keeps unmade ones for reuse.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static PoolManager self;

	// Matched by name.
	public List<GameObject> templates = new List<GameObject>();

	Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		self = this;
	}

	List<GameObject> getPool(string name)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(name, out pool))
		{
			pool = new List<GameObject>();
			pools[name] = pool;
		}
		return pool;
	}

	public static GameObject make(string name)
	{
		List<GameObject> pool = self.getPool(name);
		GameObject go = null;
		// Destroyed entries are dropped.
		while (go == null && pool.Count > 0)
		{
			go = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}

		if (go == null)
		{
			GameObject template = null;
			foreach (GameObject t in self.templates)
			{
				if (t != null && t.name == name)
				{
					template = t;
					break;
				}
			}
			if (template == null)
			{
				Debug.Log("PoolManager: no template named " + name);
				return null;
			}
			go = (GameObject)Instantiate(template);
			// Keeps the template's name so unMake finds the pool.
			go.name = name;
		}

		go.SetActive(true);
		return go;
	}

	public static void unMake(GameObject go)
	{
		if (go == null)
			return;
		go.SetActive(false);
		List<GameObject> pool = self.getPool(go.name);
		if (!pool.Contains(go))
			pool.Add(go);
	}
}
