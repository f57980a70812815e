using System;
using UnityEngine;
using DG.Tweening;

public static class WarRobotsTools
{
	public static Color ThumbnailBlue = new Color(0.2f, 0.55f, 1f);

	/// <summary>
	/// Grows the transform from zero to the scale it has now.
	/// </summary>
	public static void AnimateIn(Transform _transform, Action _onDone)
	{
		Vector3 scale = _transform.localScale;
		_transform.localScale = Vector3.zero;
		_transform.DOScale(scale, 0.3f).SetEase(Ease.OutQuad).OnComplete(() => _onDone.SafeInvoke());
	}

	/// <summary>
	/// Shrinks the transform to zero.
	/// </summary>
	public static void AnimateOut(Transform _transform, Action _onDone)
	{
		_transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InCubic).OnComplete(() => _onDone.SafeInvoke());
	}
}
