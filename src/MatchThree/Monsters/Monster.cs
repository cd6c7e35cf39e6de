/*
 * Builds a monster from a shared prefab and drives its animation. Create instantiates the prefab,
 * attaches this component and fills the normal and cursed sprite renderers from the monster's
 * atlas. It then reads the monster's height from the img child's BoxCollider and adds a
 * NewAnimator. Start then plays the idle clip through that animator.
 */
using Puzzle;
using UnityEngine;

namespace MatchThree.Monsters
{
	public class Monster : MonoBehaviour
	{	
		public enum eResType
		{
			kNormal = 1,
			kCurse,
			kChange
		}

		public enum eState
		{
			kIdle = 1,
			kAttack,
			kDamage,
            kSkill,
			kNormal,
			kShadowOut,
			kChangeNormal,
			kReadyAttack
		}

		private const string path = "Puzzle_Mob/prefab/mob_npc";

		private bool is_normal_;

		private GameObject eff_res_;

		#region Variables

		public int idx_;
		private string name_;

		#endregion

		#region Monster Animator

		private NewAnimator animator_;

		#endregion

		#region Monster Resource Load

		private GameObject res_;

		#endregion

		private float height_;

		#region Monster Getter & Setter

		public float Height
		{
			get { return height_; }
		}

		#endregion

		// 생성
		public static Monster Create(string name, int idx, bool is_normal)
		{			
			GameObject res = (GameObject)Resources.Load(path);
			GameObject o = (GameObject)GameObject.Instantiate(res);
			o.name = name;
			Monster info = o.AddComponent<Monster>();
			// AddComponent runs Awake at once but Start only later, so adding the animator after
			// this call still precedes the Idle call in Start.
			info.SetSprite(name);
			info.idx_ = idx;
			info.name_ = name;
			info.is_normal_ = is_normal;
			// Height is the collider's local y size, not scaled by the transform.
			info.height_ = Common.GO.GetChild(o, "img").GetComponent<BoxCollider>().size.y;
			info.animator_ = o.AddComponent<NewAnimator>();
			return info;
		}

		void SetSprite(string name)
		{			
			string newName = NewMatch3Global.GetSpriteName(name);
			string nname1 = newName + "_0";//커스
			string nname2 = newName + "_1";//노멀
			
			SpriteRenderer s1 = Common.GO.GetChild(gameObject, "img", "norm").GetComponent<SpriteRenderer>();
			SpriteRenderer s2 = Common.GO.GetChild(gameObject, "img", "cursed").GetComponent<SpriteRenderer>();						
			s1.sortingLayerName = "+5";
			s2.sortingLayerName = "+5";

			// Both renderers come from one atlas load; the sprite with suffix _0 goes to the
			// cursed renderer and _1 to the norm renderer, and a missing name leaves that
			// renderer's prefab sprite in place.
			Sprite[] sprites = Resources.LoadAll<Sprite>(NewMatch3Global.GetAtlasName(name));
			for (int i = 0; i < sprites.Length; i++)
			{
				if (sprites[i].name == nname1)
				{
					s2.sprite = sprites[i];					
					break;
				}				
			}	

			for (int i = 0; i < sprites.Length; i++)
			{
				if (sprites[i].name == nname2)
				{
					s1.sprite = sprites[i];					
					break;
				}				
			}			
		}

		#region Monster 생명주기 함수

		/// <summary>
		/// 몬스터 초기화
		/// </summary>
		void Start()
		{						
			Idle();
		}

		/// <summary>
		/// Idle 상태로 만든다.
		/// </summary>
		public void Idle()
		{
			animator_.Play("npc_idle", false);
		}
				
		public void ChangeNormal()
		{
			animator_.Play("npc_norm", false);
		}

		/// <summary>
		/// 리소스 해제
		/// </summary>
		public void Release()
		{
			DestroyImmediate(res_);
			DestroyImmediate(gameObject);
		}

		#endregion		
	}
}
