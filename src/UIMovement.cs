using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves popups in and out.
/// </summary>
public class UIMovement
{
	static UIMovement _inst;

	public static UIMovement GetInstance()
	{
		if (_inst == null)
		{
			_inst = new UIMovement();
		}
		return _inst;
	}

	public void UI_MoveIn(GameObject go)
	{
		go.transform.localScale = Vector3.one;
		go.transform.DOScale(0.5f, 0.3f).From().SetEase(Ease.OutExpo);
	}

	/// <summary>
	/// Shrinks the popup away, then destroys the popup's root.
	/// </summary>
	public void UI_MoveOut(GameObject go)
	{
		GameObject root = go.transform.root.gameObject;
		go.transform.DOScale(0f, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
		{
			Object.Destroy(root);
		});
	}
}
