/*
 * Holds the UI root's references to the HUD, the popup manager and the UI camera, and offers
 * static helpers that update label, slider and sprite components. The singleton is the UiManager
 * component on the scene object named UI_Root, which is added there if missing; without that
 * object, Inst returns null. On Awake it records the root object, finds the hud_ex child and the
 * camera of the cam child, and hides the HUD until EnableHud or EnableAllUi turns it back on. The
 * HUD and the popup manager are made only when CreateHud and CreatePopupManager are called.
 */
using UnityEngine;

using Puzzle;
using Puzzle.Popup;

namespace Puzzle
{
	namespace UI
	{
		public class UiManager : MonoBehaviour
		{
			//UI名
			public const string kUIRootName = "UI_Root";

			//under
			private const string UNDER = "under";

			private static UiManager inst_ = null;
			
			public static GameObject go_;

			public Hud hud_;
			public PopupManager popup_;

			public GameObject go_hud_;

			public Camera ui_camera_;

			public static UiManager Inst
			{
				get
				{
					// Resolved once; later calls return the cached component even if UI_Root is
					// replaced.
					if( inst_ == null )
					{
						GameObject go = GameObject.Find(kUIRootName); 

						if (go == null)
						{
							Debug.Log(kUIRootName + " is not exist!!");
							return null;
						}
						
						inst_ = go.GetComponent<UiManager>();
						
						if( inst_ == null )
						{
							inst_ = Common.GO.AddComponent<UiManager>(go) as UiManager;
						}
					}
							
					return inst_;
				}
			}

			/// <summary>
			/// Awake処理
			///  スクリプトが有効になる前に呼ばれる処理
			/// </summary>
			void Awake()
			{
				// 初期化
				Init();
			
				//hudのパネルを見えにくい問題の対処法
				EnableAllUi(false);

				// Init must run first, because it sets the static go_ that this lookup starts
				// from.
				ui_camera_ = go_.transform.FindChild("cam").camera;
			}

			/// <summary>
			/// 初期化
			/// </summary>
			private void Init()
			{
				go_ = gameObject;
				
				go_hud_ = Common.GO.GetChild(gameObject, "hud_ex");
			}

			public void EnableAllUi(bool enable)
			{
				EnableHud(enable);
				EnableGameUI(enable);
			}

			public void EnableHud(bool enable)
			{
				if( hud_ != null )
				{
					hud_.Enable = enable;
					// Turning the HUD on also resets it, so it shows fresh values each time it
					// reappears.
					if( enable == true ) hud_.ResetHud();
				}

				if( go_hud_ != null )
				{
					go_hud_.SetActive(enable);
				}
			}
			
			public void 	EnableGameUI(bool enable)
			{
			}
			
			/// <summary>
			/// Hudを生成する
			/// </summary>
			public void CreateHud()
			{
				hud_ = Hud.Create(gameObject);
			}

			public void InitGameUi()
			{
			}


			public void CreatePopupManager()
			{
				if( popup_ == null )
				{
					// Created once; later calls keep the existing manager.
					popup_ = PopupManager.Create();
				}
			}

			/// <summary>
		    /// UILabelの表示文字列の更新
		    /// </summary>
		    /// <param name="res">Res.</param>
		    /// <param name="text">Text.</param>
			public static void TextString(GameObject res, string text) 
			{
				// nullexception対策
				if (res != null)
				{

					UILabel label = res.GetComponent<UILabel>();
					if (label.bitmapFont == null && label.trueTypeFont == null)
					{
						// A label with no font at all gets a TrueType font looked up by its stored
						// font name.
						label.trueTypeFont = NewFont.GetFont(label.OriFontName);
					}
					label.text=text;
					
					GameObject[] childs=Common.GO.GetChilds(res);
					if(childs == null)
					{
						return;
					}
					   for (int i=0;i<childs.Length;i++)
					  {
					   GameObject go=childs[i];
					   // Only direct children named under, the shadow labels, get the same text.
					   // They borrow the main label's TrueType font when they have no font of
					   // their own.
					   if(go.name==UNDER)
					   {
					   	UILabel under = go.GetComponent<UILabel>();
					   	if (under.bitmapFont == null && under.trueTypeFont == null)
						{
							under.trueTypeFont = label.trueTypeFont;
						}
						under.text=text;
						//現状は配下の配下は考慮しない
					   }
					  }
				}
			}

			/// <summary>
			/// UILabelの表示文字列の更新
			/// </summary>
			/// <param name="res">Res.</param>
			/// <param name="shadow">If set to <c>true</c> shadow.</param>
			/// <param name="text">Text.</param>
			/// <param name="color">Color.</param>
			public static void  TextString(GameObject res,bool shadow,string text, Color color) 
			{
			   UILabel label=res.GetComponent<UILabel>();
			   label.color=new Color(color.r, color.g, color.b, color.a);
			   label.text=text;
				if(shadow)
				{
					// Needs a child named under with a UILabel when shadow is true. The shadow
					// keeps its own color.
					UILabel under = Common.GO.GetChild(res, UNDER).GetComponent<UILabel>();
					under.text  = text;
				}
			}  

			/// <summary>
			/// ゲージの表示更新
			/// </summary>
			/// <param name="res">Res.</param>
			/// <param name="value">Value.</param>
			/// <param name="isLeft">If set to <c>true</c> is left.</param>
			public static void DrawGaugeAddShadow(GameObject res, float value, bool isLeft = true)
			{
			  	UISlider[] sliders = res.GetComponents<UISlider>();
			  	foreach( var slider in sliders )
			  	{
					if (isLeft)
					{	
						slider.value = value;
					}
					else 
					{
						// For a right-filling gauge, every slider shows the remainder; for
						// example, value 0.3 gives 0.7.
						slider.value = (1f - value);
					}
			  	}
				
				GameObject gameGo= Common.GO.GetChild(res,"bar");
				
				Transform[] gTransforms = gameGo.GetComponentsInChildren<Transform>();

				foreach(Transform gTransform in gTransforms)
				{
					UISprite sprite =gTransform.gameObject.GetComponent<UISprite>();


					if(sprite !=null)
					{					
						if( isLeft == true )
						{
							// Left gauges hide these sprites only when value equals 0.010f
							// exactly. Right gauges hide them once value reaches 1, which is when
							// the reversed slider is empty. The bar object itself is also in this
							// list.
							if( value == 0.010f )
								sprite.enabled=false;
							else
								sprite.enabled=true;
						}
						else
						{
							if( value >= 1.0f )
								sprite.enabled=false;
							else
								sprite.enabled=true;
						}
					}
				}

				UISprite sp = gameGo.GetComponent<UISprite>();
				if( sp != null )
				{
					if( isLeft == true )
					{
						if( value == 0.010f )
							sp.enabled=false;
						else
							sp.enabled=true;
					}
					else
					{
						if( value >= 1.0f )
							sp.enabled=false;
						else
							sp.enabled=true;
					}
				}

				// For left gauges, the bar's own sprite is finally set by value > 0. So at exactly
				// 0.010 the child sprites stay hidden while the bar sprite is shown again.
				if( isLeft == true )
				{
					if( value > 0 )
						gameGo.GetComponent<UISprite>().enabled=true;
					else 
						gameGo.GetComponent<UISprite>().enabled=false;
				}
			}	

			/// <summary>
			/// ポップアップを手前に持ってくる処理
			/// </summary>
			public static void SetPopupLayer(GameObject res,int layer)
			{
				Transform[] gTransforms = res.GetComponentsInChildren<Transform>(true);
				
			    for(int i=0;i < gTransforms.Length;i++)
				{
					// Passing true includes inactive descendants, so children enabled later are
					// already on PopupLayer; res itself is moved too.
					gTransforms[i].gameObject.layer = LayerMask.NameToLayer("PopupLayer");
				}
			}
		}
	}
}
