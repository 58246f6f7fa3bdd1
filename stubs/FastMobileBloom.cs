// Stand-in for the FastMobileBloom camera effect: a renderer effect, so an empty component here.
using UnityEngine;

public class FastMobileBloom : MonoBehaviour
{
}
