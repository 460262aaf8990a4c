/*
 * A button that, when pressed, stops aiming on any current elevator door, calls OpenScene, stops
 * all sounds, plays a click and asks the scene controller to load sceneName with camStartPosition.
 */
using UnityEngine;
using System.Collections;

public class NextSignButton : BaneungMulchae {
  public int nextLevel;
  public string sceneName;
  public Vector3 nextCamPosition;
  private Vector3 buttonLocalPosition;

  public SceneData.StartCamPosition camStartPosition;

  protected override void Start() {
    buttonLocalPosition = this.transform.localPosition;
    base.Start();
  }

  public override void ActionDown( Vector3 mousePosition ) {
    base.ActionDown( mousePosition );
    this.MoveNextLevel();
  }

  public void MoveNextLevel() {
    buttonLocalPosition = this.transform.localPosition;
    // The check skips the door update when no elevator door is current.
    if (JungangJojulja._Instance.Elevator.curElevatorDoor != null)
    {
      JungangJojulja._Instance.Elevator.curElevatorDoor.isAimIng = false;
    }
    JungangJojulja._Instance.OpenScene();
    JungangJojulja._Instance.StopAllSounds();
    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ButtonClick);
    JungangJojulja._Instance.sceneJojulja.MoveNextLevelButton(this.sceneName, this.camStartPosition);
  }
  /// <summary>
  /// Fades to black, waits half a second, sets the camera floor to nextLevel, destroys the floor
  /// objects and loads sceneName additively, then fades back in.
  /// </summary>
  IEnumerator MoveNextLevelCo() {
    JungangJojulja._Instance.m_Camera.transform.parent.Find("FadeFrontSprite").GetComponent<FaderInScene>().FadeToBlack(null);
    yield return new WaitForSeconds(0.5f);
    JungangJojulja._Instance.m_Camera.m_CurrentFloor = this.nextLevel;
    Destroy( JungangJojulja._Instance.m_Camera.m_FloorObjects );
    Application.LoadLevelAdditive(sceneName);
    JungangJojulja._Instance.m_Camera.transform.parent.Find("FadeFrontSprite").GetComponent<FaderInScene>().FadeToAlpha(null);
    yield return new WaitForSeconds(0.5f);
    yield return null;
  }
}
