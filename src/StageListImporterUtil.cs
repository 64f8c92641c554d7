/*
 * Holds one static read-only string constant, KEY_WORD.
 */
using UnityEngine;

internal class StageListImporterUtil
{
	public static readonly string KEY_WORD = "???????????????";
}
