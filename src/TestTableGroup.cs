/*
 * Runs a timed filling sequence for a test table. TestTableGroup exposes DoFilling as a no-op
 * hook, and TestTableGroupA overrides it to start a coroutine. The coroutine picks one random
 * color, tints the machine splatter and fills any snapped bowl beaker. After 2 s it spawns a
 * colored trail under trailTrs and plays its animation. When that ends it fills any snapped small
 * beaker, then destroys the trail 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class TestTableGroup : MonoBehaviour
{

    /// <summary>
    /// Empty in the base class, so calling it on a plain TestTableGroup does nothing.
    /// </summary>
    public virtual void DoFilling()
    {

    }

}

public class TestTableGroupA : TestTableGroup
{
    public Transform trailTrs;
    public GameObject trailPrefab;
    public string trailAnimName;

    public BowlBeakerSnapperHolder bowlBeakerSnapperHolder;
    public SmallBeakerSnapperHolder smallBeakerSnapperHoler;

    public List<Color> targetColorList;

    public Transform machinSplatterTrs;


    public override void DoFilling()
    {
        StartCoroutine(StartTrailAnim());


    }

    IEnumerator StartTrailAnim()
    {
        // The integer Random.Range excludes its upper bound. With 3 colors it returns index 0, 1
        // or 2.
        var colorIdx = Random.Range(0, targetColorList.Count);
        var curColor = targetColorList[colorIdx];

        machinSplatterTrs.GetComponent<SpriteRenderer>().color = curColor;


        var snapper = bowlBeakerSnapperHolder.m_SnapObject;
        // Each beaker is filled only if an object is snapped into its holder.
        if (snapper != null)
        {
            var bowlBeakerBottle = snapper.transform.GetComponent<BowlBeakerBottle>();
            bowlBeakerBottle.FullyFillUp(curColor);
        }

        yield return new WaitForSeconds(2f);

        var trailG = Instantiate(trailPrefab);
        trailG.transform.parent = trailTrs;
        // The local position is zeroed after parenting so the trail starts exactly at trailTrs.
        trailG.transform.localPosition = new Vector3(0f, 0f, 0f);
        trailG.GetComponent<TrailRenderer>().startColor = curColor;
        trailG.GetComponent<TrailRenderer>().endColor = curColor;

        var anim = trailG.GetComponent<Animation>();
        anim.Play(trailAnimName);

        // Waits one full trail clip, so the small beaker fills when the animation ends.
        yield return new WaitForSeconds(anim.GetClip(trailAnimName).length);

        var snapperB = smallBeakerSnapperHoler.m_SnapObject;
        if (snapperB != null)
        {
            var beakerBottle = snapperB.transform.GetComponent<BeakerBottle>();
            beakerBottle.FullyFillUp(curColor);
        }

        yield return new WaitForSeconds(2f);

        Destroy(trailG);




        yield return null;
    }
}
