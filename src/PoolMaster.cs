/*
 * Reuses effect instances by PoolType. SpawnItem takes a free instance of the type and places and
 * reactivates it. If none is free, it instantiates _prefabs[(int)type] and records the new
 * instance. DespawnItem deactivates an item and returns it to its free list if this pool created
 * it. PoolClear destroys every recorded instance and empties all three collections. _prefabs must
 * be ordered by PoolType value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of effects: the scene's pool holds a prefab for each PoolType.
/// </summary>
public class PoolMaster : MonoBehaviour
{
	static PoolMaster _inst;

	// 按PoolType排列的预制体
	[SerializeField]
	GameObject[] _prefabs = new GameObject[0];

	List<Transform> _spawned = new List<Transform>();
	Dictionary<PoolType, List<Transform>> _free = new Dictionary<PoolType, List<Transform>>();
	Dictionary<Transform, PoolType> _types = new Dictionary<Transform, PoolType>();

	void Awake()
	{
		_inst = this;
	}

	public static PoolMaster GetInstance()
	{
		if (_inst == null)
		{
			// AddComponent runs Awake, which sets _inst before the return.
			new GameObject("PoolMaster").AddComponent<PoolMaster>();
		}
		return _inst;
	}

	public Transform SpawnItem(PoolType type, Vector3 pos, Quaternion rot)
	{
		List<Transform> free;
		if (_free.TryGetValue(type, out free))
		{
			// Destroyed instances compare equal to null and are dropped.
			free.RemoveAll(t => t == null);
			if (free.Count > 0)
			{
				Transform item = free[0];
				free.RemoveAt(0);
				item.position = pos;
				item.rotation = rot;
				item.gameObject.SetActive(true);
				return item;
			}
		}
		Transform spawned = Instantiate(_prefabs[(int)type], pos, rot).transform;
		_spawned.Add(spawned);
		_types[spawned] = type;
		return spawned;
	}

	public void DespawnItem(Transform item)
	{
		item.gameObject.SetActive(false);
		PoolType type;
		if (!_types.TryGetValue(item, out type))
		{
			// Items not created by this pool are only deactivated.
			return;
		}
		if (!_free.ContainsKey(type))
		{
			_free[type] = new List<Transform>();
		}
		_free[type].Add(item);
	}

	public void PoolClear()
	{
		foreach (Transform item in _spawned)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		_spawned.Clear();
		_free.Clear();
		_types.Clear();
	}
}
