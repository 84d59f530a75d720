using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class MyDotweenAdd
{
	/// <summary>
	/// Tweens the colour of the object's graphic, and of its children's when includeChildren.
	/// </summary>
	public static void DoColor(GameObject go, Color color, float duration, bool includeChildren, Ease ease)
	{
		Graphic[] graphics = includeChildren ? go.transform.GetComponentsInChildren<Graphic>() : new Graphic[] { go.GetComponent<Graphic>() };
		foreach (Graphic graphic in graphics)
		{
			if (graphic == null)
			{
				continue;
			}
			Graphic g = graphic;
			DOTween.To(() => g.color, c => g.color = c, color, duration).SetEase(ease);
		}
	}
}
