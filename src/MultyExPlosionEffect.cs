using UnityEngine;

/// <summary>
/// A burst effect that plays one animation and removes itself when it ends.
/// </summary>
public class MultyExPlosionEffect : MonoBehaviour
{
	public void setAnimation(string action)
	{
		SkeletonAnimation m_animation = GetComponent<SkeletonAnimation>();
		m_animation.state.SetAnimation(0, action, false);
		m_animation.state.End += state_End;
	}

	void state_End(Spine.AnimationState state, int trackIndex)
	{
		Destroy(gameObject);
	}
}
