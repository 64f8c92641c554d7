// Stand-in for the NGUI library: the input dispatcher on an NGUI camera.
using UnityEngine;

/// <summary>
/// Put on a Camera's object. A mouse press and release over the same collider in the camera's
/// view (its cullingMask layers) sends OnClick to that collider's GameObject.
/// </summary>
public class UICamera : MonoBehaviour
{
	private GameObject m_Pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_Pressed = HitObject();
		}
		if (Input.GetMouseButtonUp(0))
		{
			GameObject hit = HitObject();
			if (hit != null && hit == m_Pressed)
			{
				hit.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			m_Pressed = null;
		}
	}

	/// <summary>The object whose collider is under the pointer, or null.</summary>
	private GameObject HitObject()
	{
		Camera cam = GetComponent<Camera>();
		RaycastHit hit;
		if (cam == null || !cam.enabled || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cam.cullingMask))
		{
			return null;
		}
		return hit.collider.gameObject;
	}
}
