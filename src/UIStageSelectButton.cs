using UnityEngine;

/// <summary>
/// A stage button in the lobby's list.
/// </summary>
public class UIStageSelectButton : MonoBehaviour
{
}
