/*
 * Manages a slide-out tray of characters. Characters move between a scene list and a GUI list;
 * while in the tray they are parented under a rig holder and laid out in a row by a coroutine that
 * tweens each one into place. Opening or closing the tray tweens its camera, the rig, a side
 * button and the main camera together. An open tray tries to close itself once ten seconds pass
 * without presses or drags. Pointer drags inside the GUI area slide the rig holder horizontally
 * within a fixed range, and the layout coroutine handle is kept so a new pass can stop the running
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine.Unity;

public class JuingongSeontakJojulja : MonoBehaviour
{
    public Juingong m_LastChar;
    public Juingong m_curSelectedChar;

    /// <summary>
    /// Index of m_curSelectedChar in the x-sorted GUI list as last found by FindPosition;
    /// MoveCharactersToGame resets it to 0, and the layout coroutine only tweens characters while
    /// it is not -1.
    /// </summary>
    private int curSelectedCtrIndex;

    /// <summary>
    /// -1 means no slot is reserved; MoveCharacterToGUI sets it to the new list count, one past the
    /// last index, and ProcessGUICharacterPositions skips the character at this index.
    /// </summary>
    public int m_IndexToMakeSpace = -1;
    public bool m_NeedToMakeSpace;
    public float m_CharacterPlacementSpace = 1.5f;

    public bool m_Opened;
    /// <summary>
    /// Seconds left before Update closes the open tray; reset to 10 by TogglePanel, by any pressed
    /// tray character and by every drag frame inside the GUI area.
    /// </summary>
    private float m_TimerToClose;

    public Transform RigTrs;

    private bool m_ButtonEnabled = true;
    /// <summary>
    /// Records whether the previous hold frame was inside the GUI area, so a drag that leaves and
    /// comes back re-bases its start point.
    /// </summary>
    private bool m_InGUIBefore = true;

    public List<Juingong> m_CharactersInScene = new List<Juingong>();
    public List<Juingong> m_CharactersInGUI = new List<Juingong>();

    private Transform m_CameraTransform;
    private Transform rigHolderTransform;

    [HideInInspector]
    public Camera m_Camera;
    [HideInInspector]
    public GameObject m_Parent;

    private float m_MoveSpeed = 15f;
    private float m_MinX;
    private float m_MaxX;
    private float m_CameraRatio;

    private Vector3 m_CameraStartPosition;
    /// <summary>
    /// Pointer offset from the drag start in world space, with y and z zeroed so only the
    /// horizontal part is added to the holder start position.
    /// </summary>
    private Vector3 m_Diference;
    private Vector3 m_HolderStartPosition;

    private bool m_WasPressed;

    /// <summary>
    /// Set on release from the horizontal mouse axis, clamped to 0..1, then divided by 1.15 each
    /// frame in Update until it is 0.01 or less.
    /// </summary>
    private float m_DragPower;

    /// <summary>
    /// Rolling window of at most ten recent axis samples filled by AddDragPower; 30 is only the
    /// initial capacity.
    /// </summary>
    private List<float> m_DragPowerList = new List<float>(30);

    private TweenPosition m_CameraTween;
    /// <summary>
    /// World y positions the tray camera tweens between; TweenCamera keeps the camera's current x
    /// and z.
    /// </summary>
    public float m_OpenedHeight, m_ClosedHeight;

    private TweenPosition m_ButtonTween;
    private Coroutine m_LayoutCo;

    void Start()
    {
        m_CameraRatio = Screen.width / Screen.height;

        m_Parent = transform.Find("Rig").gameObject;
        m_CameraTransform = transform.Find("Camera");
        m_Camera = m_CameraTransform.GetComponent<Camera>();
        rigHolderTransform = transform.Find("Rig/RigHolder");

        m_CameraTween = m_CameraTransform.GetComponent<TweenPosition>();
        m_ButtonTween = JungangJojulja._Instance.RightHideButton.GetComponent<TweenPosition>();

        RecalculateGUICharacterPositions();
    }

    void Update()
    {
        if (!m_Opened) { return; }

        // Any tray character being held keeps the tray open by restarting the ten-second
        // countdown.
        foreach (Juingong c in m_CharactersInGUI)
        {
            if (c.m_Pressed)
            {
                m_TimerToClose = 10f;
            }
        }

        m_TimerToClose -= Time.deltaTime;
        // When the countdown runs out the panel is toggled; if TogglePanel refuses because of a
        // lock, the timer is not reset, so the toggle is retried every frame.
        if (m_TimerToClose <= 0)
        {
            TogglePanel();
        }

        // Release momentum decays by a factor of 1.15 per frame while no drag is held.
        if (!m_WasPressed && m_DragPower > 0.01f)
        {
            Vector3 dest = LimitPosition(m_HolderStartPosition + m_Diference);
            m_DragPower /= 1.15f;
        }

        // FindPosition runs every frame while a character just added to the tray is tracked;
        // MoveCharactersToGame clears m_LastChar, which stops this.
        if (!m_NeedToMakeSpace){return;}
        if (m_LastChar == null){return;}

        FindPosition(m_LastChar, Vector3.zero);
    }

    /// <summary>
    /// Steps each character, except the reserved slot, toward x = k * spacing starting from 0,
    /// moving at most m_MoveSpeed units per second. Example: with spacing 1.5 the third character
    /// (k = 2) heads for x = 3.
    /// </summary>
    void ProcessGUICharacterPositions()
    {
        for (int k = 0; k < m_CharactersInGUI.Count; k++)
        {
            if (k != m_IndexToMakeSpace)
            {
                m_CharactersInGUI[k].transform.localPosition = 
                        Vector3.MoveTowards(m_CharactersInGUI[k].transform.localPosition,
                        new Vector3(k * m_CharacterPlacementSpace, -7.5f + m_CharactersInGUI[k].inGuiOffsetY , 0), Time.deltaTime * m_MoveSpeed);
            }
        }
    }

    /// <summary>
    /// Snaps tray characters to their slots shifted 10 units left, then starts a fast layout pass
    /// from there, but only while the rig is active and the tray is not empty.
    /// </summary>
    void RecalculateGUICharacterPositions()
    {
        for (int i = 0; i < m_CharactersInGUI.Count; i++) 
        {
            m_CharactersInGUI[i].transform.localPosition = 
                    new Vector3(i * m_CharacterPlacementSpace - 10, -7.5f + m_CharactersInGUI[i].inGuiOffsetY, 0);
        }

        if(RigTrs.gameObject.activeSelf && m_CharactersInGUI.Count > 0)
        {
            m_LayoutCo = StartCoroutine(ProcessGUICharacterPositionsCo(true));
        }
    }

    /// <summary>
    /// Handles the pointer phase flags for one frame. A press inside the GUI area records the
    /// pointer and holder positions as the drag origin, a press outside cancels the drag for this
    /// gesture, and holds then slide the holder by the horizontal pointer delta. touchID defaults
    /// to -1, and whether it differs from -1 is passed on to GetWorldPos along with the id.
    /// </summary>
    public void CameraProcess(bool down, bool hold, bool up, int touchID = -1)
    {
    
        if (!m_Opened) { return; }

        if (down)
        {
            if (JungangJojulja._Instance.m_Inputs.IsInGUIArea())
            {
                m_DragPowerList.Clear();
                m_DragPower = 0;
                m_CameraStartPosition = JungangJojulja._Instance.m_Inputs.GetWorldPos(touchID != -1, touchID, m_Camera);
                m_HolderStartPosition = rigHolderTransform.position;
                m_WasPressed = true;
            }
            else
            {
                m_WasPressed = false;
                return;
            }
        }

        if (up)
        {
            m_WasPressed = false;
            // Release speed comes from the horizontal mouse axis of the release frame, clamped to
            // 0..1.
            m_DragPower = Mathf.Abs(Input.GetAxis("Mouse X"));
            m_DragPower = Mathf.Clamp01(m_DragPower);
            m_DragPowerList.Clear();
        }

        // While a tray character is selected, holds do not scroll the tray, though the press and
        // release handling above still runs.
        if(m_curSelectedChar != null) { return; }

        if ((hold) && m_WasPressed)
        {
            if (!JungangJojulja._Instance.m_Inputs.IsInGUIArea())
            {
                m_InGUIBefore = false;
            }
            else
            {
                // Coming back into the GUI area re-bases the drag origin to the current pointer,
                // so movement made outside the area is not added to the offset.
                if(!m_InGUIBefore)
                {
                    m_CameraStartPosition = JungangJojulja._Instance.m_Inputs.GetWorldPos(touchID != -1, touchID,  m_Camera);
                    m_InGUIBefore = true;
                }
                AddDragPower(Mathf.Abs(Input.GetAxis("Mouse X")));

                m_TimerToClose = 10f;
                m_Diference = (JungangJojulja._Instance.m_Inputs.GetWorldPos(touchID != -1, touchID, m_Camera) - m_CameraStartPosition);
                m_Diference.y = 0;
                m_Diference.z = 0;
                // Example: holder start x = 1 and a drag of 5 world units to the right give x = 6,
                // which LimitPosition clamps to 4.
                Vector3 dest = LimitPosition(m_HolderStartPosition + m_Diference);

                rigHolderTransform.position = dest;
            }
        }
    }

    /// <summary>
    /// Does nothing while the GUI helper locks the panel open or the scene camera is locked.
    /// Otherwise it flips the state, starts all four tweens from the new value, restarts the close
    /// countdown and hides the left hide button while the tray is open.
    /// </summary>
    public void TogglePanel()
    {
        if(JungangJojulja._Instance.guiHelper.isLockOpen) { return;}
        if(JungangJojulja._Instance.m_Camera.curSceneLocked) { return; }

        m_Opened = !m_Opened;
        TweenCamera(m_Opened);
        TweenButton(m_Opened);
        TweenMainCamera(m_Opened);
        TweenRig(m_Opened);
        m_TimerToClose = 10f;

        if(m_Opened)
        {
            JungangJojulja._Instance.LeftHideButton.gameObject.SetActive(false);
        }
        else
        {
            JungangJojulja._Instance.LeftHideButton.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Returns a tray character to the scene: it is parented to the character holder, gets physics
    /// and ordering back and scales to its in-game size over 0.3 s. With isFast, the automatic
    /// floor-change path, it is placed at the given position and keeps isPutIntoGui; a manual drop
    /// instead assigns it to the current floor and clears isPutIntoGui.
    /// </summary>
    public void MoveCharactersToGame(Juingong c, Vector3 mousePosition, bool isFast)
    {
        c.transform.SetParent(JungangJojulja._Instance.CharInitHolder);

        // Only a character on the floor now shown resumes its stored non-idle animation state and
        // facial expression.
        if(c.m_Floor == JungangJojulja._Instance.GetCurrentFloor())
        {
            if(c.curStateTypes != StateTypes.Idle)
            {
                c.SetAnimatorState(c.curStateTypes.ToString(), true);
            }
            if(c.curStateMotionTypes != ExpressionType.Idle)
            {
                c.PlayFacialExpressionFast(c.curStateMotionTypes, Color.clear);
            }
        }

        if (isFast)
        {
            c.transform.position = mousePosition;
        }
        else
        {
            c.m_Floor = JungangJojulja._Instance.GetCurrentFloor();
        }

        c.m_StartDragOffset.z = 0;
        c.EnableGravity(true);
        c.EnableOrder(true);
        c.m_InGUI = false;
        c.m_CanOrderWhileDragging = true;
        c.SetAnimatorState("GuiChange", false);

        if(!isFast){
            c.isPutIntoGui = false;
        }

        m_CharactersInScene.Add(c);
        m_CharactersInGUI.Remove(c);


        // Clearing m_LastChar stops Update from calling FindPosition for this character.
        m_NeedToMakeSpace = true;
        m_LastChar = null;
        m_IndexToMakeSpace = -1;

        TweenScale.Begin(c.transform.gameObject, 0.3f, new Vector3(c.inGameScale,c.inGameScale,c.inGameScale));

        curSelectedCtrIndex = 0;
        // Stops only the running layout pass first so two passes never tween the same characters
        // against each other; a pending camera move, snap hand-off or rig hide still runs.
        if (m_LayoutCo != null) StopCoroutine(m_LayoutCo);
        if(m_CharactersInGUI.Count > 0)
        {
            m_LayoutCo = StartCoroutine(ProcessGUICharacterPositionsCo(isFast));
        }
    }

    /// <summary>
    /// Puts a scene character into the tray. Its world position is saved in lastPosition for a
    /// later automatic return, and it is parented under the rig holder with gravity and ordering
    /// off. Its snap holder releases it, its events are cleared and it shrinks to guiScale. A
    /// manual move (isFast false) also sets its floor to -1 and marks it as put in by hand.
    /// </summary>
    public void MoveCharacterToGUI(Juingong c, Vector3 mousePosition, bool isFast)
    {
        c.lastPosition = c.transform.position;
        c.transform.SetParent(rigHolderTransform.transform);
        
        c.m_StartDragOffset.z = 0;
        c.EnableGravity(false);
        c.EnableOrder(false);
        c.m_InGUI = true;
        c.m_CanOrderWhileDragging = false;
        c.SetAnimatorState(c.curStateTypes.ToString(), false);
        c.PlayFacialExpression(ExpressionType.Neutral, Color.clear);
        c.m_SleepParticle.Stop();

        SetAnimationHolderToGUI(c);

        if(!isFast)
        {
            c.m_Floor = -1;
            c.isPutIntoGui = true;
        }

        m_CharactersInGUI.Add(c);
        m_CharactersInScene.Remove(c);

        // Reserves the slot one past the last index, which no list index reaches, so the per-frame
        // layout skips no character.
        m_IndexToMakeSpace = m_CharactersInGUI.Count;

        // Tracking the new character makes Update call FindPosition every frame while the tray is
        // open.
        m_LastChar = c;

        m_NeedToMakeSpace = true;

        c.RemoveAllEvents();

        TweenScale.Begin(c.transform.gameObject, 0.3f, new Vector3(c.guiScale,c.guiScale,c.guiScale));

        if (m_LayoutCo != null) StopCoroutine(m_LayoutCo);
        if(m_CharactersInGUI.Count > 0)
        {
            m_LayoutCo = StartCoroutine(ProcessGUICharacterPositionsCo(isFast));
        }
    }

    public void SetAnimationHolderToGUI(Juingong c)
    {
        if(c.curSnapperHolder != null)
        {
            c.curSnapperHolder.RemoveSnapHolder(c.GetComponent<Snapper>());
        }
    }
    
    public void SetAnimationHolderToGame(Juingong c)
    {
        StartCoroutine(DelaySnapHolderToGame(c));
    }

    /// <summary>
    /// Waits for the end of the frame and then half a second before handing the character back to
    /// its snap holder. Clearing the reference afterwards makes a repeated call do nothing.
    /// </summary>
    IEnumerator DelaySnapHolderToGame(Juingong c)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        if(c.curSnapperHolder != null)
        {
            c.curSnapperHolder.DoSnapeDelegate(c.GetComponent<Snapper>());
            c.curSnapperHolder = null;
        }
    }

    /// <summary>
    /// Iterates backwards because MoveCharacterToGUI removes each moved character from
    /// m_CharactersInScene. Every scene character not on levelNum goes into the tray on the fast
    /// path.
    /// </summary>
    public void MoveCharacterToGUIAutomatic(int levelNum)
    {
        for (int i = m_CharactersInScene.Count - 1; i >= 0; i--)
        {
            if(m_CharactersInScene[i].m_Floor != levelNum)
                    MoveCharacterToGUI(m_CharactersInScene[i], Vector3.zero, true);
        }
    }

    /// <summary>
    /// Also iterates backwards as characters leave the list. The loop stops completely at the first
    /// locked character met from the end, so characters before it stay in the tray even if they
    /// belong to levelNum; the others return to their saved lastPosition.
    /// </summary>
    public void MoveCharacterToGameAutomatic(int levelNum)
    {
        for (int i = m_CharactersInGUI.Count - 1; i >= 0; i--)
        {
            if(m_CharactersInGUI[i].isLocked) { break; }
            if(m_CharactersInGUI[i].m_Floor == levelNum)
                    MoveCharactersToGame(m_CharactersInGUI[i], m_CharactersInGUI[i].lastPosition, true);
        }
    }

    /// <summary>
    /// Starts a non-fast layout pass and stores its handle.
    /// </summary>
    public void ReleaseUpCharacter()
    {
        if(m_CharactersInGUI.Count > 0)
        {
            m_LayoutCo = StartCoroutine(ProcessGUICharacterPositionsCo(false));
        }
    }

    /// <summary>
    /// Moves the tray camera between the closed and opened heights over 0.7 s. Opening activates
    /// the rig parent at once; closing deactivates it from the tween's finished callback.
    /// </summary>
    void TweenCamera(bool open)
    {
        Vector3 pos = m_CameraTween.transform.position;

        m_CameraTween.from = open ? new Vector3(pos.x, m_ClosedHeight, pos.z) : new Vector3(pos.x, m_OpenedHeight, pos.z);
        m_CameraTween.to = open ? new Vector3(pos.x, m_OpenedHeight, pos.z) : new Vector3(pos.x, m_ClosedHeight, pos.z);
        TweenPosition.Begin(m_CameraTween.gameObject, 0.7f, m_CameraTween.to);

        if (open) { m_Parent.SetActive(true); }
        else
        {
            EventDelegate.Set(m_CameraTween.onFinished, () =>
            {
                m_Parent.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Slides the rig parent between local y 0 and 2 over 0.7 s. It reads m_Opened, which
    /// TogglePanel has already flipped, so it matches value when called from there.
    /// </summary>
    void TweenRig(bool value)
    {
        TweenPosition tween = m_Parent.transform.GetComponent<TweenPosition>();

        float height = 2;

        tween.from = value ? new Vector3(0, 0, 0) : new Vector3(0f, height, 0);
        tween.to = value ? new Vector3(0, height, 0) : new Vector3(0, 0, 0);
        TweenPosition.Begin(m_Parent.transform.gameObject, 0.7f, tween.to);

        if (m_Opened)
        {
            RigTrs.gameObject.SetActive(true);
        }
        else
        {
           // Hides the rig transform one second after closing starts, after the 0.7 second tween
           // has finished, unless the tray was opened again meanwhile.
           StartCoroutine(DelayHideRig(1));
        }
    }

    /// <summary>
    /// Moves the right hide button to y 0 when opening and back to its stored initial position when
    /// closing, over 0.7 s.
    /// </summary>
    void TweenButton(bool value)
    {
        TweenPosition tween = JungangJojulja._Instance.RightHideButton.GetComponent<TweenPosition>();
        Transform trs = JungangJojulja._Instance.RightHideButton.transform;
        Vector3 buttonInitPos = trs.GetComponent<ButtonResponser>().buttonInitPos;

        float height = Screen.height / 2.6f;
        tween.to = value ? new Vector3(buttonInitPos.x, 0f, 0) : buttonInitPos;
        tween.from = value ? buttonInitPos : new Vector3(buttonInitPos.x, buttonInitPos.y, 0f);
        TweenPosition.Begin(tween.transform.gameObject, 0.7f, tween.to);
    }

    /// <summary>
    /// The base height is floor rect y plus the orthographic size. Opening lowers the main camera
    /// by 2 units after a 0.5 s wait in DelayTweenMainCameraCo; closing takes it back up over 0.25
    /// s straight away. Example: floor y 0 and size 5 give 5 closed and 3 open.
    /// </summary>
    public void TweenMainCamera(bool value)
    {
        Transform trs = Camera.main.transform;
        TweenPosition tween = trs.GetComponent<TweenPosition>();

        float height = JungangJojulja._Instance.m_Camera.m_FloorRects.y + Camera.main.orthographicSize;
        float drop = 2;
        tween.from = value ? new Vector3(trs.position.x, height, trs.position.z) : new Vector3(trs.position.x, height - drop, trs.position.z);
        tween.to = value ? new Vector3(trs.position.x, height - drop, trs.position.z) : new Vector3(trs.position.x, height, trs.position.z);

        if (value)
        {
            StartCoroutine(DelayTweenMainCameraCo(trs, tween));
        }
        else
        {
            TweenPosition.Begin(trs.gameObject, 0.25f, tween.to);
        }
    }

    IEnumerator DelayTweenMainCameraCo(Transform trs, TweenPosition tween)
    {
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(trs.gameObject, 0.25f, tween.to);
        yield return null;
    }

    /// <summary>
    /// Keeps the ten most recent samples: once full, it shifts every entry one place left, dropping
    /// the oldest, and writes the new value into slot 9.
    /// </summary>
    void AddDragPower(float value)
    {
        if (m_DragPowerList.Count >= 10)
        {
            for (int i = 0; i < m_DragPowerList.Count - 1; i++)
            {
                m_DragPowerList[i] = m_DragPowerList[i + 1];
            }
            m_DragPowerList[9] = value;

        }
        else
        {
            m_DragPowerList.Add(value);
        }
    }

    /// <summary>
    /// Mean of the stored samples; an empty list divides by 1 and returns 0.
    /// </summary>
    float GetAverageDragPower()
    {
        float res = 0;

        for (int i = 0; i < m_DragPowerList.Count; i++)
        {
            res += m_DragPowerList[i];
        }

        return (res / (m_DragPowerList.Count == 0 ? 1 : m_DragPowerList.Count));
    }

    /// <summary>
    /// Registers an Up event on the character that ends the space-making mode when it fires,
    /// passing float.MaxValue as the event's last argument.
    /// </summary>
    void MoveCharacterToPosition(Juingong c)
    {
        c.AddEvent(ActionType.Up, this.gameObject, new ActionDelegate(() =>
        {
            m_NeedToMakeSpace = false;
            m_IndexToMakeSpace = -1;
            m_LastChar = null;
        }), float.MaxValue);
    }

    /// <summary>
    /// Re-sorts the tray list by world x, so list order follows on-screen order after drags, then
    /// finds the selected character's index. A layout pass starts only when that index changed; for
    /// example, moving the selected character from third to first place changes the index from 2 to
    /// 0.
    /// </summary>
    public void FindPosition(Juingong c, Vector3 pos)
    {
        m_CharactersInGUI = m_CharactersInGUI.OrderBy(x => x.transform.position.x).ToList();

        int previousIndex = curSelectedCtrIndex;

        for(int i=0;i<m_CharactersInGUI.Count;i++)
        {
            if(m_CharactersInGUI[i] == m_curSelectedChar){
                curSelectedCtrIndex = i;
            }
        }

        // as soon as the selected character changes, move GUI characters
        if(previousIndex != curSelectedCtrIndex){
            m_LayoutCo = StartCoroutine(ProcessGUICharacterPositionsCo(false));
        }
    }

    /// <summary>
    /// Moves c to index in the list unless index is the reserved slot.
    /// </summary>
    void MoveElementIfNeeded(int index, Juingong c)
    {
        if (m_IndexToMakeSpace == index) { return; }

        m_CharactersInGUI.Remove(c);
        m_CharactersInGUI.Insert(index, c);
    }

    /// <summary>
    /// Clamps x to -3..4 and leaves y and z untouched; for example, x = -5 becomes -3.
    /// </summary>
    public Vector3 LimitPosition(Vector3 pos)
    {
        m_MinX = -3;
        m_MaxX = 4;

        Vector3 tmp = pos;
        if (tmp.x < m_MinX)
        {
            tmp.x = m_MinX; 
        }
        if (tmp.x > m_MaxX)
        {
            tmp.x = m_MaxX; 
        }

        return tmp;
    }

    /// <summary>
    /// Targets each character at x = index * spacing minus half of count * spacing, tweened over
    /// 0.5 s with 0.12 s between starts, or instantly when isFast. Example: three characters with
    /// spacing 1.5 give an offset of 2.25 and targets -2.25, -0.75 and 0.75. The GuiChange animator
    /// flag stays on during the pass and is cleared 0.3 s after the last tween starts.
    /// </summary>
    IEnumerator ProcessGUICharacterPositionsCo(bool isFast)
    {
        for (int i = 0; i < m_CharactersInGUI.Count; i++)
        {
            m_CharactersInGUI[i].SetAnimatorState("GuiChange", true);
        }
        int index = 0;
        
        while(index < m_CharactersInGUI.Count)
        {
            if(curSelectedCtrIndex != -1){
                yield return new WaitForSeconds(isFast ? 0f : 0.12f);
                float charactersInGUICenter = m_CharactersInGUI.Count * m_CharacterPlacementSpace / 2;
                float targetX = index * m_CharacterPlacementSpace - (charactersInGUICenter);

                Vector3 targetPos = new Vector3(targetX, -7.5f + m_CharactersInGUI[index].inGuiOffsetY, 0);

                TweenPosition.Begin(m_CharactersInGUI[index].transform.gameObject, isFast ? 0f : 0.5f, targetPos);
            }

            index ++;
        }
        
        // With two or more characters, the holder shifts so the midpoint of the first and last
        // characters' world x moves to the tray camera's screen centre. Those positions are read
        // while non-fast tweens are still running.
        if(m_CharactersInGUI.Count > 1)
        {
            float CenterPos = m_Camera.ScreenToWorldPoint(new Vector3(Screen.width/2f, 0, 0)).x;
            float rowCenterPos = (m_CharactersInGUI[0].transform.position.x + m_CharactersInGUI[m_CharactersInGUI.Count - 1].transform.position.x) / 2;

            TweenPosition.Begin(rigHolderTransform.gameObject, 0.3f, new Vector3(rigHolderTransform.localPosition.x + (CenterPos - rowCenterPos), 0, 0));
        }
        
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < m_CharactersInGUI.Count; i++)
        {
            m_CharactersInGUI[i].SetAnimatorState("GuiChange", false);
        }
        yield return null;
    }

    IEnumerator DelayHideRig(float time)
    {
        yield return new WaitForSeconds(time);
        if (!m_Opened) RigTrs.gameObject.SetActive(false);
        yield return null;
    }
}
