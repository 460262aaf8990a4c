/*
 * A pourable cup. The machine fills it through FillUp, and while the cup is dragged with its pour
 * point over a JuiceCup or CoffeeCup, it tilts, plays a pouring sound once and drains through
 * FillDown. subtOffset holds the fill level from 0 to initialOffset, and Update writes it into the
 * shader's "_worldY" every frame so the liquid surface follows the cup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoffeeMachineCup : ArmsUpMount
{
    private bool isOnCup = false;
    private bool isStaying = false;
    private float subtOffset = 0;
    public float initialOffset;
    public Color liquidColor;
    public Transform liquidTrs;
    public CoffeeMachine Cm;

    public void Awake()
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        liquidTrs.transform.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        // Starts at zero until the first Update writes the real level.
        block.SetFloat("_worldY", 0);
        liquidTrs.transform.GetComponent<SpriteRenderer>().SetPropertyBlock(block);
    }

    protected override void Start()
    {
        base.Start();
        // Replaces any inspector value, so every fill step is based on 0.5.
        initialOffset = 0.5f;
    }

    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Grabbing the cup tells its machine that no cup is in the holder any more.
        Cm.cupIsIn = false;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        isStaying = false;
        isOnCup = false;
        base.ActionUp(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition)      // Mount 물체가 마우스 버튼을 누르고 있는 동안 호출 -> Update 호출 주기이므로 성능에 유의하세요
    {
        isStaying = false;
        base.ActionStay(mousePosition);
        // A nearly empty cup, below 0.05, does not pour. isStaying is already false, so Update
        // tilts the cup back.
        if(subtOffset < 0.05f)
        {
            return;
        }
        // A ray along +z, starting 0.1 above the cup, finds the 2D collider under the pour point.
        // A JuiceCup is checked before a CoffeeCup.
        Ray ray = new Ray(transform.position + new Vector3(0, 0.1f, 0), new Vector3(0, 0, 1));

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000);
        if (hit.collider != null && hit.collider.GetComponent<JuiceCup>() != null)
        {
            isStaying = true;
            if(!isOnCup)
            {
                JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
            }
            isOnCup = true;
            hit.collider.GetComponent<JuiceCup>().FillUp();
            hit.collider.GetComponent<JuiceCup>().ChangeColor(liquidColor);
            FillDown();
        }
        else if(hit.collider != null && hit.collider.GetComponent<CoffeeCup>() != null)
        {
            isStaying = true;
            if (!isOnCup)
            {
                JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
            }
            isOnCup = true;
            hit.collider.GetComponent<CoffeeCup>().FillUp();
            hit.collider.GetComponent<CoffeeCup>().ChangeColor(liquidColor);
            FillDown();
        }
        else
        {
            isOnCup = false;
        }
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, isOnCup ? 40 : 0), Time.deltaTime * 15);
    }

    public void FillDown()
    {
        if(subtOffset > 0)
        {
            // Draining removes half a fill step. With initialOffset 0.5, each pour frame takes
            // about 0.0042, so a full cup pours for about 108 frames before the 0.05 cutoff.
            subtOffset -= (initialOffset / 60f * 0.5f);
        }
    }

    public void FillUp()
    {
        if(subtOffset < initialOffset)
        {
            subtOffset += (initialOffset / 60f);
        }
    }

    

    public virtual void Update()
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        liquidTrs.transform.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        // For example, a cup at y 2 gives 1.5 when empty and 2 when full.
        block.SetFloat("_worldY", transform.position.y - initialOffset + subtOffset);
        liquidTrs.transform.GetComponent<SpriteRenderer>().SetPropertyBlock(block);

        if(!isStaying)
        {
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), Time.deltaTime * 20);
        }
    }

    private IEnumerator FillUpCo()
    {

        yield return null;
    }
}
