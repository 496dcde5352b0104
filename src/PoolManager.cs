using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Pools of reused objects, one per marker component (Coin, Gas, WorldObject): the pool of T makes
/// copies of the first of mPrefabs carrying T. The scene holds one with the prefabs set.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public delegate void OnCreate(GameObject inGameObject);

	/// <summary>
	/// Destroyed objects are deactivated and kept under the manager until Create takes them again.
	/// </summary>
	public class Pool
	{
		private PoolManager			mManager;
		private GameObject			mPrefab;
		private List<GameObject>	mFree = new List<GameObject>();

		public Pool(PoolManager inManager, GameObject inPrefab)
		{
			mManager	= inManager;
			mPrefab		= inPrefab;
		}

		public PoolRequest Request()
		{
			return new PoolRequest(this);
		}

		public GameObject Create(OnCreate inOnCreate)
		{
			GameObject aGameObject;
			if(mFree.Count > 0)
			{
				aGameObject = mFree[mFree.Count - 1];
				mFree.RemoveAt(mFree.Count - 1);
			}
			else
			{
				aGameObject = (GameObject)Instantiate(mPrefab);
			}

			aGameObject.SetActive(true);
			if(inOnCreate != null)
				inOnCreate(aGameObject);
			return aGameObject;
		}

		public void Destroy(GameObject inGameObject)
		{
			inGameObject.SetActive(false);
			inGameObject.transform.parent = mManager.transform;
			mFree.Add(inGameObject);
		}
	}

	/// <summary>
	/// One use of a pool: set what to do with the object, then Create it, or hand one back.
	/// </summary>
	public class PoolRequest
	{
		private Pool		mPool;
		private OnCreate	mOnCreate;

		public PoolRequest(Pool inPool)
		{
			mPool = inPool;
		}

		public PoolRequest SetOnCreate(OnCreate inOnCreate)
		{
			mOnCreate = inOnCreate;
			return this;
		}

		public GameObject Create()
		{
			return mPool.Create(mOnCreate);
		}

		public void Destroy(GameObject inGameObject)
		{
			mPool.Destroy(inGameObject);
		}
	}

	public static PoolManager Instance;

	public GameObject[] mPrefabs;

	private Dictionary<Type, Pool> mPools = new Dictionary<Type, Pool>();

	private void Awake()
	{
		Instance = this;
	}

	public Pool GetClass<T>() where T : Component
	{
		Pool aPool;
		if(!mPools.TryGetValue(typeof(T), out aPool))
		{
			foreach(GameObject aPrefab in mPrefabs)
			{
				if(aPrefab.GetComponent<T>() != null)
				{
					aPool = new Pool(this, aPrefab);
					break;
				}
			}
			mPools[typeof(T)] = aPool;
		}
		return aPool;
	}
}
