/*
 * Runs a liquid-dispensing machine driven by LiquidMachineButton presses. Each stage press
 * advances through three stages. StageA plays the first clip, starts the button's waiting
 * animation and moves to StageB. StageB fills the beaker in the current slot with the selected
 * colour, shows the drip for 2 seconds and then starts StageC itself, and StageC plays the closing
 * clip and returns to StageA. Separately, TurnSlot turns the slot carousel a quarter turn and
 * ChangeColor cycles through colorList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class LiquidMachine : MonoBehaviour
{
    public Animation anim;

    public LiquidAnimStage curAnimStage;

    /// <summary>
    /// Shared by all three stage coroutines, this flag makes PlayTopAnimationA ignore presses until
    /// a stage finishes.
    /// </summary>
    private bool isAnimPlaying = false;

    private TweenRotation m_Tween;
    public Transform slotParent;

    public bool isRotating;

    private float curRotVal = 0;

    public Transform curLongBeakerSlot;
    public Transform LongBeakerSlotHolderTrs;

    /// <summary>
    /// Counts quarter turns without wrapping, and the slot child is picked with slotIdx % 4.
    /// </summary>
    int slotIdx = 0;

    bool isWaiting = false;

    public LiquidMachineButton lqdMachineButton;

    public List<Color> colorList;

    int curColorIdx = 0;

    public Transform SyringeLiquidTrs;

    public Transform DripLiquidTrs;

    public void Start()
    {
        curAnimStage = LiquidAnimStage.StageA;

        isAnimPlaying = false;
    }

    public void PlayTopAnimationA()
    {
        // Taps are ignored while the StageA or StageC animation or the StageB pour runs.
        if (isAnimPlaying)
        {
            
            return;
        }

        switch (curAnimStage)
        {
            case LiquidAnimStage.StageA:
                StartCoroutine(PlayStageA());
                break;

            case LiquidAnimStage.StageB:
                StartCoroutine(PlayStageB());
                break;

            case LiquidAnimStage.StageC:
                StartCoroutine(PlayStageC());
                break;

        }
    }

    public void TurnSlot()
    {
        if (isRotating)
        {
            return;
        }

        StartCoroutine(Rotate());

    }


    public void ChangeColor()
    {

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VendingDrop);
        curColorIdx++;

        // Wraps back to the first colour after the last one: with three colours the index runs 0,
        // 1, 2, 0.
        if (curColorIdx == colorList.Count)
        {
            curColorIdx = 0;
        }

        SyringeLiquidTrs.GetComponent<SpriteRenderer>().color = colorList[curColorIdx];

    }

    IEnumerator Rotate()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VerticalSliding);
        isRotating = true;
        // Twenty frames of 90/20 = 4.5 degrees each add up to one quarter turn about the Y axis,
        // and isRotating blocks a new turn until it ends.
        int divVal = 20;

        for (int i = 0; i < divVal; i++)
        {
            slotParent.transform.Rotate(0, 90f / divVal, 0);
            yield return null;
        }

        isRotating = false;
        slotIdx++;
        // After the turn the current slot advances, so the fifth turn gives slotIdx 5 and child 1
        // of LongBeakerSlotHolderTrs.
        curLongBeakerSlot = LongBeakerSlotHolderTrs.GetChild(slotIdx % 4);
        yield return null;
    }


    IEnumerator PlayStageA()
    {
        isAnimPlaying = true;
        anim.Play("LiquidMachineAnim_v01");
        yield return new WaitForSeconds(anim.GetClip("LiquidMachineAnim_v01").length);
        isAnimPlaying = false;
        // The stage moves to B only after the clip's full length has passed, and the button then
        // starts its waiting animation as a cue.
        curAnimStage = LiquidAnimStage.StageB;
        lqdMachineButton.GetComponent<Animation>().Play("LqdAnimWating");
        yield return null;
    }

    IEnumerator PlayStageB()
    {
        isAnimPlaying = true;
        lqdMachineButton.GetComponent<Animation>().Stop();
        var targetBeakerHolder = curLongBeakerSlot.GetComponent<LiquidMachineSlotHole>().longBeakerHolderTrs;

        // The beaker is filled only when the slot's holder has one, but the pour sound and drip
        // play either way.
        if (targetBeakerHolder.childCount != 0)
        {

            targetBeakerHolder.GetChild(0).GetComponent<LongBeaker>().FullyFillUp(colorList[curColorIdx]);
        }

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
        DripLiquidTrs.GetChild(0).GetComponent<SpriteRenderer>().color = colorList[curColorIdx];
        DripLiquidTrs.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        DripLiquidTrs.gameObject.SetActive(false);
        // StageC is started from here rather than by a press, and isAnimPlaying stays true through
        // it until StageC finishes.
        StartCoroutine(PlayStageC());
        yield return null;

    }

    IEnumerator PlayStageC()
    {
        isAnimPlaying = true;
        anim.Play("LiquidMachineAnimB_v01");
        yield return new WaitForSeconds(anim.GetClip("LiquidMachineAnimB_v01").length);
        isAnimPlaying = false;
        curAnimStage = LiquidAnimStage.StageA;
        yield return null;

    }
    public enum LiquidAnimStage
    {
        StageA,
        StageB,
        StageC
    }
}
