/*
 * Holds a color on a GameObject, white unless set otherwise.
 */
using UnityEngine;

public class ObjectColor : MonoBehaviour
{
  public Color m_Color = Color.white;
}
