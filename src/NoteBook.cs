/*
 * Each press plays a paper sound and toggles the child ViewA; noteBookOn tracks the state, so the
 * first press shows it.
 */
using UnityEngine;

public class NoteBook : BaneungMulchae {
  private bool noteBookOn = false;

  public override void ActionDown( Vector3 mousePosition ) {
    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ReserVationPaper);
    if( noteBookOn == false ) {
      noteBookOn = true;
      transform.Find("ViewA").gameObject.SetActive(true);
    }
    else {
      noteBookOn = false;
      transform.Find("ViewA").gameObject.SetActive(false);
    }
  }
}
