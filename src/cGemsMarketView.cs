/*
 * Shows the full-screen gem shop, mirroring the coin shop's flow. Open builds the "GemMarket" view
 * and caches its rGemMarket references, and PopulateGemsMarketData fills one item slot per economy
 * entry. The entry tween carries the view object as its id, and its light blink runs on the
 * cGemsMarket singleton. This lets Close cancel both before the exit tween. When the exit tween
 * finishes, cGemsMarket.ExitAnimationCompelete runs and then the view object is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class cGemsMarketView : MonoBehaviour
{
  //------------------Variables----------------//
  //Local
  rGemMarket gemsMarketRefs;
  GameObject gemsMarket;

  //------------------Functions-----------------//
  public void Open()
  {
    gemsMarket = cViewStack.Instance.CreateView("GemMarket",
                                                  cGemsMarket.Instance.CloseButtonClicked,
                                                  ViewScreenType.FullScreenMenu,
                                                  Layer.Medium);
    // Every later method reads gemsMarketRefs or gemsMarket, so Open has to be called first.
    gemsMarketRefs = gemsMarket.GetComponent<rGemMarket>();
    PlayInitialAnimation();
  }

  public void PlayInitialAnimation()
  {
    // The logo starts 200 units above its rest position and the gem block 500 below; both tween
    // back to y 0 in parallel over 0.5 s.
    Sequence seq = DOTween.Sequence();
    //make sure logo is outside the screen
    gemsMarketRefs.logo.transform.localPosition = new Vector3(0, 200f, 0);

    //make sure gems are outside the screen
    gemsMarketRefs.gemItems.transform.localPosition = new Vector3(0, -500f, 0);

    seq.Append(gemsMarketRefs.logo.transform.DOLocalMoveY(0,
                                                           0.5f).SetEase(Ease.OutBack)).
                                                           Join(gemsMarketRefs.gemItems.transform.DOLocalMoveY(0,
                                                                                                     0.5f).SetEase(Ease.OutCubic)).
                                                                                                    AppendCallback(ActivateLight);
    // This id is what DOTween.Kill(gemsMarket) in Close matches.
    seq.SetId(gemsMarket);
    seq.Play();
  }

  private void ActivateLight()
  {
    // The coroutine is hosted by the controller singleton, which is the object whose coroutines
    // Close stops.
    cGemsMarket.Instance.StartCoroutine(LightCoroutine());
  }

   IEnumerator LightCoroutine()
  {
    //make gems light active
    gemsMarketRefs.gemslight.SetActive(true);
    // The sequence runs on, then off, then on, with a 0.05 s wait between steps.
    yield return new WaitForSeconds(0.05f);
    //make gems light inactive
    gemsMarketRefs.gemslight.SetActive(false);
    yield return new WaitForSeconds(0.05f);
     //make gems light active
    gemsMarketRefs.gemslight.SetActive(true);

  }

  public void PopulateGemsMarketData()
  {
    //Get all gems market items data
    List<mInapp> gemsList = cEconomyReader.Instance.GemsMarketItems;

    //Get all gems market items game object
    rGemMarketItem[] gemItems = gemsMarketRefs.gemMarketItems;

    // Data and slots share the index i, so gemMarketItems and gemsIcon must each hold at least
    // gemsList.Count entries.
    for(int i = 0 ; i < gemsList.Count; i++)
    {
      rGemMarketItem gemItem = gemItems[i];
      mInapp inappItem = gemsList[i];

      gemItem.id = inappItem.ID;
      gemItem.title.text = inappItem.Title;

      gemItem.bgGemIcon.sprite = gemsMarketRefs.gemsIcon[i];
      gemItem.bgGemIcon.SetNativeSize();

      gemItem.Amount.text =inappItem.Amount.ToString();

      // For IAPBannerType.None the sale image is hidden; any other type shows a banner sprite.
      if(inappItem.BannerType == IAPBannerType.None)
      {
        gemItem.saleImage.gameObject.SetActive(false);
      }
      else
      {
        int id = (int)(inappItem.BannerType);

        // The banner type's integer value minus one is the array index: a value of 2 selects
        // saleBanners[1].
        gemItem.saleImage.sprite = gemsMarketRefs.saleBanners[id - 1];
        gemItem.saleImage.SetNativeSize();
      }
      gemItem.price.text = cInappHelper.Instance.GetLocalisedItemPrice(inappItem.BundleName);
    }
  }

  public void PlayExitAnimation()
  {
    Sequence seq = DOTween.Sequence();

    // The exit slide has no id, so only its own completion removes it; the view is destroyed when
    // it ends.
    seq.Append(gemsMarketRefs.logo.transform.DOLocalMoveX(-700f,
                                                           0.15f).
                                                           SetEase(Ease.Linear)).
                                                           Join(gemsMarketRefs.gemItems.transform.DOLocalMoveX(-700f,
                                                                                                       0.15f).
                                                                                                       SetEase(Ease.Linear)).AppendCallback(DestroyGameObject);
    seq.Play();
  }

  public void Close()
  {
    // An enter tween still running would start the light on the closed screen.
    DOTween.Kill(gemsMarket);
    // StopAllCoroutines clears every coroutine on cGemsMarket, not just the light blink.
    cGemsMarket.Instance.StopAllCoroutines();
    cViewStack.Instance.PopView(gemsMarket);
    PlayExitAnimation();
  }

  public void DestroyGameObject()
  {
    cGemsMarket.Instance.ExitAnimationCompelete();
    Destroy(gemsMarket);
  }
}
