/*
 * Helpers for Unity scene objects. AnimationNumCounter steps an integer from a start value to a
 * target over a duration, frame by frame in Update, and then reports the target once through a
 * MsgSender. GO is a set of static functions that create, parent, search, layer, move and edit
 * components on GameObjects. Most hierarchy searches use GetComponentsInChildren<Transform>(true),
 * so they include inactive objects and the object itself, and callers such as GetChilds remove the
 * object where it is not wanted. Several GO helpers build on each other: CreateChild uses Create
 * and SetFamilyAndNormalize, and the child lookups go through GetChilds or GetChildNotLog.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Common
{
	public class AnimationNumCounter : MonoBehaviour
	{
		private float duration_;
		public int org_num_;
		public int target_num_;
		private int add_num_;
		public int count_;
		private float delta_time_;
		private string call_function_;
		private MsgSender sender_;
		/// <summary>
		/// start_ani_ stays true while counting; send_ is raised when counting ends, so the report
		/// goes out on the following frame rather than the frame the target is reached.
		/// </summary>
		private bool start_ani_;
		private bool send_;

		/// <summary>
		/// The component is added through GO.AddComponent and only stores the sender here; nothing
		/// counts until StartAni is called.
		/// </summary>
		public static AnimationNumCounter Create(GameObject go, MsgSender sender)
		{
			AnimationNumCounter c = GO.AddComponent<AnimationNumCounter>(go) as AnimationNumCounter;
			c.Init(sender);
			return c;
		}

		private void Init(MsgSender sender)
		{
			this.sender_ = sender;
			this.delta_time_ = 0;
		}

		/// <summary>
		/// Restarts from org even if a run is in progress and clears any pending report, so only
		/// this run's target is sent.
		/// </summary>
		public void StartAni(float duration, int org, int target)
		{
			this.start_ani_ = true;
			this.send_ = false;
			this.duration_ = duration;
			this.org_num_ = org;
			this.target_num_ = target;
			this.count_ = org_num_;

			this.delta_time_ = 0;
		}

		void Update()
		{
			if (this.start_ani_)
			{
				this.delta_time_ += Time.deltaTime;
				float ratio = Mathf.Clamp01(this.delta_time_ / this.duration_);
				int diff = target_num_ - org_num_;
				// The cast truncates toward zero, e.g. org 100, target 200, duration 2 s, 0.5 s
				// elapsed: ratio 0.25, diff 100, add 25, count 125. A target below org gives a
				// negative diff and counts down.
				int add = (int)((float)diff * ratio);
				// The exact target is assigned only at ratio 1, so truncation never leaves the
				// final count short of it.
				if (ratio < 1)
				{
					this.count_ = org_num_ + add;
				}
				else
				{
					this.count_ = target_num_;
					this.start_ani_ = false;
					this.send_ = true;
				}
			}
			else if (this.send_)
			{
				this.send_ = false;
				this.sender_.Send(this.target_num_);
			}
		}
	}

	public class GO
	{
		public GameObject go_;
		public Renderer renderer_;
		public Vector3 pos_;

		public GO(GameObject go){}

		public static GameObject Create ()
		{
			return Create ("new_empty_go");
		}

		public static GameObject Create (string name)
		{
			GameObject newGO = new GameObject(name);
			return newGO;
		}

		/// <summary>
		/// The new child keeps child_name, sits at the parent's origin and has unit local scale.
		/// </summary>
		public static GameObject CreateChild(GameObject parent, string child_name)
		{
			GameObject go = Create(child_name);
			SetFamilyAndNormalize(parent, go);
			return go;
		}

		/// <summary>
		/// A null parent or child leaves the hierarchy unchanged; assigning transform.parent keeps
		/// the child's world position.
		/// </summary>
		public static void SetFamily(GameObject parent, GameObject child)
		{
			if(parent == null || child == null)
				return;
			
			child.transform.parent = parent.transform;	
		}

		/**
		 * @desc : parent의  child로 추가하고 child의 position는 parent의 position에 동일하고 scale은 1로 리셋한다.
		 */
		public static void SetFamilyAndNormalize(GameObject parent, GameObject child)
		{
			// Zero local position and unit local scale after parenting make the child share the
			// parent's origin and scale. child must not be null, and with a null parent the reset
			// still happens in the child's current space.
			SetFamily(parent, child);
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = new Vector3 (1,1,1);
		}

		public static void SetFamilyAndZeroPosition(GameObject parent, GameObject child)
		{
			SetFamily(parent, child);
			child.transform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// The name is resolved with LayerMask.NameToLayer, which gives -1 for an unknown layer
		/// name.
		/// </summary>
		public static void SetLayer(GameObject go, string name)
		{
			SetLayer(go, LayerMask.NameToLayer(name));
		}

		/// <summary>
		/// Applies the layer to go and every descendant, inactive ones included; a null go does
		/// nothing.
		/// </summary>
		public static void SetLayer(GameObject go, int layer)
		{
			if (go != null)
			{
				Transform[] go_datas = go.GetComponentsInChildren<Transform>(true);
				for (int i = 0; i < go_datas.Length; ++i)
				{
					go_datas[i].gameObject.layer = layer;
				}
			}
		}

		/**
		 * @desc : 이하의 자식 게임오브젝트를 반환한다.
		 */
		public static GameObject[] GetChilds(GameObject go)
		{
			// Returns descendants at every depth, inactive included, without go itself; go must
			// not be null.
			List<GameObject>childs = new List<GameObject>();

			Transform[] go_data = go.GetComponentsInChildren<Transform>(true);
			for(int i = 0; i < go_data.Length; ++i)
			{
				childs.Add(go_data[i].gameObject);
			}
			//자신은 제외한다.
			childs.Remove(go);

			return childs.ToArray();
		}

		/// <summary>
		/// GameObject.Find only sees active objects, so an inactive object with this name leads to
		/// a new, separate object being created.
		/// </summary>
		public static GameObject FindAndCreateItIfNotExist(string name)
		{
			GameObject go = GameObject.Find(name);
			if(go == null)
			{
				go = new GameObject(name);
			}
			return go;
		}


		/**
		 * @desc : 부모의 gameobject반환
		 */
		public static GameObject GetParent(GameObject go)
		{
			// go must have a parent, since transform.parent is null for a root object.
			return go.transform.parent.gameObject;
		}

		/// <summary>
		/// Adds T only when go has none, so repeated calls return the same component.
		/// </summary>
		public static Component AddComponentOnce<T>(GameObject go) where T : Component
		{
			Component component = go.GetComponent<T>();
			if(component == null)
			{
				return AddComponent<T>(go);
			}
			return component;
		}

		/// <summary>
		/// Returns null for a null go instead of throwing.
		/// </summary>
		public static Component AddComponent<T>(GameObject go) where T : Component
		{
			if(go == null)
			{
				return null;
			}
			Component component = go.AddComponent<T>();
			return component;
		}

		/// <summary>
		/// Removes one T from go and from each descendant, because GetGameObjectsToAll includes go
		/// itself; go must not be null, since that list is null then.
		/// </summary>
		public static void RemoveComponentsWithIncludingChild<T>(GameObject go)where T : Component
		{
			GameObject[] childs = GetGameObjectsToAll(go);
			foreach(GameObject child in childs)
			{
				RemoveComponent<T>(child);
			}	
		}

		/// <summary>
		/// Only the first T on the object is removed, and DestroyImmediate removes it at once
		/// instead of at the end of the frame.
		/// </summary>
		public static void RemoveComponent<T>(GameObject go) where T : Component
		{
			Component remove_component = GetComponent<T>(go);
			if(remove_component != null)
				Object.DestroyImmediate(remove_component);
		}

		/// <summary>
		/// Logs and returns null both for a null go and for a missing component.
		/// </summary>
		public static Component GetComponent<T>(GameObject go) where T : Component
		{
			if(go == null)
			{
				Debug.Log("go is null");
				return null;
			}
			
			Component component = go.GetComponent<T>();
			if(component == null)
			{
				Debug.Log("compent is not contains - " + typeof(T).ToString());
			}
			return component;
		}

		/// <summary>
		/// The child is found by name at any depth, first match, go itself included.
		/// </summary>
		public static Component GetComponentAtChild<T>(GameObject go, string child_name) where T : Component
		{
			GameObject child = GetChild(go, child_name);
			if(child == null)
			{
				return null;
			}
			return child.GetComponent<T>();
		}

		/// <summary>
		/// Collects at most one T per object, the first found, from go and all its descendants.
		/// </summary>
		public static Component[] GetComponentsWithIncludingChild<T>(GameObject go) where T : Component
		{
			List<T> components = new List<T>();
			GameObject[] childs = GetGameObjectsToAll (go);
			foreach (GameObject child in childs)
			{
				T t = child.GetComponent<T>();
				if(t != null)
				{
					components.Add(t);
				}
			}
			return components.ToArray();
		}

		/// <summary>
		/// Unlike GetChilds, the result keeps go itself; a null go gives null rather than an empty
		/// array.
		/// </summary>
		public static GameObject[] GetGameObjectsToAll(GameObject go)
		{
			if(go == null)
			{
				return null;
			}
			//서브 게임오브젝트들도 첨부터 작업을 할때 검색해 주도록 수정함
			Transform[] go_data = go.GetComponentsInChildren<Transform> (true);
			List<GameObject>gos = new List<GameObject> ();
			foreach (Transform t in go_data)
			{
				gos.Add(t.gameObject);
			}
			return gos.ToArray ();
		}

		/**
		 * @desc : 하나의 계층까지만 GetChilds로 반환한다.
		 */
		public static GameObject[] GetChildsByOneStep(GameObject go)
		{
			// Keeps only direct children by filtering every descendant on its parent, and returns
			// null rather than an empty array when there are none.
			List<GameObject> childs = new List<GameObject>();
			var gos = GetChilds(go);
			foreach(var g in gos)
			{
				if(g.transform.parent != null && g.transform.parent.gameObject == go)
				{
					childs.Add(g);
				}
			}

			if(childs.Count == 0)
			{
				return null;
			}
			return childs.ToArray();
		}

		/// <summary>
		/// Like the overload above but also requires an exact name match; several children with the
		/// same name are all returned, and null is returned when none match.
		/// </summary>
		public static GameObject[] GetChildsByOneStep(GameObject go, string name)
		{
			List<GameObject> childs = new List<GameObject>();
			var gos = GetChilds(go);
			foreach(var g in gos)
			{
				if(g.transform.parent != null && g.transform.parent.gameObject == go && g.name == name)
				{
					childs.Add(g);
				}
			}
			
			if(childs.Count == 0)
			{
				return null;
			}
			return childs.ToArray();
		}

		/// <summary>
		/// Follows a path of names, each step searching at any depth below the previous result,
		/// e.g. ("panel", "icon") finds the first "icon" under the first "panel". Stops with null
		/// at the first miss; with no names, go itself is returned.
		/// </summary>
		public static GameObject GetChild(GameObject go, params string[] child_names)
		{
			GameObject child = go;
			foreach(string child_name in child_names)
			{
				child = GetChild(child, child_name);
				if(child == null)
				{
					break;
				}
			}
			return child;
		}

		public static GameObject GetChild(GameObject go, string child_name)
		{
			GameObject child = GetChildNotLog(go, child_name);
			return child;
		}

		/// <summary>
		/// Returns the first object with the name in depth order, go itself included; go must not
		/// be null.
		/// </summary>
		public static GameObject GetChildNotLog(GameObject go, string child_name)
		{
			Transform[] go_data = go.GetComponentsInChildren<Transform>(true);
			foreach(Transform tr in go_data)
			{
				if(tr.gameObject.name == child_name) 
				{
					return tr.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the names of go's ancestors down to go's parent, each followed by '/', stopping
		/// at parent or at the root; go's own name is not included. For hierarchy A/B/C with go C
		/// and parent A the result is "A/B/". With include_parent_name false, parent.name.Length +
		/// 1 characters are removed from the front, giving "B/". The result is empty when go is
		/// null or has no parent.
		/// </summary>
		public static string GetParentPath(GameObject parent, GameObject go, bool include_parent_name = true)
		{
			if(go == null)
			{
				return string.Empty;
			}
			
			if(go.transform.parent == null)
			{
				return string.Empty;
			}

			StringBuilder path = new StringBuilder();
			GameObject cur_go = go;
			while(true)
			{
				if(cur_go.transform.parent == null || parent == cur_go)
				{
					string str = path.ToString();
					if(include_parent_name == false)
					{
						str = str.Remove(0, parent.name.Length + 1);
					}
					return str;
				}
				path.Insert(0, cur_go.transform.parent.name + "/" );
				cur_go = cur_go.transform.parent.gameObject;
			}
		}

		public static void SetScale(GameObject go, Vector3 scale)
		{
			go.transform.localScale = scale;
		}
	
		/// <summary>
		/// Each PositionTo method changes one local axis and returns the resulting local position.
		/// </summary>
		public static Vector3 PositionToX(GameObject go, float x)
		{
			Vector3 pos = go.transform.localPosition;
			pos.x = x;
			go.transform.localPosition = pos;
			return pos;
		}
	
		public static Vector3 PositionToY(GameObject go, float y)
		{
			Vector3 pos = go.transform.localPosition;
			pos.y = y;
			go.transform.localPosition = pos;
			return pos;
		}
	
		public static Vector3 PositionToZ(GameObject go, float z)
		{
			Vector3 pos = go.transform.localPosition;
			pos.z = z;
			go.transform.localPosition = pos;
			return pos;
		}
	
		/// <summary>
		/// A null go is left alone and the zero vector is returned.
		/// </summary>
		public static Vector3 PositionToXY(GameObject go, float x, float y)
		{
			if(go == null)
			{
				return new Vector3(0,0,0);
			}
			
			Vector3 pos = go.transform.localPosition;
			pos.x = x;
			pos.y = y;
			go.transform.localPosition = pos;
			return pos;
		}
	
		/// <summary>
		/// Offsets the local x and y by the given amounts rather than setting them.
		/// </summary>
		public static Vector3 AddPositionToXY(GameObject go, float x, float y)
		{
			if(go == null)
			{
				return new Vector3(0,0,0);
			}
			
			Vector3 pos = go.transform.localPosition;
			pos.x += x;
			pos.y += y;
			go.transform.localPosition = pos;
			return pos;
		}
	
		public static Vector3 PositionToXY(GameObject go, Vector2 pos)
		{
			return PositionToXY(go, pos.x, pos.y);
		}
	
		/**
		 * @desc : boxcollider추가
		 */
		public static BoxCollider AddBoxCollider(GameObject go)
		{
			// A collider is added only when none exists, and null is returned if one is already
			// present. Its size is taken from the renderer's world-space bounds when the object
			// has a renderer.
			if(go.GetComponent<BoxCollider>() == null)
			{
				BoxCollider BC = GO.AddComponent<BoxCollider>(go) as BoxCollider;
				if(go.renderer != null)
				{
					Bounds bound = go.renderer.bounds;
					BC.size = bound.size;
				}
				return BC;
			}
			return null;
		}
		
		/**
		 * @desc : child들을 모두 제거한다.
		 */
		public static void RelaseChilds(GameObject go)
		{
			// Destroys only the direct children, each immediately; their own descendants are
			// destroyed with them.
			var childs = GetChildsByOneStep(go);
			if(childs != null)
			{
				foreach(GameObject child in childs)
				{
					Object.DestroyImmediate(child);
				}
			}
		}

		/// <summary>
		/// Sets renderQueue on every material of each MeshRenderer found under res; without
		/// includeInactive, inactive renderers are skipped.
		/// </summary>
		public static void SetRendererQueue( GameObject res, int value )
		{
			MeshRenderer[] meshes = res.GetComponentsInChildren<MeshRenderer>();
			foreach( MeshRenderer mesh in meshes )
			{
				foreach( Material mat in mesh.materials )
				{
					mat.renderQueue = value;
				}
			}
		}

		/// <summary>
		/// Adds value to each material's current queue, so two calls add it twice.
		/// </summary>
		public static void AddRendererQueue( GameObject res, int value )
		{
			MeshRenderer[] meshes = res.GetComponentsInChildren<MeshRenderer>();
			foreach( MeshRenderer mesh in meshes )
			{
				foreach( Material mat in mesh.materials )
				{
					mat.renderQueue += value;
				}
			}
		}
   }
}
