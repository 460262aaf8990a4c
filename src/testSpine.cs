/*
 * Plays a looping Idle on track 0 at startup, with a one-shot DragHorizontalRight layered on track
 * 5.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class testSpine : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var sklAnim = GetComponent<SkeletonAnimation>();

        var idle = sklAnim.state.SetAnimation(0, "Idle", true);
        idle.timeScale = 1.0f;

        var drag = sklAnim.state.SetAnimation(5, "DragHorizontalRight", false);
        drag.timeScale = 1.0f;
        // The drag starts halfway through its one-second mix.
        drag.mixTime = 0.5f;
        drag.MixDuration = 1.0f;
    }

}
