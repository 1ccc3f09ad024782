/*
 * Close button of the preview dialog: plays the back sound, then closes through cPreviewMarket.
 */
using UnityEngine;

public class ePreviewMarketSet : MonoBehaviour
{
    public void CloseClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cPreviewMarket>.Instance.Close();
    }
}
