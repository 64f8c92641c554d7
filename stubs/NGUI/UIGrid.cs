// Stand-in for the NGUI library: a grid that lines up its children.
using UnityEngine;

/// <summary>
/// Lines up its active children in one row, cellWidth apart from local x 0, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	/// <summary>Set to reposition in the next Update.</summary>
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Lay(null);
	}

	/// <summary>Takes t out of the row (it stays a child) and closes the gap.</summary>
	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform)
		{
			return false;
		}
		Lay(t);
		return true;
	}

	private void Lay(Transform skip)
	{
		int x = 0;
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (t.parent == transform && t != skip && t.gameObject.activeSelf)
			{
				t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
			}
		}
	}
}
