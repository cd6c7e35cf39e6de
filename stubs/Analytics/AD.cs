// Stand-in for the ad and event tracking plug-in behind AD.Self: accepts each event and logs one line.
using UnityEngine;

public class AD
{
	static AD self_;

	public static AD Self
	{
		get { return self_ ?? (self_ = new AD()); }
	}

	public void FBLogin()
	{
		Debug.Log("AD.FBLogin");
	}

	public void GuestLogin()
	{
		Debug.Log("AD.GuestLogin");
	}

	public void Puchase(string item, string price)
	{
		Debug.Log(string.Format("AD.Puchase {0} at {1}", item, price));
	}

	public void StageEvent(int stage)
	{
		Debug.Log("AD.StageEvent " + stage);
	}
}
