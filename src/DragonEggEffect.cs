/*
 * Destroys its own GameObject as soon as any track of its Spine skeleton animation ends.
 */
using UnityEngine;

public class DragonEggEffect : MonoBehaviour {

    SkeletonAnimation m_Animation;

	void Start () 
    {
        m_Animation = transform.GetComponent<SkeletonAnimation>();
        m_Animation.state.End += state_End;
	}

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        Destroy(gameObject);
    }
}
