/*
 * Loads prefabs from Unity Resources folders, instantiates them, optionally parents the copy, and
 * reports the outcome through eResult.
 */
using UnityEngine;

namespace Common {
	public class Res
	{
		public enum eResult
		{
			kNone = 0,
			kOK,
			kErrorLoadPrefab,
			kError,
		}

		/// <summary>
		/// Receives the outcome of the overload with no out parameter, so it only reflects the
		/// latest such call.
		/// </summary>
		public static eResult result_ = eResult.kNone;

		/**
		 * @desc : resources이하의 경로를 가지고 객체를 생성 후 parent의 child로 추가해 준다.
		 */
		public static GameObject LoadInstantiate(GameObject parent, string path, out eResult result)
		{
			GameObject go = LoadInstantiate (path, out result);
			if (go != null)
			{
				GO.SetFamily (parent, go);
			}
			return go;
		}

		public static GameObject LoadInstantiateAndNormalize(GameObject parent, string path, out eResult result)
		{
			GameObject go = LoadInstantiate (path, out result);

			// Instantiate appends "(Clone)"; the last seven characters are cut, e.g.
			// "top_rainbow(Clone)" becomes "top_rainbow". A null parent skips parenting.
			if (go != null && go.name.Contains ("(Clone)"))
			{
				go.name = go.name.Remove (go.name.Length - "(Clone)".Length);
			}
			if (go != null && parent != null)
			{
				GO.SetFamilyAndNormalize (parent, go);
			}
			return go;
		}

		public static GameObject LoadInstantiate(string path)
		{
			return LoadInstantiate(path, out result_);
		}

		public static GameObject LoadInstantiate(string path, out eResult result)
		{
			GameObject resource = Resources.Load (path) as GameObject;
			// kOK is set first and replaced by kErrorLoadPrefab when the path has no asset or the
			// asset is not a GameObject.
			result = eResult.kOK;

			if (resource == null)
			{
				result = eResult.kErrorLoadPrefab;
				return null;
			}

			GameObject copy = Object.Instantiate (resource) as GameObject;
			return copy;
		}

		/// <summary>
		/// Returns the prefab asset itself without instantiating it; a failure is logged with the
		/// path.
		/// </summary>
		public static GameObject LoadPrefab(string path)
		{
			GameObject resource = Resources.Load (path) as GameObject;
			if(resource == null)
			{
				Debug.Log("fail : " + path);
                return null;
			}
			return resource;
		}
   }
}
