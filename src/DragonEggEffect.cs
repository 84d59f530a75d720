using UnityEngine;

/// <summary>
/// One-shot effect that destroys itself when any track ends.
/// </summary>
public class DragonEggEffect : MonoBehaviour {

    SkeletonAnimation m_Aniamtion;

	void Start () 
    {
        m_Aniamtion = transform.GetComponent<SkeletonAnimation>();
        m_Aniamtion.state.End += state_End;
	}

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        Destroy(gameObject);
    }
}
