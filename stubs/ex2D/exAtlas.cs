// Stand-in for the ex2D library: a sprite atlas asset (names only, no texture).
using System;
using UnityEngine;

/// <summary>
/// Atlas asset: its elements, looked up by sprite name.
/// </summary>
public class exAtlas : ScriptableObject
{
	/// <summary>One sprite of the atlas.</summary>
	[Serializable]
	public class Element
	{
		public string name;
	}

	public Element[] elements = new Element[0];

	/// <summary>Index of the element of that name, -1 if none.</summary>
	public int GetIndexByName(string name)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}
}
