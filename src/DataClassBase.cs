/*
 * ScriptableObject base that carries a public data version number, zero by default.
 */
using UnityEngine;

public class DataClassBase : ScriptableObject {
	public int DATA_VERSION = 0;
}
