/*
 * Extension methods that pass each call and its arguments straight to Common.GO or NguiExtendUtils
 * and hand back their result, so both call forms behave alike.
 */
using UnityEngine;

namespace NGUI_Extend
{
	/// <summary>
	/// The Common.GO and NguiExtendUtils helpers called on the GameObject itself, e.g.
	/// res_.GetChild("btn_close") for Common.GO.GetChild(res_, "btn_close").
	/// </summary>
	public static class GameObjectExtend
	{
		static public GameObject GetChild(this GameObject go, string child_name)
		{
			return Common.GO.GetChild(go, child_name);
		}

		/// <summary>
		/// A call with one name binds to the single-string overload above, not this params one.
		/// </summary>
		static public GameObject GetChild(this GameObject go, params string[] child_names)
		{
			return Common.GO.GetChild(go, child_names);
		}

		static public void SetFamilyAndNormalize(this GameObject parent, GameObject child)
		{
			Common.GO.SetFamilyAndNormalize(parent, child);
		}

		/// <summary>
		/// Returns Component, not T, so callers cast to use T's members.
		/// </summary>
		static public Component AddComponentOnce<T>(this GameObject go) where T : Component
		{
			return Common.GO.AddComponentOnce<T>(go);
		}

		static public Vector3 PositionToY(this GameObject go, float y)
		{
			return Common.GO.PositionToY(go, y);
		}

		static public void ChangeUIDepth(this GameObject go, int depth)
		{
			NguiExtendUtils.ChangeUIDepth(go, depth);
		}
	}
}
