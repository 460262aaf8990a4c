/*
 * An AnimatingMount with a selectable hand type, whose SetParent simply defers to the base.
 */
using UnityEngine;

public class MountToOtherHand : AnimatingMount
{
  public enum HandType{
    Both,
    Left,
    Right
  }
  JuingongTrigger m_OtherHand;
  public HandType m_HandType;

  public override void SetParent(Transform t)
  {
    base.SetParent(t);
  }
}
