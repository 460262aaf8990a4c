/*
 * Pins the object's z to its starting value every frame, leaving x and y free to change.
 */
using UnityEngine;

public class FixZ:MonoBehaviour
{
    private float zFloat;
    void Start()
    {
        zFloat = transform.position.z;
    }

    private void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, zFloat);
    }
}
