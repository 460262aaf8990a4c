using UnityEngine;
using Spine.Unity;
using Spine;

public class testSpine : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var sklAnim = GetComponent<SkeletonAnimation>();

        var A = sklAnim.state.SetAnimation(0, "Idle", true);
        A.timeScale = 1.0f;

        // Track 5 plays the drag once over the looping Idle on track 0.
        var B = sklAnim.state.SetAnimation(5, "DragHorizontalRight", false);
        B.timeScale = 1.0f;
        B.mixTime = 0.5f;
        B.MixDuration = 1.0f;
    }

}
