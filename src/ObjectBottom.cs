/*
 * Marks a horizontal base line offset by m_Center from the object, and gives its left end, center
 * and right end in world space.
 */
using UnityEngine;

public class ObjectBottom : MonoBehaviour
{
  public Vector3 m_Center;
  public float m_Width = 0.5f;
  public float m_Height = 0.5f;

  public Vector3 GetRightSidePoint()
  {
    return transform.position + m_Center + Vector3.right * m_Width / 2;
  }

  public Vector3 GetLeftSidePoint()
  {
    return transform.position + m_Center - Vector3.right * m_Width / 2;
  }

  public Vector3 GetCenterPoint()
  {
    return transform.position + m_Center;
  }

  /// <summary>
  /// Index 0 is left, 1 center and 2 right, and any other index gives Vector3.zero. With m_Width
  /// 0.5, the ends lie 0.25 either side of center.
  /// </summary>
  public Vector3 GetPointByIndex(int i)
  {
    switch (i)
    {
      case 0:
        return GetLeftSidePoint();
      case 1:
        return GetCenterPoint();
      case 2:
        return GetRightSidePoint();
      default:
        return Vector3.zero;
    }
  }

  //Use this for debug drawing
   void OnDrawGizmos()
   {
    Gizmos.color = Color.black;
    Gizmos.DrawLine (transform.position +m_Center, transform.position + m_Center + Vector3.right * m_Width/2);
    Gizmos.DrawLine (transform.position+m_Center , transform.position + m_Center - Vector3.right * m_Width/2);
   }
}
