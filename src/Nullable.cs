/*
 * Lets an instance be tested directly as a bool, giving true whenever it is not null.
 */
using UnityEngine;

public class Nullable {
	public static implicit operator bool (Nullable o)
	{
		return (o == null)? false : true;
	}
}
