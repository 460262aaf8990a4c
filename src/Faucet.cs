/*
 * Water state flag for a faucet, set by FaucetButton presses.
 */
using UnityEngine;

public class Faucet : MonoBehaviour
{
    public bool isWaterOn;
}
