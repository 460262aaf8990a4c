/*
 * Switches a long beaker between its equipped and loose looks, and moves the inherited lqdTrs
 * liquid to local y 0.45 when equipped and 0.11 when not.
 */
using UnityEngine;

public class LongBeaker : BeakerBottle
{

    public Transform equippedTrs;
    public Transform nonEquippedTrs;

    public void Equipped()
    {
        equippedTrs.gameObject.SetActive(true);
        nonEquippedTrs.gameObject.SetActive(false);

        lqdTrs.localPosition = new Vector3(0, 0.45f, -0.03f);
    }

    public void NonEquipped()
    {
        equippedTrs.gameObject.SetActive(false);
        nonEquippedTrs.gameObject.SetActive(true);
        lqdTrs.localPosition = new Vector3(0, 0.11f, -0.03f);

    }
}
