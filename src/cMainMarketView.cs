/*
 * Builds and animates the market hub screen for cMainMarket. Open creates the "MainMarket" view,
 * shows or hides the free-coins button by ad availability, and slides the panel in. Close pops the
 * view, then plays the exit tween, and the end of that tween reports back to cMainMarket before
 * destroying the view object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// This is a plain class rather than a MonoBehaviour, which is why destruction goes through
/// Object.Destroy.
/// </summary>
public class cMainMarketView
{
  //------------------Variables----------------//
  GameObject mainMarket;
  rMainMarket mainMarketRef;
  //------------------Functions-----------------//

  public void Open()
  {
    mainMarket = cViewStack.Instance.CreateView("MainMarket",
                                                  cMainMarket.Instance.BackButtonClicked,
                                                  ViewScreenType.FullScreenMenu,
                                                  Layer.Medium);
    mainMarketRef = mainMarket.GetComponent<rMainMarket>();
    SetAdsObject();
    PlayInitialAnimations();
  }

  public void SetAdsObject()
  {
    if(cAds.Instance.IsAdsAvailable())
    {
      mainMarketRef.freeCoinsObject.SetActive(true);
    }
    else
    {
      mainMarketRef.freeCoinsObject.SetActive(false);
    }
  }

  public void PlayInitialAnimations()
  {
    mainMarketRef.parent.transform.localPosition = new Vector3(0, 500, 0);
    Sequence seq = DOTween.Sequence();
    // The two steps are appended: the panel drops from y 500 to 0 in 0.2 s, then the free-coins
    // button scales to full size in another 0.2 s, 0.4 s in all.
    seq.Append(mainMarketRef.parent.transform.DOLocalMoveY(0,
                                                0.2f).
                                                SetEase(Ease.OutCubic)).
                                                Append(mainMarketRef.freeCoinsObject.transform.DOScale(Vector3.one,0.2f).
                                                SetEase(Ease.OutBack));
    seq.Play();
  }


  public void PlayExitAnimations()
  {
    Sequence seq = DOTween.Sequence();
    // These are joined, so the panel rising to y 800 and the button shrinking to zero both take
    // the same 0.2 s before DestroyGameObject.
    seq.Append(mainMarketRef.parent.transform.DOLocalMoveY(800,
                                                0.2f).
                                                SetEase(Ease.InBack)).
                                                Join(mainMarketRef.freeCoinsObject.transform.DOScale(Vector3.zero,0.2f).
                                                SetEase(Ease.InBack)).AppendCallback(DestroyGameObject);
    seq.Play();
  }

  public void Close()
  {
    cViewStack.Instance.PopView(mainMarket);
    PlayExitAnimations();
  }

  void DestroyGameObject()
  {
    // The controller runs its callback before the screen object is removed.
    cMainMarket.Instance.ExitAnimationCompleted();
    Object.Destroy(mainMarket);
  }
}
