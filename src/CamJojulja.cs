/*
 * Controls a side-scrolling orthographic camera. CameraProcess is fed down, hold and up flags and
 * drags the camera along x by the pointer's world-space offset. The drag speed is scaled by the
 * average horizontal pointer motion. After release, Update keeps the camera gliding with decaying
 * power and pulls it back inside m_MinX..m_MaxX. LimitPosition clamps every target so the view's
 * half-width stays between the bounds, and it also presses or releases the left and right hide
 * buttons near the edges. Other methods set the start height and size from the ads mode, count
 * time per floor, and tween the camera for level or floor changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamJojulja : MainComponent
{
    private Camera m_Camera;
    /// <summary>
    /// Seconds spent on floors 0 to 3, indexed by m_CurrentFloor.
    /// </summary>
    public float[] m_TimeSpentOnFloor = new float[4];

    public bool m_EnabledMovement = true;

    public Vector3 m_CameraStartPosition;
    public Vector3 m_StartDragPosition;
    /// <summary>
    /// Horizontal world offset between the pointer now and at press; Update reuses the last value
    /// for the glide after release.
    /// </summary>
    public Vector3 m_Diference;

    private float m_CameraRatio;    //Ratio of the camera
    public float m_DragPower;

    public float m_MoveSpeed = 10;  //Interp speed on non mobile platforms

    public float m_MinX;            //X posisition on extreme left
    public float m_MaxX;            //X position on extreme right

    public float m_SoftOffset;      //Softens the borders of your environment

    private TweenPosition m_Tween;  //Tween to manage transition goes Y and X

    public Rect m_FloorRects;
    private bool m_WasDown;

    public float m_StartCamX;
    /// <summary>
    /// Sliding window of up to 30 recent horizontal pointer-motion magnitudes.
    /// </summary>
    private List<float> m_DragPowerList = new List<float>(30);

    public GameObject m_FloorObjects;     // Game Object of whole floor 
    public int m_CurrentFloor;
    public bool curSceneLocked;

    public float floorLineWidth;

    public int m_Floor
    {
        get
        {
            return m_CurrentFloor;
        }
        set
        {

        }
    }

    public override void Init()
    {
        JungangJojulja._Instance.m_Camera.transform.parent.Find("FadeFrontSprite").GetComponent<FaderInScene>().FadeToAlphaDelay(null, 1f);

        m_Camera = Camera.main;
        // Screen aspect ratio. Multiplied by orthographicSize it gives the half-width of the view
        // in world units.
        m_CameraRatio = Screen.width * 1.0f / Screen.height;
    }

    private void Start()
    {
        // m_Camera is assigned in Init, so Init has to run before Start. The y set here is
        // absolute and replaces the shift SetAdsMode just made, so only the orthographic size from
        // SetAdsMode remains.
        SetAdsMode();
        if (LocalDataController.Instance.GetAdsMode() == 0)
        {
            m_Camera.transform.position = new Vector3(m_Camera.transform.position.x, 3.3f, m_Camera.transform.position.z);
            m_Camera.orthographicSize = 5.9f;
        }
        else
        {
            m_Camera.transform.position = new Vector3(m_Camera.transform.position.x, 2.5f, m_Camera.transform.position.z);
            m_Camera.orthographicSize = 5f;
        }
    }

    public void SetAdsMode()
    {
        if (LocalDataController.Instance.GetAdsMode() == 0)
        {
            m_Camera.transform.position = new Vector3(m_Camera.transform.position.x, m_Camera.transform.position.y, m_Camera.transform.position.z);
            m_Camera.orthographicSize = 5.9f;
        }
        else
        {
            // The 0.8 shift is relative to the current y, so each call in this mode lowers the
            // camera again.
            m_Camera.transform.position = new Vector3(m_Camera.transform.position.x, m_Camera.transform.position.y - 0.8f, m_Camera.transform.position.z);
            m_Camera.orthographicSize = 5f;
        }
    }

    private void Update()
    {
        if (!m_EnabledMovement) return;

        // Floors outside 0 to 3 are not timed.
        switch (m_CurrentFloor)
        {
            case 0:
                m_TimeSpentOnFloor[0] += Time.deltaTime;
                break;

            case 1:
                m_TimeSpentOnFloor[1] += Time.deltaTime;
                break;

            case 2:
                m_TimeSpentOnFloor[2] += Time.deltaTime;
                break;

            case 3:
                m_TimeSpentOnFloor[3] += Time.deltaTime;
                break;
        }

        // The glide after release runs only while no drag is held and some drag power is left.
        if (!m_WasDown && m_DragPower > 0.01f)
        {
            // Past a hard border, the camera is drawn back at half the base rate. The power is not
            // decayed here, so the pull continues until the view is back inside the bounds.
            if (IsOutOfScreen(m_Camera.transform.position - m_Diference))
            {
                m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false)) * m_MoveSpeed * Time.deltaTime / 2);
            }
            else
            {
                m_WasDown = false;
                // Power decays by 1.15 per frame. Each step is the distance to the clamped target
                // times m_MoveSpeed, deltaTime and the power, so the glide slows as it nears the
                // target.
                m_DragPower /= 1.15f;
                m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false)) * m_MoveSpeed * Time.deltaTime * m_DragPower);
            }
        }
    }

    public void CameraProcess(bool down, bool hold, bool up, int touchID = 0)
    {
        if (!m_EnabledMovement) return;

        // Input over the GUI while character selection is open cancels the drag.
        if (JungangJojulja._Instance.m_Inputs.IsInGUIArea() && JungangJojulja._Instance.m_CharSelectionR.m_Opened)
        {
            m_WasDown = false;
            return;
        }

        if (down)
        {
            m_DragPowerList.Clear();
            m_DragPower = 0f;

            if(JungangJojulja._Instance.m_Inputs.IsInGUIArea() && JungangJojulja._Instance.m_CharSelectionR.m_Opened)
            {
                return;
            }
            // m_WasDown gates hold handling, so a hold without an accepted press does nothing.
            m_WasDown = true;

            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                // On handheld devices the touch with index touchID is read; on other devices the
                // mouse position is used.
                m_CameraStartPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(touchID).position);
            }
            else
            {
                m_CameraStartPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        if (hold)
        {
            if (JungangJojulja._Instance.m_Inputs.IsInGUIArea() && JungangJojulja._Instance.m_CharSelectionR.m_Opened)
            {
                m_DragPowerList.Clear();
                m_DragPower = 0f;
                return;
            }

            if (!m_WasDown) return;

            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                // The start point is a world position fixed at press.
                m_Diference = m_Camera.ScreenToWorldPoint(Input.GetTouch(touchID).position) - m_CameraStartPosition;
            }
            else
            {
                m_Diference = m_Camera.ScreenToWorldPoint(Input.mousePosition) - m_CameraStartPosition;
            }

            // Only the size of the horizontal axis counts, so power is direction-free and clamped
            // to 0..1 below.
            AddDragPower(Mathf.Abs(Input.GetAxis("Mouse X")));

            m_DragPower = GetAverageDragPower();

            // Zeroing y and z keeps the drag horizontal.
            m_Diference.y = 0;
            m_Diference.z = 0;

            m_DragPower = Mathf.Clamp01(m_DragPower);
            // Subtracting the offset moves the camera against the pointer, so the scene follows
            // the finger. With a distance of 2, speed 10, deltaTime 0.016 and power 0.5, the step
            // is 0.16 units. The soft limit lets the view pass each border by m_SoftOffset while
            // dragging.
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true), Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true)) * m_MoveSpeed * Time.deltaTime * m_DragPower);
        }

        if (up)
        {
            m_WasDown = false;
        }
    }


    public void ProcessDragToEgdes()
    {
        // The edge zones are 1/15 of the screen width on each side, which is 80 pixels at a width
        // of 1200.
        if (Input.mousePosition.x < (double)Screen.width / 15)
        {
            // The target puts the view's left edge on m_MinX, and the camera moves toward it at
            // m_MoveSpeed units per second.
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, new Vector3(m_MinX + m_Camera.orthographicSize * m_CameraRatio, m_Camera.transform.position.y, m_Camera.transform.position.z), m_MoveSpeed * Time.deltaTime);
        }
        else if (Input.mousePosition.x > Screen.width - (double)Screen.width / 15)
        {
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, new Vector3(m_MaxX - m_Camera.orthographicSize * m_CameraRatio, m_Camera.transform.position.y, m_Camera.transform.position.z), m_MoveSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Changes the position to return it to a limit if it's surpassed.
    /// </summary>
    /// <returns>The new position limited or not if the new position is less or more than the limits.</returns>
    /// <param name="pos">New position to be moved.</param>
    /// <param name="soft">Apply or not a soft offset.</param>
    public Vector3 LimitPosition(Vector3 pos, bool soft)
    {
        // Soft mode widens the allowed range by m_SoftOffset on each side. With m_MinX 0, size 5,
        // ratio 1.6 and an offset of 1, hard clamping keeps x at 8 or more and soft clamping at 7
        // or more.
        if (pos.x - m_Camera.orthographicSize * m_CameraRatio + (soft ? m_SoftOffset : 0) < m_MinX)
        {
            pos.x = m_MinX + m_Camera.orthographicSize * m_CameraRatio - (soft ? m_SoftOffset : 0);
        }
        if (pos.x + m_Camera.orthographicSize * m_CameraRatio - (soft ? m_SoftOffset : 0) > m_MaxX)
        {
            pos.x = m_MaxX - m_Camera.orthographicSize * m_CameraRatio + (soft ? m_SoftOffset : 0);
        }

        // Every call also updates the hide buttons, which are pressed while the view is within 1
        // unit of either border.
        if(pos.x + m_Camera.orthographicSize * m_CameraRatio  - (soft ? m_SoftOffset : 0) > m_MaxX - 1)
        {
            JungangJojulja._Instance.RightHideButton.DoDownButton();
        }
        else
        {
            JungangJojulja._Instance.RightHideButton.DoUpButton();
        }

        if(pos.x - m_Camera.orthographicSize * m_CameraRatio + (soft ? m_SoftOffset : 0) < m_MinX + 1)
        {
            JungangJojulja._Instance.LeftHideButton.DoDownButton();
        }
        else
        {
            JungangJojulja._Instance.LeftHideButton.DoUpButton();
        }
        return pos;
    }

    /// <summary>
    /// Check if the position is touching any of the borders
    /// </summary>
    /// <returns><c>true</c>, if the position is out of the borders, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position to be checked.</param>
    ///
    public bool IsOutOfScreen(Vector3 pos)
    {
        // Only hard bounds are checked here, so a view inside the soft margin after a drag still
        // counts as outside, and Update pulls it back.
        return pos.x - m_Camera.orthographicSize * m_CameraRatio < m_MinX || pos.x + m_Camera.orthographicSize * m_CameraRatio > m_MaxX;
    }

    public GameObject GetCurrentFloorObject()
    {
        return m_FloorObjects;
    }

    public Rect GetCurrentFloorRect()
    {
        return m_FloorRects;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        DrawRect(m_FloorRects);
    }

    private void DrawRect(Rect r)
    {
        Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x + r.width, r.y));
        Gizmos.DrawLine(new Vector3(r.x + r.width, r.y), new Vector3(r.x + r.width, r.y + r.height));
        Gizmos.DrawLine(new Vector3(r.x, r.y + r.height), new Vector3(r.x + r.width, r.y + r.height));
        Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x, r.y + r.height));
    }

    /// <summary>
    /// Sets floor on the left/right side in order to know where the camera needs to be on during a level change.
    /// </summary>
    /// <param name="right">If set to <c>true</c> right.</param>
    public void SetFloorSide(bool right)
    {
        if (m_Camera == null)
            m_Camera = transform.parent.parent.Find("Main Camera").GetComponent<Camera>();
        // The camera's local x is set to 6 for the right side or -6 for the left.
        m_Camera.transform.localPosition = new Vector3(right ? 6 : -6, m_Camera.transform.localPosition.y, m_Camera.transform.localPosition.z);
    }

    private void ActivateCurrentFloor(int num)
    {
        m_FloorObjects.SetActive(true);
    }

    private void DeactivateLastFloor(int num)
    {
        m_FloorObjects.SetActive(false);
    }

    private void AddDragPower(float value)
    {
        // At 30 samples the oldest is dropped by shifting the rest forward, and the new value goes
        // into index 29.
        if (m_DragPowerList.Count >= 30)
        {
            for(int i = 0; i < m_DragPowerList.Count -1; i ++)
            {
                m_DragPowerList[i] = m_DragPowerList[i + 1];
            }
            m_DragPowerList[29] = value;
        }
        else
        {
            m_DragPowerList.Add(value);
        }
    }
    private float GetAverageDragPower()
    {
        float outValue = 0f;
        for (int i = 0; i < m_DragPowerList.Count; i++)
        {
            outValue += m_DragPowerList[i];
        }
        // An empty window divides by 1 and so returns 0.
        return (outValue / (m_DragPowerList.Count != 0 ? m_DragPowerList.Count : 1));   // CurPower.
    }

    public void SwitchLevel(int level, float delay)
    {
        // A zero-duration tween snaps the camera to m_StartCamX while keeping y and z.
        m_Tween = TweenPosition.Begin(m_Camera.gameObject, 0f, new Vector3(m_StartCamX, m_Camera.transform.position.y, m_Camera.transform.position.z));
        m_DragPower = 0;
        // The new horizontal bounds come from the floor rectangle, from its left edge to its right
        // edge.
        m_MinX = m_FloorRects.x;
        m_MaxX = m_FloorRects.x + m_FloorRects.width;
        EventDelegate.Set(m_Tween.onFinished, () =>
        {
          
        });
    }

    public void ElevaChangeFloor(int floor, float delay = -1f)
    {
    }

    public void ChangeFloor(bool isUp, float delay)
    {
        // delay is the tween duration. The camera moves by 10 plus floorLineWidth, up or down, so
        // a line width of 0.5 gives a move of 10.5.
        m_Tween = TweenPosition.Begin(m_Camera.gameObject, delay, new Vector3(m_Camera.transform.position.x, m_Camera.transform.position.y + (10f + floorLineWidth) * (isUp ? 1 : -1), m_Camera.transform.position.z));
        m_Tween.method = UITweener.Method.EaseInOut;
        EventDelegate.Set(m_Tween.onFinished, () =>
        {
        
        });
    }
}
