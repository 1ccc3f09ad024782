using DG.Tweening;
using UnityEngine;

/// <summary>
/// Beside TweenFading: turns this GameObject endlessly about its z axis, one full turn every speed
/// seconds, after delay seconds.
/// </summary>
public class TweenRotation : MonoBehaviour
{
	public float speed = 1F;
	public float delay;

	public void Start()
	{
		StartCoroutine(StartRotation());
	}

	System.Collections.IEnumerator StartRotation()
	{
		yield return new WaitForSeconds(delay);
		transform.DORotate(new Vector3(0, 0, -360f), speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
	}
}
