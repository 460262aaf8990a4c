/*
 * A draggable mixer takes a color from dropped fruit, refills its liquid after each mix, and pours
 * that color into a JuiceCup beneath it while dragged. subtOffset is the shared liquid level:
 * DoMixing zeroes it, Update raises it, pouring lowers it, and Update writes it into the liquid
 * sprite's material every frame.
 */
using UnityEngine;
using System.Collections;

public class MixerMachine : BaneungMulchae {
  public Color curColor = Color.white;
  private Transform liquid;

  public float subtOffset;
  private float subtOffsetTarget;
  private bool isStaying;
  private bool isOnCup;
  private bool isUsed = false;

  public override void ActionUp(Vector3 mousePosition) {
    this.isStaying = false;
    this.isOnCup = false;

    base.ActionUp(mousePosition);
  }

  public override void ActionStay(Vector3 mousePosition) {
    this.isStaying = true;

    base.ActionStay(mousePosition);

    // Casts along +z from just above the pivot to find the 2D collider under the machine.
    Ray ray = new Ray(transform.position + new Vector3(0,0.1f,0), new Vector3(0,0,1));
    RaycastHit2D coll = Physics2D.GetRayIntersection(ray,1000);
    if( coll.collider != null && coll.collider.GetComponent<JuiceCup>() != null ) {
      // The pouring sound plays only on the frame a cup is first found, not on every stay frame.
      if( isOnCup == false ) {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
      }
      isOnCup = true;

      coll.collider.GetComponent<JuiceCup>().FillUp();
      coll.collider.GetComponent<JuiceCup>().ChangeColor( this.curColor );
      this.isUsed = true;
      // Pouring lowers the level by 0.005 per frame, and isUsed stops Update from refilling until
      // the next DoMixing.
      if( subtOffset > 0 ) {
        subtOffset -= 0.005f;
      }
    }
    else {
      isOnCup = false;
    }
  }

  public virtual void Update() {
    // From 0, steps of 0.025 reach 0.7 in 28 frames.
    if( isOnCup == false && this.subtOffset < 0.7f && this.isUsed == false ) {
      subtOffset += 0.025f;
    }

    GetComponent<Animator>().SetBool("flowing", isOnCup ? true : false);

    MaterialPropertyBlock block = new MaterialPropertyBlock ();
    transform.Find("mixerMachineLiquid").GetComponent<SpriteRenderer> ().GetPropertyBlock (block);
    // With y at 1 and subtOffset at 0.7, _worldY is 1.4.
    block.SetFloat ("_worldY", (transform.position.y - 0.3f) + subtOffset);
    block.SetColor ("_less", this.curColor);
    transform.Find("mixerMachineLiquid").GetComponent<SpriteRenderer> ().SetPropertyBlock (block);
  }

  public void DoMixing( Color color ) {
    this.subtOffset = 0;
    this.curColor = color;
    StartCoroutine( DoMixingCo() );
  }
  IEnumerator DoMixingCo() {
    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Mixing);
    isUsed = false;
    JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.MixingParticle,this.gameObject.transform.position+new Vector3(0,0,-5),2.0f);
    GetComponent<Animator>().SetBool("mixing",true);
    yield return new WaitForSeconds(1.0f);
    GetComponent<Animator>().SetBool("mixing",false);
    yield return 0;
  }
}
