/*
 * A mountable item switches its local rotation, scale and position between the values it had at
 * Start and configured mount values, with a y-mirrored variant.
 */
using UnityEngine;

/*
*	Just a simple mountable item.
*/
public class Mount : JungryuckMulchae
{
  public bool m_IsMounted;
  public MountType m_Type;

  public Vector3 m_Position;
  public Vector3 m_Rotation;
  public Vector3 m_Scale = new Vector3(1.0f, 1.0f, 1.0f);
  public int m_InTriggerCount;

  Vector3 m_StartRotation;
  Vector3 m_StartScale;

  protected override void Start()
  {
    base.Start();
    m_StartRotation = this.transform.localEulerAngles;
    m_StartScale = this.transform.localScale;
  }

  /// <summary>
  /// Takes its floor from the trigger's parent, so a trigger must be passed; only rotation and
  /// scale are restored, not position.
  /// </summary>
  public virtual void ResetVisual(JuingongTrigger trigger = null)
  {
    this.m_Floor = trigger.m_Parent.m_Floor;

    transform.localEulerAngles = m_StartRotation;
    transform.localScale = m_StartScale;
    m_IsMounted = false;
  }

  public virtual void ApplyMountVisual(JuingongTrigger trigger = null)
  {
    this.PlayMountSound();
    m_IsMounted = true;

    transform.localEulerAngles = m_Rotation;
    transform.localScale = m_Scale;
    transform.localPosition = m_Position;
  }

  public virtual void ApplyReversedMountVisual(JuingongTrigger trigger = null)
  {
    this.PlayMountSound();
    m_IsMounted = true;
    // The reversed pose turns the item 180 degrees about y and negates x and z of the offset, so
    // (0.2, 0.1, 0.3) becomes (-0.2, 0.1, -0.3).
    transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y + 180, m_Rotation.z);
    transform.localScale = m_Scale;
    this.transform.localPosition = new Vector3(-m_Position.x, m_Position.y, -m_Position.z);
  }

  public virtual void PlayMountSound()
  {
  }
}
