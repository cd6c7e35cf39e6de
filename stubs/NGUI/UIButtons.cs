// Stand-in for the NGUI UI kit (UIButtonMessage, UIButton, EventDelegate, UIToggle, UISlider): plain implementation
// for running the game's scripts under .NET.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo mi = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (mi == null) return false;
		try { mi.Invoke(mTarget, null); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// Callbacks may change the list, so run over a copy.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Only OnClick, OnPress and OnRelease are acted on, because this stub has no OnHover or
	/// OnDoubleClick handler; the other triggers never send, unlike NGUI's UIButtonMessage.
	/// </summary>
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	// Sends functionName to the target (or this object), passing this object when the method takes an argument.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			for (int i = 0; i < transforms.Length; ++i)
				transforms[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A button with a collider is switched by its collider, one without by the component itself. A blank prefab's
	// button gets the collider its prefab has, so that switched off it takes no clicks.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = NGUIFind.Get<Collider>(this);
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = NGUIFind.Get<Collider>(this);
			if (col == null && EngineHost.Placeholder(gameObject)) col = gameObject.AddComponent<BoxCollider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UpdateColor(value);
		}
	}

	public void UpdateColor(bool shouldBeEnabled)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget w = NGUIFind.Get<UIWidget>(go.transform);
		// Sets the colour at once, where NGUI's button tweens to it over its duration.
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}

	void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (!mStarted)
		{
			mIsActive = !startsActive;
			mStarted = true;
			Set(startsActive);
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;

		// Switching one on in a group switches the others off.
		if (group != 0 && state)
		{
			UIToggle[] all = new UIToggle[list.size];
			for (int i = 0; i < list.size; ++i) all[i] = list[i];
			for (int i = 0; i < all.Length; ++i)
			{
				if (all[i] != this && all[i].group == group) all[i].Set(false);
			}
		}

		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		if (current == null)
		{
			UIToggle tog = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = tog;
		}
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// Only stores the value clamped to 0..1; no change delegates run, unlike NGUI's slider,
		// which calls its onChange list when the value changes.
		set { mValue = Mathf.Clamp01(value); }
	}
}
