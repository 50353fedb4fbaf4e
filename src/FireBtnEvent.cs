/*
 * Only carries the static flag isUserShoot, false at start.
 */
using UnityEngine;

public class FireBtnEvent : MonoBehaviour
{
    public static bool isUserShoot = false;//用户是否射击过
}
