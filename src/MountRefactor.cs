/*
 * A mountable item records the trigger it is mounted on, applies a configured or y-mirrored local
 * pose, and restores its starting rotation and scale on reset. Mounting disables its own 2D
 * colliders and resetting re-enables them, but only when m_CanUnmount is false.
 */
using UnityEngine;

/*
*	Just a simple mountable item.
*/
public class MountRefactor : JungryuckMulchae
{
  public bool m_HasMountSound;
  public MountType m_Type;
  public bool m_IsMounted;

  protected JuingongTrigger m_Trigger;

  public Vector3 m_Position;
  public Vector3 m_Rotation;
  public Vector3 m_Scale = new Vector3(1.0f, 1.0f, 1.0f);

  protected Vector3 m_InitRotation;
  protected Vector3 m_InitScale;

  public bool m_CanUnmount = true;

  protected override void Start()
  {
    base.Start();
    // Captured at Start, so ResetVisual restores whatever pose the item had then, while position
    // stays where it is.
    m_InitRotation = this.transform.localEulerAngles;
    m_InitScale = this.transform.localScale;
  }

  public virtual void SetParent(Transform t)
  {
    this.transform.SetParent(t);
  }

  public virtual void ResetVisual(JuingongTrigger ct)
  {
    m_Trigger = null;

    transform.localEulerAngles = m_InitRotation;
    transform.localScale = m_InitScale;
    m_IsMounted = false;

    EnableColliders(true);
  }

  public virtual void ApplyMountVisual(JuingongTrigger ct)
  {
    m_Trigger = ct;
    m_IsMounted = true;

    transform.localEulerAngles = m_Rotation;
    transform.localScale = m_Scale;
    transform.localPosition = m_Position;

    EnableColliders(false);
  }

  public virtual void ApplyReversedMountVisual(JuingongTrigger ct)
  {
    m_Trigger = ct;
    m_IsMounted = true;

    // The same pose as ApplyMountVisual turned 180 degrees about y, with x and z of the offset
    // negated.
    transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y + 180, m_Rotation.z);
    transform.localScale = m_Scale;
    this.transform.localPosition = new Vector3(-m_Position.x, m_Position.y, -m_Position.z);

    EnableColliders(false);
  }

  public virtual void MountSound()
  {
    if (!m_HasMountSound) return;
  }

  protected void EnableColliders(bool value)
  {
    // With m_CanUnmount true, the colliders keep their current state.
    if (m_CanUnmount)
      return;
    Collider2D[] otherColliders = GetComponents<Collider2D>();
    for (int i = 0; i < otherColliders.Length; i++)
    {
      otherColliders[i].enabled = value;
    }
  }
}
