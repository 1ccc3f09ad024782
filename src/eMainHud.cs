/*
 * Currency button handlers on the main HUD: the coins one logs its analytics event before the
 * sound and market switch, the gems one after.
 */
using UnityEngine;

public class eMainHud : MonoBehaviour 
{
    public void CoinsButtonClicked()
    {
        cAnalytics.Instance.LogEvent(kAnalytics.kCoinsMarketOpenWithSender, kAnalytics.kHud);
        cGameAudio.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        cMainHud.Instance.CoinsMarketPressed();
    }

    public void GemsButtonClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        cMainHud.Instance.GemsMarketPressed();
        cAnalytics.Instance.LogEvent(kAnalytics.kGemsMarketOpenWithSender, kAnalytics.kHud);
    }
}
