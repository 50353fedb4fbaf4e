/*
 * Only carries the static flag handAd, false at start.
 */
using UnityEngine;

public class HomeKey : MonoBehaviour
{
    public static bool handAd = false;
}
