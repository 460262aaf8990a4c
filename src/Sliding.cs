/*
 * Spawns a fresh SlidingPrefab copy at slidingStartHolder and links its SlidingSnapper back here;
 * SlidingSnapper.FinishAnim calls this to replace itself.
 */
using UnityEngine;

public class Sliding : BaneungMulchae
{
    public GameObject SlidingPrefab;
    public Transform slidingStartHolder;
    public Pool Pool;

    public void GenerateSlidingHolder()
    {
        GameObject go = Instantiate(SlidingPrefab, slidingStartHolder);
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<SlidingSnapper>().sliding = this;
    }
}
