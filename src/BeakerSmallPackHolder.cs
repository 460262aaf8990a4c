/*
 * Component with empty Start and Update; it holds no behavior.
 */
using UnityEngine;

public class BeakerSmallPackHolder : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
