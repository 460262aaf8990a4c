using UnityEngine;

// Bandage is a tool that can be attached to the char's hand.
public class Bandage : ArmsUpMount
{
}
