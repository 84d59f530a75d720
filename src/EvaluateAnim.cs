using UnityEngine;

/// <summary>
/// The star effect of the score bar.
/// </summary>
public class EvaluateAnim : MonoBehaviour
{
	public void setShiningStar()
	{
		GetComponent<SkeletonAnimation>().state.SetAnimation(0, "shining", false);
	}
}
