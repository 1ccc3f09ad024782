/*
 * Builds and drives the main HUD and its backdrop. Open creates the HUD view through cViewStack
 * and a Background prefab under LowerLayer, and it must run before the other members, which use
 * the references it stores. Show and hide fade the three backdrop images and slide the header with
 * DOTween; the hide tween is tagged with the HUD object so that a later show can kill it.
 * ShowReward spawns a timed reward pop-up. The add and deduct coroutines, run on cMainHud, count
 * the coin or gem text toward the player's current totals.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class cMainHudView
{
    private rMainHud mainHudRefs;
    private GameObject mainHud;
    private GameObject background;
    private rBackground backgroundRef;
    private GameObject reward;

    public void Open()
    {
        // LoadData needs mainHudRefs, so it runs only after the component is fetched; Close is the
        // callback handed to the view stack.
        mainHud = cViewStack.Instance.CreateView("MainHud", Close, ViewScreenType.FullScreenMenu, Layer.Medium, true);
        mainHudRefs = mainHud.GetComponent<rMainHud>();
        LoadData();

        background = Object.Instantiate(Resources.Load("Background")) as GameObject;
        // The backdrop is parented to the LowerLayer object, then reset to zero position and unit
        // scale relative to it.
        background.transform.parent = GameObject.Find("LowerLayer").transform;
        background.transform.localPosition = Vector3.zero;
        background.transform.localScale = Vector3.one;
        backgroundRef = background.GetComponent<rBackground>();
    }

    public void LoadData()
    {
        mainHudRefs.totalXp.text = cPlayer.Instance.GetPlayerTrophies().ToString();
        mainHudRefs.totalCoins.text = cPlayer.Instance.GetCoins().ToString();
        mainHudRefs.totalGems.text = cPlayer.Instance.GetGems().ToString();
    }

    public void ActiveMainHud()
    {
        // A hide still sliding out would deactivate the HUD at its end, so it is dropped.
        DOTween.Kill(mainHud);
        mainHud.SetActive(true);
        // CrossFadeAlpha gets false for ignoreTimeScale, so the 0.4 second fades slow down or stop
        // with Time.timeScale.
        backgroundRef.background.CrossFadeAlpha(1, 0.4f, false);
        backgroundRef.dark.CrossFadeAlpha(1, 0.4f, false);
        backgroundRef.glow.CrossFadeAlpha(1, 0.4f, false);
        LoadData();
        PlayShowAnimation();
    }

    public void ActivateBackground()
    {
        backgroundRef.background.CrossFadeAlpha(1, 0.4f, false);
        backgroundRef.dark.CrossFadeAlpha(1, 0.4f, false);
        backgroundRef.glow.CrossFadeAlpha(1, 0.4f, false);
    }

    private void PlayShowAnimation()
    {
        Sequence seq = DOTween.Sequence();
        // The header returns to local Y 0 over 0.5 seconds; OutBack overshoots slightly before
        // settling.
        seq.Append(mainHudRefs.header.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack));
        seq.Play();
    }

    public void DeavtiveMainHud()
    {
        backgroundRef.background.CrossFadeAlpha(0, 0.4f, false);
        backgroundRef.dark.CrossFadeAlpha(0, 0.4f, false);
        backgroundRef.glow.CrossFadeAlpha(0, 0.4f, false);
        PlayHideAnimation();
    }

    private void PlayHideAnimation()
    {
        Sequence seq = DOTween.Sequence();
        // The header rises to local Y 100 in 0.3 seconds, then HideMainHud deactivates the HUD.
        // The id is the HUD GameObject, which is what DOTween.Kill in ActiveMainHud matches.
        seq.Append(mainHudRefs.header.DOLocalMoveY(100, 0.3f).SetEase(Ease.OutBack)).AppendCallback(HideMainHud).SetId(mainHud);
        seq.Play();
    }

    private void HideMainHud()
    {
        mainHud.SetActive(false);
    }

    public void ShowReward(int rewardValue, bool isCoinsReward, string rewardText, float speed = 0.07f, bool moveToHudNotAvatar = true, bool doPlayAnimation = true)
    {
        // reward is a single field that a second call overwrites, so each completion destroys the
        // pop-up it showed.
        reward = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Reward"));
        reward.transform.parent = GameObject.Find("MediumLayer").transform;
        reward.transform.localPosition = Vector3.zero;
        reward.transform.localScale = Vector3.one;
        rReward rewardRefs = reward.GetComponent<rReward>();
        rewardRefs.prizeValue.text = rewardValue.ToString();
        rewardRefs.rewardText.text = rewardText;
        // Scale was set to one above, but the pop-up starts at zero so that the first tween grows
        // it in over 0.3 seconds.
        reward.transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(reward.transform.DOScale(Vector3.one, 0.3f));
        if (doPlayAnimation)
        {
            cGameAudio.Instance.PlaySoundAfterTime(kAudio.SFX.CoinsSfx, 1, 1.3f, 0.15f);
            // With animation the hold runs from 0.3 to 1.8 seconds, otherwise to 1.3. The
            // scale-out is appended after whichever ends later: the hold or the last flying item.
            seq.AppendInterval(1.5f);
        }
        else
        {
            seq.AppendInterval(1);
        }
        float additionForAnimate = 1;
        if (isCoinsReward)
        {
            rewardRefs.coinsStackImage.SetActive(true);
            rewardRefs.gemsStackImage.SetActive(false);
            if (doPlayAnimation)
            {
                for (int i = 0; i < rewardRefs.coins.Length; i++)
                {
                    // Insert takes absolute sequence times. Starting from 1 and adding 0.07 before
                    // each coin, the first coin leaves at 1.07 and the second at 1.14. With 10
                    // coins the last leaves at 1.70 and lands at 2.10, past the 1.8 hold, so the
                    // pop-up shrinks from 2.10 to 2.30.
                    additionForAnimate += 0.07f; 
                    if (moveToHudNotAvatar)
                    {
                        seq.Insert(additionForAnimate, rewardRefs.coins[i].DOLocalMove(rewardRefs.coinsPrizeMoveDestination.localPosition, 0.4f).SetEase(Ease.InCubic));
                    }
                    else
                    {
                        seq.Insert(additionForAnimate, rewardRefs.coins[i].DOLocalMove(rewardRefs.coinsPrizeMoveToAvatar.localPosition, 0.4f).SetEase(Ease.InBack));
                    }
                    // The fade starts 0.3 seconds into the 0.4 second move and lasts 0.1, so each
                    // coin vanishes just as it lands.
                    seq.Insert(additionForAnimate + 0.3f, rewardRefs.coins[i].GetComponent<Image>().DOFade(0, 0.1f).SetEase(Ease.InExpo));
                }
            }
            
        }
        else
        {
            rewardRefs.coinsStackImage.SetActive(false);
            rewardRefs.gemsStackImage.SetActive(true);
            if (doPlayAnimation)
            {
                for (int i = 0; i < rewardRefs.gems.Length; i++)
                {
                    // Same timing as the coin branch, applied to the gems array.
                    additionForAnimate += 0.07f;
                    if (moveToHudNotAvatar)
                    {
                        seq.Insert(additionForAnimate, rewardRefs.gems[i].DOLocalMove(rewardRefs.gemsPrizeMoveDestination.localPosition, 0.4f).SetEase(Ease.InCubic));
                    } 
                    else
                    {
                        seq.Insert(additionForAnimate, rewardRefs.gems[i].DOLocalMove(rewardRefs.gemsPrizeMoveToAvatar.localPosition, 0.4f).SetEase(Ease.InBack));
                    }
                    seq.Insert(additionForAnimate + 0.3f, rewardRefs.gems[i].GetComponent<Image>().DOFade(0, 0.1f).SetEase(Ease.InExpo));
                }
            }
            
        }
        GameObject shownReward = reward;
        // The scale-out is a 0.2 second tween. With doPlayAnimation false nothing is inserted, so
        // the pop-up shrinks from 1.3 to 1.5 seconds.
        seq.Append(reward.transform.DOScale(Vector3.zero, 0.2f)).AppendCallback(() => RewardAnimationCompleted(shownReward));
        seq.Play();
    }

    private void RewardAnimationCompleted(GameObject shownReward)
    {
        UnityEngine.Object.Destroy(shownReward);
    }

    public void AddCoinsAnimation(int coins, float time, float startDelay = 0.0f)
    {
        // cMainHudView is a plain class, so it uses cMainHud as the coroutine host; the count
        // stops if that host is disabled or destroyed.
        cMainHud.Instance.StartCoroutine(AddCoinsAnimationCoroutine(coins, time, startDelay));
    }

    IEnumerator AddCoinsAnimationCoroutine(int coins, float time, float startDelay = 0.0f)
    {
        yield return new WaitForSeconds(startDelay);
        // TotalCoins is taken to already include the added coins, so the text starts that many
        // below it. The text steps by coins*0.033/time every 0.033 seconds: 300 coins over 1
        // second add 9.9 per step and reach the total after about 31 steps.
        float initialCoins = cPlayer.Instance.player.TotalCoins - coins;
        float factorBasedOnFPS = 0.033f; // use this factor to eliminate FPS
        float coinsBreakDown = coins * factorBasedOnFPS / time;
        // Each step reads the live total, so a later change to TotalCoins moves the target; with
        // coins at 0 the loop never runs.
        while (initialCoins < cPlayer.Instance.player.TotalCoins)
        {
            yield return new WaitForSeconds(factorBasedOnFPS);
            initialCoins += coinsBreakDown;
            // The step that overshoots writes the exact total instead of the truncated float, and
            // that ends the loop.
            if (initialCoins <= cPlayer.Instance.player.TotalCoins)
            {
                mainHudRefs.totalCoins.text = ((int)initialCoins).ToString();
            }
            else
            {
                mainHudRefs.totalCoins.text = cPlayer.Instance.player.TotalCoins.ToString();
            }
        }
    }

    public void DeductCoinsAnimation(int coins, float time, float startDelay = 0.0f)
    {
        cMainHud.Instance.StartCoroutine(DeductCoinsAnimationCoroutine(coins, time, startDelay));
    }

    IEnumerator DeductCoinsAnimationCoroutine(int coins, float time, float startDelay = 0.0f)
    {
        yield return new WaitForSeconds(startDelay);
        // Mirrors the add case: the text starts coins above the current total and counts down to
        // it, and the final step is clamped to the total.
        float initialCoins = cPlayer.Instance.player.TotalCoins + coins;
        float factorBasedOnFPS = 0.033f; // use this factor to eliminate FPS
        float coinsBreakDown = coins * factorBasedOnFPS / time;
        while (initialCoins > cPlayer.Instance.player.TotalCoins)
        {
            yield return new WaitForSeconds(factorBasedOnFPS);
            initialCoins -= coinsBreakDown;
            if (initialCoins >= cPlayer.Instance.player.TotalCoins)
            {
                mainHudRefs.totalCoins.text = ((int)initialCoins).ToString();
            }
            else
            {
                mainHudRefs.totalCoins.text = cPlayer.Instance.player.TotalCoins.ToString();
            }
        }
    }

    public void AddGemsAnimation(int gems, float time, float startDelay = 0.0f)
    {
        cMainHud.Instance.StartCoroutine(AddGemsAnimationCoroutine(gems, time, startDelay));
    }

    IEnumerator AddGemsAnimationCoroutine(int gems, float time, float startDelay = 0.0f)
    {
        yield return new WaitForSeconds(startDelay);
        // Same stepping as AddCoinsAnimationCoroutine, applied to TotalGems and the gems text.
        float initialGems = cPlayer.Instance.player.TotalGems - gems;
        float factorBasedOnFPS = 0.033f; // use this factor to eliminate FPS
        float gemsBreakDown = gems * factorBasedOnFPS / time;
        while (initialGems < cPlayer.Instance.player.TotalGems)
        {
            yield return new WaitForSeconds(factorBasedOnFPS);
            initialGems += gemsBreakDown;
            if (initialGems <= cPlayer.Instance.player.TotalGems)
            {
                mainHudRefs.totalGems.text = ((int)initialGems).ToString();
            }
            else
            {
                mainHudRefs.totalGems.text = cPlayer.Instance.player.TotalGems.ToString();
            }
        }
    }
    public void DeductGemsAnimation(int gems, float time, float startDelay = 0.0f)
    {
        cMainHud.Instance.StartCoroutine(DeductGemsAnimationCoroutine(gems, time, startDelay));
    }

    IEnumerator DeductGemsAnimationCoroutine(int gems, float time, float startDelay = 0.0f)
    {
        yield return new WaitForSeconds(startDelay);
        // Same stepping as DeductCoinsAnimationCoroutine, applied to TotalGems and the gems text.
        float initialGems = cPlayer.Instance.player.TotalGems + gems;
        float factorBasedOnFPS = 0.033f; // use this factor to eliminate FPS
        float gemsBreakDown = gems * factorBasedOnFPS / time;
        while (initialGems > cPlayer.Instance.player.TotalGems)
        {
            yield return new WaitForSeconds(factorBasedOnFPS);
            initialGems -= gemsBreakDown;
            if (initialGems >= cPlayer.Instance.player.TotalGems)
            {
                mainHudRefs.totalGems.text = ((int)initialGems).ToString();
            }
            else
            {
                mainHudRefs.totalGems.text = cPlayer.Instance.player.TotalGems.ToString();
            }
        }
    }

    public void PlayInitialAnimation()
    {

    }

    public void Close()
    {

    }
}
