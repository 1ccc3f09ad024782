/*
 * The three backdrop images that cMainHudView fades together.
 */
using UnityEngine;
using UnityEngine.UI;

public class rBackground : MonoBehaviour 
{
    public Image background;
    public Image dark;
    public Image glow;
}
