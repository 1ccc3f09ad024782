using DG.Tweening;
using UnityEngine;

/// <summary>
/// Same endless alternation as TweenFading, but for a SpriteRenderer on this GameObject.
/// </summary>
public class TweenFadingSprite : MonoBehaviour
{

    public float speed;
    public float delay;
    public float fadeOutvalue;
    public float fadeInvalue = 1F;
    SpriteRenderer spriteRenderer;

    public void Start()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(StartFadeOut());
    }

    System.Collections.IEnumerator StartFadeOut()
    {
        yield return new WaitForSeconds(delay);
        FadeOut();
    }

    void FadeOut()
    {
        var sequence = DOTween.Sequence();
        // Each leg takes speed seconds, so with speed 0.5 one out-and-in cycle lasts 1 second.
        // Each callback starts a new sequence, until the linked GameObject is destroyed.
        sequence.Append(spriteRenderer.DOFade(fadeOutvalue, speed).SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo))
            .AppendCallback(FadeIn).SetLink(gameObject);
        sequence.Play();
    }

    void FadeIn()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(spriteRenderer.DOFade(fadeInvalue, speed).SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo))
            .AppendCallback(FadeOut).SetLink(gameObject);
        sequence.Play();
    }
}
