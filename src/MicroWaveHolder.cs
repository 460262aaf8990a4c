/*
 * Adds no members to SnapperHolder, giving microwave holders their own component type.
 */
using UnityEngine;

public class MicroWaveHolder : SnapperHolder
{
}
