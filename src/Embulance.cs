/*
 * Empty BaneungMulchae subclass with no behaviour of its own.
 */
using UnityEngine;

public class Embulance : BaneungMulchae
{
}
