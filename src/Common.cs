using UnityEngine;

/// <summary>
/// Input, raycast, geometry and logging helpers.
/// </summary>
public static class Common
{
	public static bool IsEscapeDown()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	/// <summary>
	/// True while the pointer is pressed; pos gets its screen position.
	/// </summary>
	public static bool GetTouchPosition(ref Vector3 pos)
	{
		if (!Input.GetMouseButton(0))
		{
			return false;
		}
		pos = Input.mousePosition;
		return true;
	}

	/// <summary>
	/// Casts the ray through the pointer (moved by offset pixels) against the layers of the mask;
	/// true on a hit, with point at the hit and phase the pointer's phase.
	/// </summary>
	public static bool GetRaycastPoint(Camera camera, int layerMask, ref Vector3 point, ref TouchPhase phase, Vector2 offset)
	{
		if (Input.GetMouseButtonDown(0))		phase = TouchPhase.Began;
		else if (Input.GetMouseButtonUp(0))		phase = TouchPhase.Ended;
		else									phase = TouchPhase.Moved;

		Vector3 screen = Input.mousePosition;
		screen.x += offset.x;
		screen.y += offset.y;

		RaycastHit hit;
		if (!Physics.Raycast(camera.ScreenPointToRay(screen), out hit, float.PositiveInfinity, layerMask))
		{
			return false;
		}
		point = hit.point;
		return true;
	}

	/// <summary>
	/// The nearest object the ray through the screen point hits within distance on the mask's
	/// layers, if its name matches (an empty name matches any); otherwise null.
	/// </summary>
	public static GameObject RaycastNearObject(Camera camera, Vector3 screenPos, float distance, string name, int layerMask)
	{
		RaycastHit hit;
		if (!Physics.Raycast(camera.ScreenPointToRay(screenPos), out hit, distance, layerMask))
		{
			return null;
		}
		GameObject obj = hit.collider.gameObject;
		if (!string.IsNullOrEmpty(name) && obj.name != name)
		{
			return null;
		}
		return obj;
	}

	/// <summary>
	/// The point of the segment a-b nearest to p.
	/// </summary>
	public static Vector3 PointSegmentPosition(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float len = Vector3.Dot(ab, ab);
		if (len <= 0f)
		{
			return a;
		}
		float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		return a + ab * t;
	}

	/// <summary>
	/// A colour from 0-255 channel values.
	/// </summary>
	public static Color GetColor(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static void Log(string message)
	{
		if (Property.debugLog) Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		if (Property.debugLog) Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		if (Property.debugLog) Debug.LogError(message);
	}
}
