/*
 * Empty marker component; EdongMulchae.IsInElevator treats a hit collider carrying it as the
 * elevator floor.
 */
using UnityEngine;

public class ElevatorHolder : MonoBehaviour
{
}
