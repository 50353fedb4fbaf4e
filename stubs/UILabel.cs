// Stand-in for NGUI's UILabel (a Unity asset, not a package): the text and colour a label shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}
