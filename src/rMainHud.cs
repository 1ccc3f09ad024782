/*
 * Main HUD references; cMainHudView writes the trophy count into totalXp.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMainHud : MonoBehaviour 
{
    public Text totalXp;
    public Text totalCoins;
    public Text totalGems;
    public Image BG;
    public Transform header;
}
