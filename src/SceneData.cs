/*
 * Holds one level's editor settings and pushes them into the global controller. Start does this
 * with the inspector's camStartPosition, and SetSceneData can also be called with another start
 * position. The settings cover the level number and transform, camera bounds and start x,
 * background music, elevator visibility and lock state. An editor gizmo outlines the floor
 * rectangle.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneData : MonoBehaviour
{
	public enum StartCamPosition
	{
		LeftStart,
		RightStart,
		CustomStart
	}

	/// <summary>
	/// Floor area in world units. Its x and x + width become the camera's horizontal limits, and it
	/// sets the start x for the Left and Right starts.
	/// </summary>
	public Rect m_FloorRects;

	public float camMinX;

	public float camMaxX;

	public Transform bgGrp;

	public int levelNum;

	public string levelName;

	public Elevator elevaTor;

	public bool isElevatorLevel;

	public List<Transform> buttonLst;

	public AudioClip audioClip;

	public float audioVolume;

	public SceneData.StartCamPosition camStartPosition;

	public bool isNonFreeLevel;

	public void Start()
	{
		this.SetSceneData(this.camStartPosition);
	}

	public void SetSceneData(SceneData.StartCamPosition startPosition)
	{
		JungangJojulja._Instance.sceneJojulja.currentLevelNum = this.levelNum;
		JungangJojulja._Instance.sceneJojulja.SetLevelTransform(this.levelName, base.transform);
		JungangJojulja._Instance.m_Camera.m_CurrentFloor = this.levelNum;
		// The level's root object becomes the camera's floor object. SandArmsUpMount moves grabbed
		// items under it.
		JungangJojulja._Instance.m_Camera.m_FloorObjects = base.gameObject;
		JungangJojulja._Instance.m_Camera.m_FloorRects = this.m_FloorRects;
		JungangJojulja._Instance.m_Camera.m_StartCamX = this.CalcStartCamX(startPosition);
		JungangJojulja._Instance.m_Camera.m_MinX = this.m_FloorRects.x;
		JungangJojulja._Instance.m_Camera.m_MaxX = this.m_FloorRects.x + this.m_FloorRects.width;
		JungangJojulja._Instance.Bgm.ChangeBg(this.audioClip, this.audioVolume);
		this.bgGrp.gameObject.SetActive(true);
		// Only an elevator load hands this level's door to the elevator; any other load switches the
		// camera level instead.
		if (JungangJojulja._Instance.sceneJojulja.curSceneLoadType == SceneJojulja.SceneLoadType.LoadFromElevator)
		{
			JungangJojulja._Instance.Elevator.curElevatorDoor = this.elevaTor;
		}
		else
		{
			JungangJojulja._Instance.m_Camera.SwitchLevel(0, -1f);
		}
		// The shared elevator is shown only on levels flagged as elevator levels.
		if (this.isElevatorLevel)
		{
			JungangJojulja._Instance.Elevator.gameObject.SetActive(true);
		}
		else
		{
			JungangJojulja._Instance.Elevator.gameObject.SetActive(false);
		}
		// The lock check is keyed by levelName, so that name must match what LocalDataController
		// expects.
		if (!LocalDataController.Instance.IsScenePossible(this.levelName))
		{
			JungangJojulja._Instance.LockScene();
		}
		else
		{
			JungangJojulja._Instance.OpenScene();
		}
	}

	private float CalcStartCamX(SceneData.StartCamPosition startPosition)
	{
		if (startPosition == SceneData.StartCamPosition.LeftStart)
		{
			float leftX = this.m_FloorRects.x;
			// Multiplying by 1f forces float division so the aspect ratio is not truncated.
			float aspect = 1f * Screen.width / Screen.height;
			// The camera centre sits half a view width inside the left edge. For example, with x =
			// 0, orthographicSize 5 and a 1920x1080 screen, the aspect is about 1.78 and the
			// result is about 8.89.
			return leftX + Camera.main.orthographicSize * aspect;
		}
		if (startPosition == SceneData.StartCamPosition.RightStart)
		{
			float rightX = this.m_FloorRects.x + this.m_FloorRects.width;
			float aspect = 1f * Screen.width / Screen.height;
			// The same half-width offset applies, inward from the right edge.
			return rightX - Camera.main.orthographicSize * aspect;
		}
		// CustomStart keeps the main camera's current x.
		return Camera.main.transform.position.x;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		this.DrawRect(this.m_FloorRects);
	}

	private void DrawRect(Rect r)
	{
		// The bottom, right, top and left edges are drawn at z = 0.
		Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x + r.width, r.y));
		Gizmos.DrawLine(new Vector3(r.x + r.width, r.y), new Vector3(r.x + r.width, r.y + r.height));
		Gizmos.DrawLine(new Vector3(r.x, r.y + r.height), new Vector3(r.x + r.width, r.y + r.height));
		Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x, r.y + r.height));
	}
}
