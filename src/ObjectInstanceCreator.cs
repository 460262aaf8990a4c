/*
 * On the first press, leaves a hidden, non-draggable copy at the starting spot and turns this
 * object into a visible, gravity-driven instance registered with the parent's
 * ObjectInstanceLimiter.
 */
using UnityEngine;

public class ObjectInstanceCreator : BaneungMulchae
{
  public bool m_ResetRotation;
  [HideInInspector]
  public bool m_Dublicated;

  protected ObjectInstanceLimiter m_Parent;
  Vector3 initPos;

  protected override void Start(){
    base.Start();
    this.initPos = this.transform.localPosition;
  }

  public override void ActionDown(Vector3 mousePosition)
  {
    base.ActionDown(mousePosition);

    if (!m_Dublicated)
    {
      CreateInstance();
    }
  }

  protected virtual void CreateInstance()
  {
    // The copy is made before m_Dublicated is set, so it carries false and can spawn again.
    GameObject instance = Instantiate(this.gameObject, this.gameObject.transform.position, this.gameObject.transform.rotation);
    instance.name = gameObject.name;
    instance.transform.SetParent(this.gameObject.transform.parent);
    instance.transform.localScale = this.gameObject.transform.localScale;
    instance.transform.localPosition = this.initPos;
    instance.transform.GetComponent<SpriteRenderer> ().enabled = false;
    instance.GetComponent<JungryuckMulchae> ().m_IsDraggable = false;

    if (m_ResetRotation)
    {
      transform.localRotation = Quaternion.identity;
    }

    if (m_Parent == null)
    {
      m_Parent = transform.parent.GetComponent<ObjectInstanceLimiter>();
    }

    // The parent must carry an ObjectInstanceLimiter. That limiter keeps m_MaxCount instances, so
    // with 10, adding the eleventh destroys the oldest.
    m_Parent.AddInstance(this.gameObject);

    m_Dublicated = true;
    EnableOrder(true);

    GetComponent<SpriteRenderer> ().enabled = true;
    GetComponent<JungryuckMulchae> ().EnableGravity (true);
  }
}
