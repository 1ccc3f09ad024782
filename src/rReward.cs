/*
 * ShowReward reads these from the Reward prefab: it sets the texts, enables one stack image, and
 * flies each coins or gems Transform to the HUD or avatar target.
 */
using UnityEngine;
using UnityEngine.UI;

public class rReward : MonoBehaviour 
{
    public Transform coinsPrizeMoveDestination;
    public Transform gemsPrizeMoveDestination;
    public Transform coinsPrizeMoveToAvatar;
    public Transform gemsPrizeMoveToAvatar;
    public GameObject coinsStackImage;
    public GameObject gemsStackImage;
    public Transform[] gems;
    public Transform[] coins;
    public Image[] gemsImages;
    public Image[] coinsImages;
    public Text rewardText;
    public Text prizeValue;
}
