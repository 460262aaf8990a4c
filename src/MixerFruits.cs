/*
 * When dropped within 0.5 units of a MixerMachine, hands its color to that machine's DoMixing and
 * destroys itself.
 */
using UnityEngine;

public class MixerFruits : BaneungMulchae {
  public Color color;

  public override void ActionUp(Vector3 mousePosition) {
    base.ActionUp(mousePosition);
    Collider2D [] cols = Physics2D.OverlapCircleAll(transform.position, 0.5f);
    for( int i=0; i<cols.Length; i++ ) {
      if( cols != null && cols[i].GetComponent<MixerMachine>() != null ) {
        cols[i].GetComponent<MixerMachine>().DoMixing( this.color );
        Destroy( this.gameObject );
      }
    }
  }
}
