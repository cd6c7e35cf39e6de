using UnityEngine;

/// <summary>
/// Base of the pooled rows of the wrapped scroll lists. The list stores the data index a row
/// shows in mRealIndex each time it refills the row; a negative index means the row is hidden.
/// </summary>
public class UIWrapContentItem : MonoBehaviour
{
	public int mRealIndex;
}
