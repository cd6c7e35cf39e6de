/*
 * Keeps pools of inactive GameObject instances, keyed by a string path, so they can be reused
 * instead of instantiated each time. A pool is filled either from a Resources path or from a given
 * GameObject keyed by an integer id. Spawn takes the first pooled instance, creating a new one
 * from the stored template or from Resources when the pool is empty, and Despawn puts it back.
 * SpawnObject is attached to each instance to remember which pool it belongs to. Pooled objects
 * are deactivated and parented under one shared PoolRoot object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnObject : MonoBehaviour
{
	/// <summary>
	/// Pool key this instance was spawned from; Despawn uses it to find the list to return the
	/// instance to.
	/// </summary>
	public string Path;
	public GameObject Obj;
}

public class Spawner
{
	static private GameObject PoolRoot;
	// オブジェクトプール
	static Dictionary<string, List<GameObject>> mPools = new Dictionary<string, List<GameObject>>();
	// Source objects for pools created from a GameObject, used when such a pool runs out
	static Dictionary<string, GameObject> mTemplates = new Dictionary<string, GameObject>();
	
	static public void Clear()
	{
		// Destroys only the instances currently sitting in pools. Spawned instances stay alive,
		// and the template map is left as it is.
		foreach(var pool in mPools) {
			for(int i = 0; i < pool.Value.Count; ++i) {
				Object.Destroy(pool.Value[i].gameObject);
			}
		}

		mPools.Clear();
	}

	static private void Add(GameObject go)
	{
		if(PoolRoot == null) {
			PoolRoot = new GameObject("PoolRoot");
			PoolRoot.hideFlags = HideFlags.NotEditable;
		}

		go.transform.parent = PoolRoot.transform;
		// Keeps PoolRoot at the scene root so pooled objects are not moved along with any other
		// transform.
		if(PoolRoot.transform.parent != null) {
			PoolRoot.transform.parent = null;
		}
		go.SetActive(false);
	}

	static public void Create(GameObject go, int id, int preloadAmount = 5, bool addAnimator = false)
	{
		string path = id.ToString();
		// A second Create with an id that is already present does nothing, so its preload count
		// and template are ignored.
		if(!mPools.ContainsKey(path)) {
			mTemplates[path] = go;
			// 子を作る
			List<GameObject> children = new List<GameObject>();
			for(int i = 0; i < preloadAmount; ++i) {
				GameObject obj = Object.Instantiate(go) as GameObject;
				obj.AddComponent<SpawnObject>();
				children.Add(obj);
				if(addAnimator)
				{
					NewAnimator.Get(obj);
				}
				Add(obj); // オブジェクトの親子関係を切る
			}
			mPools[path] = children;
		}
	}

	/// <summary>
	/// プールを作る
	/// プールするオブジェクトの親の下にインスタンスを配置するとスクリプトの優先度や親子関係がおかしくなる
	/// 一度親から切り離した状態で呼ぶのを推奨する
	/// </summary>
	static public void Create(string path, int preloadAmount = 5, bool addAnimator = false)
	{
		GameObject baseObj = Resources.Load(path) as GameObject;
		if(!mPools.ContainsKey(path)) {
			// 子を作る
			List<GameObject> children = new List<GameObject>();
			for(int i = 0; i < preloadAmount; ++i) {
				GameObject obj = Object.Instantiate(baseObj) as GameObject;
				obj.AddComponent<SpawnObject>();
				children.Add(obj);
				if(addAnimator)
				{
					NewAnimator.Get(obj);
				}
				Add(obj); // オブジェクトの親子関係を切る
			}
			mPools[path] = children;
		}
	}

	static public GameObject Spawn(string path, GameObject parent)
	{
		List<GameObject> pool;
		
		// プール化していなかったらプール化する。
		if (mPools.TryGetValue(path, out pool) == false) {
			// An unknown path is pooled on demand with a single preloaded instance, which this
			// call then takes.
			Create(path, 1);
		}

		if(mPools.TryGetValue(path, out pool)) {
			GameObject obj = null;
			if(pool.Count > 0) {
				// Takes from the front of the list while Despawn appends to the back, so instances
				// are reused in the order they were returned.
				obj = pool[0];
				pool.RemoveAt(0);
			}
			
			// プールが足りなければ実体生成する
			if (obj == null) {
				GameObject baseObj;
				if (!mTemplates.TryGetValue(path, out baseObj) || baseObj == null) {
					baseObj = Resources.Load(path) as GameObject;
				}
				if (baseObj != null) {
					obj = Object.Instantiate(baseObj) as GameObject;
				}
			}
			
			// それでもnullだったら何もできないからreturnする
			if (obj == null) {
				return null;
			}
				
			SpawnObject te = obj.GetComponent<SpawnObject>();
			if (te == null) {
				te = obj.AddComponent<SpawnObject>();
			}
			// A null parent leaves the object at the scene root. Position and scale are then reset
			// relative to whichever parent was set.
			if(parent != null) {
				te.transform.parent = parent.transform;
			} else {
				te.transform.parent = null;
			}
			te.transform.localPosition = Vector3.zero;
			te.transform.localScale = Vector3.one;
			obj.SetActive(true);	
			te.Path = path;
			te.Obj = obj;

			return obj;
		}
		return null;
	}

	static public GameObject Spawn(int id)
	{
		// Finds only pools made by the GameObject overload of Create; an id never passed there is
		// treated as a Resources path.
		string path = id.ToString();
		return Spawn(path, null);
	}

	/// <summary>
	/// オブジェクトをプールに戻す
	/// </summary>
	static public void Despawn(GameObject obj)
	{
		SpawnObject te = obj.GetComponent<SpawnObject>();
		// Objects not made by this pool, or whose path has no pool after Clear, are left untouched
		// and stay active.
		if (te == null) {
			return;
		}
		
		List<GameObject> pool;
		if(mPools.TryGetValue(te.Path, out pool)) {
			pool.Add(te.gameObject);
			Add(te.gameObject);
		}
	}
};
