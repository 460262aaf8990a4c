/*
 * PutLqd shows the lqd sprite and tints it with the given colour.
 */
using UnityEngine;

public class MicroScopePan : MonoBehaviour
{
    public Transform lqd;

    public void PutLqd(Color color)
    {
        lqd.gameObject.SetActive(true);
        lqd.GetComponent<SpriteRenderer>().color = color;
    }
}
