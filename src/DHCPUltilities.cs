/*
 * Empty component with no members; adding it changes no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHCPUltilities : MonoBehaviour
{
}
