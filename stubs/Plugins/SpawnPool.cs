// Stand-in for PoolManager's SpawnPool (PathologicalGames): keeps instances of its prefabs, hands a despawned one back
// out on Spawn (or instantiates a new one) and deactivates it on Despawn.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	public List<Transform> prefabList = new List<Transform>();	// the pool's prefabs (set in the view)
	public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly List<Transform> spawned = new List<Transform>();
	readonly List<Transform> despawned = new List<Transform>();

	void Awake()
	{
		if (poolName == "") poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
		foreach (Transform prefab in prefabList) if (prefab != null) prefabs[prefab.name] = prefab;
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy()
	{
		SpawnPool pool;
		if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this) PoolManager.Pools.Remove(poolName);
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = despawned.Find(t => t != null && prefabOf[t] == prefab);
		if (inst != null) despawned.Remove(inst);
		else
		{
			inst = (Transform)Instantiate(prefab);
			// The number counts every instance this pool has made for any prefab, so after A001
			// the first B is named B002; PoolManager numbers each prefab's instances on their own.
			inst.name = prefab.name + (prefabOf.Count + 1).ToString("000");
			prefabOf[inst] = prefab;
			inst.parent = transform;
		}
		inst.position = pos;
		inst.rotation = rot;
		inst.gameObject.SetActive(true);
		spawned.Add(inst);
		inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		if (!spawned.Remove(instance))
		{
			Debug.LogWarning(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name));
			return;
		}
		instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		despawned.Add(instance);
	}
}
