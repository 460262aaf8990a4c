/*
 * Runs one filling sequence for a test table. A random color fills the bowl beaker in its holder,
 * a trail in that color animates across, then both small beakers fill with the same color and the
 * trail is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestTableGroupB : TestTableGroup
{
    public Transform trailTrs;
    public GameObject trailPrefab;
    public string trailAnimName;

    public BowlBeakerSnapperHolder bowlBeakerSnapperHolder;
    public SmallBeakerSnapperHolder smallBeakerSnapperHoler;
    public SmallBeakerSnapperHolder smallBeakerSnapperHolerB;


    public List<Color> targetColorList;

    public override void DoFilling()
    {
        StartCoroutine(StartTrailAnim());
    }

    IEnumerator StartTrailAnim()
    {
        // Random.Range with ints excludes the upper bound, so any list entry can be picked; the
        // list needs at least one color.
        int colorIdx = Random.Range(0, targetColorList.Count);
        Color curColor = targetColorList[colorIdx];

        var snapper = bowlBeakerSnapperHolder.m_SnapObject;
        if (snapper != null)
        {
            var bowlBeakerBottle = snapper.transform.GetComponent<BowlBeakerBottle>();
            bowlBeakerBottle.FullyFillUp(curColor);
        }


        yield return new WaitForSeconds(2f);


        // The trail is spawned two seconds after the bowl fills and placed at trailTrs's origin;
        // its first child must hold the TrailRenderer.
        GameObject trailG = Instantiate(trailPrefab);
        trailG.transform.parent = trailTrs;
        trailG.transform.localPosition = new Vector3(0, 0, 0);

        trailG.transform.GetChild(0).GetComponent<TrailRenderer>().startColor = curColor;
        trailG.transform.GetChild(0).GetComponent<TrailRenderer>().endColor = curColor;
        Animation anim = trailG.GetComponent<Animation>();
        anim.Play(trailAnimName);
        // Waiting for the clip's length means the small beakers fill only after the trail
        // animation has finished.
        yield return new WaitForSeconds(anim.GetClip(trailAnimName).length);


        var snapperB = smallBeakerSnapperHoler.m_SnapObject;
        if (snapperB != null)
        {
            var bottle = snapperB.transform.GetComponent<BeakerBottle>();
            bottle.FullyFillUp(curColor);
        }

        var snapperC = smallBeakerSnapperHolerB.m_SnapObject;
        if (snapperC != null)
        {
            var bottle = snapperC.transform.GetComponent<BeakerBottle>();
            bottle.FullyFillUp(curColor);
        }

        yield return new WaitForSeconds(2f);

        Destroy(trailG);
	
        yield return null;
    }

}
