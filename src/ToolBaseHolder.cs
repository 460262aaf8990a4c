/*
 * Component with no members, so it adds nothing beyond MonoBehaviour itself.
 */
using UnityEngine;

public class ToolBaseHolder : MonoBehaviour {

}
