using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenFading : MonoBehaviour {

	public float speed;
	public float delay;
    public float fadeOutvalue;
	public float fadeInvalue = 1F;
    Image image;

	/// <summary>
	/// The Image must be on this same GameObject. Fading starts after delay seconds.
	/// </summary>
	public void Start()
	{
		image = gameObject.GetComponent<Image>();
		StartCoroutine(StartFadeOut());
	}

	IEnumerator StartFadeOut()
	{
		yield return new WaitForSeconds (delay);
		FadeOut ();
	}

	void FadeOut()
	{
		var sequence = DOTween.Sequence();
		// SetLoops(1) plays the tween once. The alternation comes from each sequence's callback
		// starting the opposite fade, until the linked GameObject is destroyed.
		sequence.Append (image.DOFade (fadeOutvalue, speed).SetEase (Ease.Linear).SetLoops(1, LoopType.Yoyo))
			.AppendCallback (FadeIn).SetLink (gameObject);
		sequence.Play ();
	}

	void FadeIn()
	{
		var sequence = DOTween.Sequence();
        sequence.Append(image.DOFade(fadeInvalue, speed).SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo))
			.AppendCallback (FadeOut).SetLink (gameObject);
		sequence.Play ();
	}
}
