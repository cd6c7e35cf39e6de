// The stage end popups' prefabs, rebuilt in code: components their scripts gather from the layout's children.
using UnityEngine;

namespace Player
{
	static partial class Prefabs
	{
		static void RegisterStageEnd()
		{
			// The stage clear's score gauge: a slider for the tile matching score, one for the rainbow magic bonus.
			EngineHost.Prefabs["ui/prefab_ui/popup_stageclear"] = go =>
			{
				Transform gauge = go.transform.FindChild("4_content1_stroke/score/scoregauge");
				gauge.FindChild("gauge_tile").GetComponent<UISlider>();
				gauge.FindChild("gauge_bonus").GetComponent<UISlider>();
			};
		}
	}
}
