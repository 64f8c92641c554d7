/*
 * Eases the camera toward m_Target each LateUpdate, per axis unless locked, and never lets it go
 * below y 0.
 */
using UnityEngine;

public class StageCamera : Singleton<StageCamera> {
	[SerializeField]
	private Transform m_Target;
	
	private Transform m_CacheTrans;
	private float m_CameraSpeed = 10f;

	public bool YLock;
	public bool XLock;


	protected override void Init ()
	{
		base.Init ();
		m_CacheTrans = transform;
	}

	void LateUpdate()
	{
		if (!enabled)
			return;

		var pos = m_CacheTrans.position;
	
		if (!YLock)
			pos.y = Mathf.Lerp(pos.y, m_Target.position.y, Time.deltaTime * m_CameraSpeed);

		if (!XLock)
			pos.x = Mathf.Lerp(pos.x, m_Target.position.x, Time.deltaTime * m_CameraSpeed);

		pos.y = Mathf.Max(0, pos.y);
		m_CacheTrans.position = pos;
	}
}
