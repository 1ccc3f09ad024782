using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The loading screen on the top layer: a new tip every two seconds until cGame calls Close once
/// login and data are done. Close plays the exit once, however often it is called, and then hands
/// on to cGame.LoadingFadeOutAnimationCompleted.
/// </summary>
public class cLoading : Singleton<cLoading>
{
	GameObject loading;
	rLoading loadingRefs;
	bool isClosing;

	public void Open()
	{
		isClosing = false;
		loading = Instantiate(Resources.Load<GameObject>("Loading"));
		loading.transform.SetParent(Singleton<cViewStack>.Instance.topLayer, false);
		loadingRefs = loading.GetComponent<rLoading>();
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.LoadingStartSfx);
		StartCoroutine(LoadingTextCoroutine());
	}

	IEnumerator LoadingTextCoroutine()
	{
		List<string> tips = Singleton<cEconomyReader>.Instance.LoadingTextList;
		int index = Random.Range(0, tips.Count);
		while (true)
		{
			loadingRefs.loadingText.text = tips[index];
			index = (index + 1) % tips.Count;
			yield return new WaitForSeconds(2f);
		}
	}

	public void Close()
	{
		if (isClosing)
			return;
		isClosing = true;
		StopAllCoroutines();
		Sequence seq = DOTween.Sequence();
		seq.Append(loadingRefs.logo.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack))
			.AppendCallback(ExitAnimationCompleted);
		seq.Play();
	}

	void ExitAnimationCompleted()
	{
		Destroy(loading);
		Singleton<cGame>.Instance.LoadingFadeOutAnimationCompleted();
	}
}
