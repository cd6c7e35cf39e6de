/*
 * Animates a crystal reward flying from where it was created to the HUD crystal counter, and
 * credits it on arrival. Create builds it in the idle animation. Get plays a pickup animation
 * whose end starts a Bezier move. Update advances the curve each frame, then adds the amount, runs
 * the callback and destroys the object.
 */
using System.Collections.Generic;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
	public class MovingCrystal : MonoBehaviour
	{
		private enum eState
		{
			eIdle,
			eMove,
			eMoveDone
		}

		private Common.Bezier move_bezier_;

		private NewAnimator animator_;

		/// <summary>
		/// Crystals credited on arrival and shown on the amount label.
		/// </summary>
		private int mAmount;

		private eState state_;

		private List<Vector3> path_ = new List<Vector3>();

		private System.Action mCallback;

		/// <summary>
		/// Reuses a MovingCrystal already on the prefab or adds one.
		/// </summary>
		public static MovingCrystal Create(GameObject parent, Vector3 localPos, int amount)
		{
			GameObject gameObject = Object.Instantiate(Resources.Load("UI/prefab_parts/obj_freecrystal")) as GameObject;
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = localPos;
			gameObject.transform.localScale = Vector3.one;
			MovingCrystal movingCrystal = Common.GO.GetComponent<MovingCrystal>(gameObject) as MovingCrystal;
			if (movingCrystal == null)
			{
				movingCrystal = (Common.GO.AddComponent<MovingCrystal>(gameObject) as MovingCrystal);
			}
			movingCrystal.mAmount = amount;
			UiManager.TextString(Common.GO.GetChild(gameObject, "amount"), amount.ToString());
			movingCrystal.animator_ = NewAnimator.Get(gameObject);
			movingCrystal.Idle();
			return movingCrystal;
		}

		private void Start()
		{
			state_ = eState.eIdle;
		}

		public void Idle()
		{
			animator_.Play("clearcrystal_idle", false);
		}

		/// <summary>
		/// Activates the object; the move starts only when the get animation ends.
		/// </summary>
		public void Get(System.Action callback = null)
		{
			base.gameObject.SetActive(true);
			mCallback = callback;
			animator_.Play("clearcrystal_get", false);
			animator_.SetEndCallback(delegate
			{
				Move(GetCrystalPath());
			});
		}

		/// <summary>
		/// Four control points at z -1: the start, a point 0.5 to its right, and the HUD crystal
		/// position twice.
		/// </summary>
		private List<Vector3> GetCrystalPath()
		{
			Vector3 position = base.gameObject.transform.position;
			Vector3 vector = UiManager.Inst.hud_.CrystalPos();
			return new List<Vector3>
			{
				new Vector3(position.x, position.y, -1f),
				new Vector3(position.x + 0.5f, position.y, -1f),
				new Vector3(vector.x, vector.y, -1f),
				new Vector3(vector.x, vector.y, -1f)
			};
		}

		private void Update()
		{
			if (state_ == eState.eMove && move_bezier_ != null)
			{
				move_bezier_.Update();
				base.gameObject.transform.position = move_bezier_.Pos;
				if (move_bezier_.IsEnd())
				{
					state_ = eState.eMoveDone;
					// The HUD animates from the current count before the amount is added to the
					// user data.
					UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, mAmount);
					NewUserData.IncreaseCrystal(mAmount);
					if (mCallback != null)
					{
						mCallback();
					}
					Object.DestroyImmediate(base.gameObject);
					Object.Destroy(this);
				}
			}
		}

		/// <summary>
		/// True only after arrival, and the object is destroyed in that same Update.
		/// </summary>
		public bool IsArrived()
		{
			return state_ == eState.eMoveDone;
		}

		private void Move(List<Vector3> path)
		{
			state_ = eState.eMove;
			animator_.Play("clearcrystal_moving", false);
			base.gameObject.transform.position = path[0];
			move_bezier_ = new Common.Bezier(0.05f, path);
		}
	}
}
