/*
 * Holds a slot hole object and a slot transform; Start and the loop over SlotTransform's children
 * have empty bodies.
 */
using UnityEngine;

public class LiquidMachineController : MonoBehaviour
{

    public GameObject SlotHole;

    public Transform SlotTransform;

    public void Start()
    {

	  }

	private void SetSlotHoleItem ()
	{
		for (int i = 0; i < SlotTransform.childCount; i++)
		{
			
		
		}
	}
}
