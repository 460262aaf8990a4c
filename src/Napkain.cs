/*
 * On the first press, tells the WallNapkain two levels up to emit. Every press then reparents the
 * napkin to the current level and, if set, applies the manual scale.
 */
using UnityEngine;

/*
*	Just a simple mountable item.
*/
public class Napkain : ArmsUpMount
{
  WallNapkain wNapkain;
  bool isAtWallNapkain = true;

  public override void ActionDown(Vector3 mousePosition)
  {
    base.ActionDown(mousePosition);
    if( isAtWallNapkain ) {
      wNapkain = gameObject.transform.parent.parent.GetComponent<WallNapkain>();
      wNapkain.EmitNapkain();
      isAtWallNapkain = false;
    }

    base.transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();

    if (m_UseManualInitScale)
    {
      base.transform.localScale = m_ManualInitScale;
    }
  }
}
