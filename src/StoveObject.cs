/*
 * Provides empty cook hooks that StoveHolder calls when a stove item is snapped on or released.
 */
using UnityEngine;

public class StoveObject : ArmsUpMount
{
    public virtual void DoCook()
    {
        
    }
    public virtual void FinishCook()
    {

    }
}
