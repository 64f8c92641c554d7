/*
 * Makes a piece tumble off the board. On entry it picks spin, sideways and upward speeds of 100 to
 * 200 and a random side. Each frame it spins and drifts the cached transform while rising gravity
 * bends it downward.
 */
using UnityEngine;

public class PieceBase_Fall : State<PieceBase> {
	Transform	m_Transform;
	bool		m_FallLeft;
	float		m_AngleSpeed;
	float		m_VectorSpeed;
	float		m_Gravity;
	float		m_Velocity;

	public override void OnEnter() {
		m_Transform		= Owner.CacheTrans;
		m_AngleSpeed	= Random.Range(100.0f,200.0f);
		m_VectorSpeed	= Random.Range(100.0f,200.0f);
		m_Velocity		= Random.Range(100.0f,200.0f);
		m_Gravity		= 0.0f;
		// The integer Random.Range excludes its maximum, so this yields 0 or 1, an even chance of
		// each side.
		if ( Random.Range(0,2) <= 0 ) {
			m_FallLeft = true;
		} else {
			m_FallLeft = false;
		}
	}

	public override void OnExit() {
	}

	void Update () {
		Vector3 pos = m_Transform.localPosition;
		Vector3 angle = m_Transform.localRotation.eulerAngles;
		
		if ( m_FallLeft ) {
			angle.z -= m_AngleSpeed * Time.deltaTime;
			pos.x -= m_VectorSpeed * Time.deltaTime;
		} else {
			angle.z += m_AngleSpeed * Time.deltaTime;
			pos.x += m_VectorSpeed * Time.deltaTime;
		}
		pos.y  += m_Velocity * Time.deltaTime;
		// Gravity grows by 50 per second but is subtracted once per frame, so the pull speeds up
		// over time and depends on frame rate.
		m_Velocity -= m_Gravity;
		m_Gravity += 50 * Time.deltaTime;
		
		m_Transform.localPosition = pos;
		m_Transform.localRotation = Quaternion.Euler( angle );
	}
}
