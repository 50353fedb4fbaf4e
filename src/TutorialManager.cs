/*
 * Only holds the static TutorialIndex, 0 at start.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static int TutorialIndex = 0;//教程步骤
}
