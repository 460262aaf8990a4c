using UnityEngine;

/// <summary>
/// Reads the mouse (slot 0) and the touches (slots 1 and on) each frame. A press on a collider
/// calls ActionDown on every enabled BaneungMulchae of that object, and the same pointer then
/// sends it ActionStay each frame and ActionUp on release; a press on nothing drives the camera
/// pan and the tray scroll instead.
/// </summary>
public class IpryuckJojulja : MainComponent
{
	const int SlotCount = 6;

	public bool[] hold = new bool[SlotCount];
	public bool[] up = new bool[SlotCount];
	public Vector3[] m_MousePos = new Vector3[SlotCount];

	/// <summary>
	/// Layers a press can pick; the ground (layer 8) is left out.
	/// </summary>
	public LayerMask m_Mask = ~((1 << 2) | (1 << 8));

	/// <summary>
	/// Share of the screen height, from the bottom, that the character tray covers.
	/// </summary>
	public float m_GUIAreaHeight = 0.3f;

	private GameObject[] m_Dragged = new GameObject[SlotCount];
	private Vector3[] m_Delta = new Vector3[SlotCount];
	private int m_CurrentSlot;

	public override void Init()
	{
		for (int i = 0; i < SlotCount; i++)
		{
			hold[i] = false;
			up[i] = false;
			m_Dragged[i] = null;
		}
	}

	void Update()
	{
		Process(0, -1, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), Input.mousePosition);

		for (int i = 0; i < Input.touchCount && i + 1 < SlotCount; i++)
		{
			Touch t = Input.GetTouch(i);
			bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			Process(i + 1, i, t.phase == TouchPhase.Began, !ended, ended, t.position);
		}
	}

	void Process(int slot, int touchID, bool isDown, bool isHold, bool isUp, Vector3 screenPos)
	{
		m_CurrentSlot = slot;
		m_Delta[slot] = isDown ? Vector3.zero : screenPos - m_MousePos[slot];
		m_MousePos[slot] = screenPos;
		hold[slot] = isHold;
		up[slot] = isUp;

		if (isDown)
		{
			m_Dragged[slot] = Pick(screenPos);
		}

		GameObject target = m_Dragged[slot];
		if (target != null)
		{
			foreach (BaneungMulchae b in target.GetComponents<BaneungMulchae>())
			{
				// A script that switched itself off (a spent spawner, a snapped ingredient) takes no input.
				if (!b.enabled) continue;
				if (isDown) b.ActionDown(screenPos);
				else if (isHold) b.ActionStay(screenPos);
				if (isUp) b.ActionUp(screenPos);
			}
		}
		else if (isDown || isHold || isUp)
		{
			JungangJojulja._Instance.m_Camera.CameraProcess(isDown, isHold && !isDown, isUp, touchID == -1 ? 0 : touchID);
			JungangJojulja._Instance.m_CharSelectionR.CameraProcess(isDown, isHold && !isDown, isUp, touchID);
		}

		if (isUp)
		{
			m_Dragged[slot] = null;
		}
	}

	/// <summary>
	/// The nearest collider under the pointer, seen through the tray camera while the tray is open
	/// and the pointer is over it, else through the main camera.
	/// </summary>
	GameObject Pick(Vector3 screenPos)
	{
		JuingongSeontakJojulja tray = JungangJojulja._Instance.m_CharSelectionR;
		Camera cam = tray.m_Opened && IsInGUIArea() ? tray.m_Camera : Camera.main;
		RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(screenPos), 1000f, m_Mask);
		return hit.collider != null ? hit.collider.gameObject : null;
	}

	/// <summary>
	/// True while the pointer being handled is over the tray area.
	/// </summary>
	public bool IsInGUIArea()
	{
		return m_MousePos[m_CurrentSlot].y < Screen.height * m_GUIAreaHeight;
	}

	/// <summary>
	/// True when a world position, seen through the tray camera (inGUI) or the main camera, lies
	/// over the tray area.
	/// </summary>
	public bool IsInGUIArea(Vector3 worldPos, bool inGUI)
	{
		Camera cam = inGUI ? JungangJojulja._Instance.m_CharSelectionR.m_Camera : Camera.main;
		return cam.WorldToScreenPoint(worldPos).y < Screen.height * m_GUIAreaHeight;
	}

	public Vector3 GetWorldPos(bool isTouch, int touchID, Camera cam)
	{
		return cam.ScreenToWorldPoint(isTouch ? (Vector3)Input.GetTouch(touchID).position : Input.mousePosition);
	}

	/// <summary>
	/// The slot of the pointer dragging the object; slot 0 when none is.
	/// </summary>
	public int GetDraggID(GameObject go)
	{
		for (int i = 0; i < SlotCount; i++)
		{
			if (m_Dragged[i] == go) return i;
		}
		return 0;
	}

	/// <summary>
	/// The pointer's movement on screen in this frame.
	/// </summary>
	public Vector2 GetDelta(int id)
	{
		return m_Delta[id];
	}
}
