/*
 * Animates a beaker's liquid as other beakers pour into it, then passes its color on to a small
 * beaker. While pouring, FilledByOtherBeakers must be called every frame: it raises the particle
 * emission rate and sets a flag that Update clears; on any frame without that call, Update lowers
 * the rate. FinishedFilling starts the trail coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LargeBeaker : MonoBehaviour
{
    public ParticleSystem ptc;
    ParticleSystem.EmissionModule ptcEm;

    float emRateVal;
    public Transform lqdTrs;
    Color curColor = Color.white;
    bool isFilling;

    public Transform trailObj;
    public GameObject trailPrefab;
    public Transform SmallBeakerPackHolder;
    public void Start()
    {
        ptcEm = ptc.emission;
    }

    public void FilledByOtherBeakers()
    {
        isFilling = true;
        // The rate climbs in 0.5 steps, capped at 4.0; starting from 0, eight calls reach the cap.
        if (emRateVal < 4.0f)
        {
            emRateVal += 0.5f;

        }
        ptcEm.rateOverTime = emRateVal;
    }

    public void FinishedFilling()
    {
        isFilling = false;
        StartCoroutine(StartTrailAnim());
    }

    // Update is called once per frame
    public void Update()
    {
        if (!isFilling)
        {
            if (emRateVal > 0)
            {
                // Drops the rate by 1 per frame, never below zero.
                emRateVal = Mathf.MoveTowards(emRateVal, 0, 1);
            }
            ptcEm.rateOverTime = emRateVal;
        }
        isFilling = false;

    }
    public void ChangeColor(Color color)
    {
        // Moves only part of the way each call, so the color shifts gradually when called
        // repeatedly.
        curColor = Color.Lerp(curColor, color, Time.deltaTime * 5.0f);
        lqdTrs.GetComponent<SpriteRenderer>().color = curColor;
    }

    IEnumerator StartTrailAnim()
    {
        GameObject trailG = Instantiate(trailPrefab);
        trailG.transform.parent = trailObj;
        trailG.transform.localPosition = new Vector3(0, 0, 0);
        trailG.GetComponent<TrailRenderer>().startColor = curColor;
        trailG.GetComponent<TrailRenderer>().endColor = curColor;
        ptc.startColor = curColor + new Color(0.5f, 0.5f, 0.5f);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bubble);
        Animation anim = trailG.GetComponent<Animation>();
        anim.Play("SecretLiquidAnim_v01");
        yield return new WaitForSeconds(anim.GetClip("SecretLiquidAnim_v01").length);
        // Only the first child of the holder gets the color, and only if there is one.
        if (SmallBeakerPackHolder.childCount != 0)
        {
            SmallBeakerPackHolder.GetChild(0).GetComponent<BeakerBottle>().FullyFillUp(curColor);
        }
        yield return new WaitForSeconds(2.0f);
        Destroy(trailG);
        yield return null;
    }
}
