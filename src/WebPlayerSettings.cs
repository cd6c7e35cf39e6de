using UnityEngine;

// 웹캔버스가 아닌 경우나 페이스북 에디터에서 작업하는 경우를 위해 특정 값들을 셋팅해 놓은 스크립트
// 특히 캔버스 사이즈를 게임내에서 실시간 변경하기 위해 값들을 세팅해놨고 변경이 가능하게 해놨다.

public class WebPlayerSettings
{
	/// <summary>
	/// Lazily created on first access of Inst and never reset, so every caller shares one set of
	/// canvas sizes.
	/// </summary>
	private static WebPlayerSettings inst_;
	public static WebPlayerSettings Inst
	{
		get
		{
			if (inst_ == null)
				inst_ = new WebPlayerSettings();

			return inst_;
		}
	}

	#region 유니티 내부에서 사용하는 캔버스 사이즈를 나타내는 변수

	/// <summary>
	/// Internal canvas size; 480x854 keeps a 9:16 portrait ratio.
	/// </summary>
	private int unity_width_ = 480;
	public int UnityWidth
	{
		get 
		{
			return unity_width_;
		}

		set 
		{
			unity_width_ = value;
		}
	}

	private int unity_height_ = 854;
	public int UnityHeight
	{
		get 
		{
			return unity_height_;
		}

		set 
		{
			unity_height_ = value;
		}
	}

	#endregion


	#region 실제 화면에 표시되는 캔버스 사이즈

	private int real_width_ = 480;
	
	private int real_height_ = 854;

	#endregion


	public void InitWebCanvas()
	{
	}

	/// <summary>
	/// 적절한 페이스북 웹캔버스 사이즈를 선택하도록 한다.
	/// </summary>
	public void SetFacebookWebCanvasSizeForDefalut()
	{
		Resolution cr = Screen.currentResolution;
		if (cr.height < 854)
		{
			// Below 854 px of screen height the canvas shrinks: width is height * 0.5625 (9/16),
			// then both sides are scaled by 0.8. For a 768-high screen, width is 432 and the
			// canvas is set to 345x614.
			int adjust_width = (int)(cr.height * 0.5625f);
			this.SetFacebookWebCanvasSize((int)(adjust_width * 0.8f), (int)(cr.height * 0.8f));
		}
		else
		{
			this.SetFacebookWebCanvasSize(unity_width_,  unity_height_);
		}
	}

	/// <summary>
	/// Sets the facebook web canvas size.
	/// </summary>
	/// <param name="w">W.</param>
	/// <param name="h">H.</param>
	public void SetFacebookWebCanvasSize(int w, int h)
	{
		// Stores the size only; nothing shown here pushes it to the page or the screen.
		real_width_ = w;
		real_height_ = h;
	}

	public void SetFacebookBanner()
	{
	}
}
