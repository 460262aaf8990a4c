/*
 * Keeps a scene object inside the camera controller's floor rectangle and sets its z from where
 * its bottom point sits in that rectangle, so points lower and further left get smaller z. Start
 * orders the object once if both flags allow it. The floor number and the ordering flag are copied
 * to every SunserMulchae component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SunserMulchae : MonoBehaviour
{
	private CamJojulja m_PrivateCameraControll;
	private ObjectBottom m_PrivateBottom;

	public int m_PFloor = -1;
	public int m_Floor 
	{
		get { return m_PFloor; }
		// Every SunserMulchae on this GameObject, this one included, gets the same floor.
		set { foreach(var m in gameObject.GetComponents<SunserMulchae>()) { m.m_PFloor = value; } m_PFloor = value; }
	}

	public bool m_CanOrder = true;
	public bool m_DontUseGravityOnStart = true;

	public CamJojulja m_CameraControll 
	{
		get
		{
			if (!m_PrivateCameraControll)
				m_PrivateCameraControll = JungangJojulja._Instance.m_Camera;
			return m_PrivateCameraControll;
		}
		set
		{
			m_PrivateCameraControll = value;
		}
	}

	public ObjectBottom m_Bottom 
	{
		get
		{
			if (!m_PrivateBottom)
				m_PrivateBottom = GetComponent<ObjectBottom>();
			return m_PrivateBottom;
		}
		set
		{
			m_PrivateBottom = value;
		}
	}

	// Use this for initialization
	protected virtual void Start() 
	{
		m_CameraControll = JungangJojulja._Instance.m_Camera;
		m_Bottom = GetComponent<ObjectBottom>();
		if (m_CanOrder && m_DontUseGravityOnStart) 
		{		
			OrderObject(ZLayer.Idle);
		}
	}	

	public void OrderObject(ZLayer layer)
	{
		transform.position = GetOrderedPosition(transform.position, layer, m_Floor);
	}

	public void EnableOrder(bool enable)
	{
		foreach(var m in gameObject.GetComponents<SunserMulchae>()) { m.m_CanOrder = enable; }
		m_CanOrder = enable;
	}	

	public Vector3 GetOrderedPosition(Vector3 v, ZLayer layer, int floor) 
	{
		if (floor == -1)
		{
			// FindFloor changes m_Floor only when v lies inside the floor rectangle.
			FindFloor(v);
		}

		Vector3[] corners = GetCorners(v, m_Floor);

		v = LimitColliderBounds(v, corners);
		var existing = v;

		// The fraction is taken at the bottom point, but the returned x and y are the clamped
		// position without that offset.
		v += m_Bottom.m_Center;
		
		var percent = new Vector2((v.x - corners[0].x) / (corners[1].x - corners[0].x), (v.y - corners[0].y) / (corners[1].y - corners[0].y));
		percent = new Vector2(1 - percent.x, 1 - percent.y);

		// Example: a bottom point at the lower-left corner gives fractions (0,0), which flip to
		// (1,1), so z is -4 - 10 = -14, then five less for each layer step; the upper-right corner
		// gives 0 before the layer term.
		var result = (percent.x * -4 + percent.y * -10) - (int)layer * 5;

		return new Vector3(existing.x, existing.y, result);
	}

	public Vector3 LimitCameraBounds(Vector3 pos, Vector3[] vs)
	{
		pos.x = Mathf.Clamp(pos.x, vs[0].x, vs[1].x);
		pos.y = Mathf.Clamp(pos.y, vs[0].y, vs[1].y);
		return pos;
	}

	public Vector3 LimitColliderBounds(Vector3 pos, Vector3[] vs)
	{
		var collider = GetComponent<Collider2D>();
		if (collider == null)
			return pos;

		// The extents keep the whole collider inside: with extents.x 0.5 and a rectangle from x 0
		// to 10, x stays in 0.5..9.5. The y limits also shift by the gap between the pivot and the
		// collider center.
		pos.x = Mathf.Clamp(pos.x, vs[0].x + collider.bounds.extents.x, vs[1].x - collider.bounds.extents.x);
		pos.y = Mathf.Clamp(pos.y, 
			vs[0].y + collider.bounds.extents.y + (transform.position.y - collider.bounds.center.y), 
			vs[1].y - collider.bounds.extents.y + (transform.position.y - collider.bounds.center.y));
		return pos;
	}

	public void FindFloor(Vector3 position)
	{
		if (m_CameraControll.m_FloorRects.Contains(position))
		{
			m_Floor = m_CameraControll.m_Floor;
		}
	}

	public Vector3[] GetCorners(Vector3 position, int floor) 
	{
		return new Vector3[] 
			{ 
				new Vector3(m_CameraControll.m_FloorRects.x, m_CameraControll.m_FloorRects.y, 0), 
				new Vector3(m_CameraControll.m_FloorRects.x + m_CameraControll.m_FloorRects.width, m_CameraControll.m_FloorRects.y + m_CameraControll.m_FloorRects.height, 0) };
	} 

}
