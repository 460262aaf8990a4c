/*
 * Moves the elevator rig up or down and, when the tween ends, rings the bell and opens
 * curElevatorDoor.
 */
using UnityEngine;

public class ElevatorJojulja : MonoBehaviour
{
    public Transform rigHolder;
    public Transform rig;
    TweenPosition m_Tween;

    public Elevator curElevatorDoor;

    /// <summary>
    /// 엘리베이터 이동
    /// </summary>
    /// <param name="isUp">위쪽인가?</param>
    /// <param name="delay">딜레이</param>
    public void MoveElevator(bool isUp, float delay)
    {
        // The rig moves 11.28 units in local y, up or down, over delay + 1 seconds; for example,
        // delay 2 from y 0 going up ends at y 11.28 after 3 seconds.
        m_Tween = TweenPosition.Begin(rig.gameObject, delay + 1f, new Vector3(rig.transform.localPosition.x, rig.transform.localPosition.y + ((isUp == true ? 1 : -1) * 11.28f), rig.transform.localPosition.z));
        m_Tween.method = UITweener.Method.EaseInOut;
        EventDelegate.Set(m_Tween.onFinished, delegate
        {
            /* 종료 완료 이벤트 */
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ElevatorBell);
            curElevatorDoor.DoOpenDoor();
        });
    }
}
