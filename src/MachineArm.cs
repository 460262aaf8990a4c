/*
 * A pressable arm that plays pushSound and one clip picked at random from animString on each
 * press. DoAnim forwards to testTableGrp.DoFilling and DoAdditionalSound plays additionalSound,
 * and this class calls neither of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MachineArm : BaneungMulchae
{
    public Animation anim;

    public List<string> animString;

    public SoriJongryu pushSound, additionalSound;

    public TestTableGroup testTableGrp;


    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        int animCnt = animString.Count;


        // Random.Range with ints excludes the upper bound, so three names give 0, 1 or 2.
        int randVal = Random.Range(0, animCnt);

        anim.Play(animString[randVal]);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(pushSound);


    }



    public void DoAnim()
    {
        testTableGrp.DoFilling();
    }


    public void DoAdditionalSound()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(additionalSound);
    }
}
