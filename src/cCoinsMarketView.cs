/*
 * Runs the full-screen coin shop. Open creates the "CoinMarket" view through cViewStack, reads its
 * rCoinMarket references and plays an entry tween that ends in a light blink, run as a coroutine
 * on the cCoinsMarket singleton. Close stops that tween and the coroutine, pops the view and plays
 * an exit tween, whose end notifies the controller and destroys the view. The coinsMarket object
 * serves both as the view instance and as the DOTween id that links these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class cCoinsMarketView : MonoBehaviour
{
  //------------------Variables----------------//
  //Local
  rCoinMarket coinsMarketRefs;
  GameObject coinsMarket;

  //------------------Functions-----------------//
  public void Open()
  {
    coinsMarket = cViewStack.Instance.CreateView("CoinMarket",
                                                  cCoinsMarket.Instance.CloseButtonClicked,
                                                  ViewScreenType.FullScreenMenu,
                                                  Layer.Medium);
    // Open must run before any other method here, because every one of them reads coinsMarketRefs
    // or coinsMarket.
    coinsMarketRefs = coinsMarket.GetComponent<rCoinMarket>();
    PlayInitialAnimation();
  }

  public void PlayInitialAnimation()
  {
    // The logo drops from y 200 and the item block rises from y -500, both reaching 0 together
    // over 0.5 s; the light callback runs only after both finish.
    Sequence seq = DOTween.Sequence();
    //make sure logo is outside the screen
    coinsMarketRefs.logo.transform.localPosition = new Vector3(0, 200f, 0);

    //make sure coins are outside the screen
    coinsMarketRefs.coinItems.transform.localPosition = new Vector3(0, -500f, 0);

    seq.Append(coinsMarketRefs.logo.transform.DOLocalMoveY(0,
                                                           0.5f).SetEase(Ease.OutBack)).
                                                           Join(coinsMarketRefs.coinItems.transform.DOLocalMoveY(0,
                                                                                                     0.5f).SetEase(Ease.OutCubic)).
                                                                                                     AppendCallback(ActivateLight);
    // Tagging the sequence with the view object lets Close stop it through
    // DOTween.Kill(coinsMarket).
    seq.SetId(coinsMarket);
    seq.Play();
  }

  private void ActivateLight()
  {
    // The coroutine runs on the controller singleton, so Close can stop it with StopAllCoroutines
    // on that same object.
    cCoinsMarket.Instance.StartCoroutine(LightCoroutine());
  }

   IEnumerator LightCoroutine()
  {
    //make coins light active
    coinsMarketRefs.coinslight.SetActive(true);
    // The light goes on, turns off 0.05 s later, and comes on again after another 0.05 s, so it
    // ends switched on.
    yield return new WaitForSeconds(0.05f);
    //make coins light inactive
    coinsMarketRefs.coinslight.SetActive(false);
    yield return new WaitForSeconds(0.05f);
     //make coins light active
    coinsMarketRefs.coinslight.SetActive(true);

  }

  public void PopulateCoinsMarketData()
  {
    //Get all coins market items data
    List<mInapp> coinsList = cEconomyReader.Instance.CoinMarketItems;

    //Get all coins market items game object
    rCoinMarketItem[] coinsItems = coinsMarketRefs.coinMarketItems;

    // Slots are matched to data by index, so coinMarketItems and coinIcons need at least as many
    // entries as CoinMarketItems, or the indexing throws.
    for(int i = 0 ; i < coinsList.Count; i++)
    {
      rCoinMarketItem coinsItem = coinsItems[i];
      mInapp inappItem = coinsList[i];

      coinsItem.id = inappItem.ID;
      coinsItem.title.text = inappItem.Title;

      coinsItem.bgCoinIcon.sprite = coinsMarketRefs.coinIcons[i];
      coinsItem.bgCoinIcon.SetNativeSize();

      coinsItem.Amount.text =inappItem.Amount.ToString();

      if(inappItem.BannerType == IAPBannerType.None)
      {
        coinsItem.saleImage.gameObject.SetActive(false);
      }
      else
      {
        // The banner type's integer value minus one picks the sprite, so a type whose value is 1
        // uses saleBanners[0].
        int id = (int)(inappItem.BannerType);

        coinsItem.saleImage.sprite = coinsMarketRefs.saleBanners[id - 1];
        coinsItem.saleImage.SetNativeSize();
      }
      coinsItem.price.text = cInappHelper.Instance.GetLocalisedItemPrice(inappItem.BundleName);
    }
  }

  public void PlayExitAnimation()
  {
    Sequence seq = DOTween.Sequence();

    // Both parts slide to x -700 together over 0.15 s. This sequence has no id, so the Kill in
    // Close does not affect it.
    seq.Append(coinsMarketRefs.logo.transform.DOLocalMoveX(-700f,
                                                           0.15f).
                                                           SetEase(Ease.Linear)).
                                                           Join(coinsMarketRefs.coinItems.transform.DOLocalMoveX(-700f,
                                                                                                       0.15f).
                                                                                                       SetEase(Ease.Linear)).AppendCallback(DestroyGameObject);
    seq.Play();
  }

  public void Close()
  {
    // An enter tween still running would start the light on the closed screen.
    DOTween.Kill(coinsMarket);
     // This also stops any other coroutine running on the cCoinsMarket singleton.
     cCoinsMarket.Instance.StopAllCoroutines();
    cViewStack.Instance.PopView(coinsMarket);
    PlayExitAnimation();
  }

  public void DestroyGameObject()
  {
    // The controller is told before the view object is destroyed.
    cCoinsMarket.Instance.ExitAnimationCompelete();
    Destroy(coinsMarket);
  }
}
