/*
 * Each frame copies TargetTrs's world position onto this slot hole, whose longBeakerHolderTrs
 * holds the beaker LiquidMachine fills.
 */
using UnityEngine;

public class LiquidMachineSlotHole : MonoBehaviour
{
    public Transform longBeakerHolderTrs;

    public Transform TargetTrs;

    private void Start()
    {

    }

    public void Update()
    {
        transform.position = TargetTrs.position;
    }

}
