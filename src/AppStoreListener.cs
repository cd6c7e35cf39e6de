/*
 * An empty Unity component with no fields and a constructor that does nothing.
 */
using UnityEngine;

public class AppStoreListener : MonoBehaviour
{
	public AppStoreListener()
	{

	}
}
