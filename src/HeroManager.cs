/*
 * Spine hero that destroys its GameObject when the "5moves" animation ends; UpdatePos writes the
 * world position of its "Bone" child to LevelManager, which needs Start to have cached the
 * transform first.
 */
using UnityEngine;

public class HeroManager : MonoBehaviour {

	private Transform m_transform;
	private SkeletonAnimation m_animation;
	bool isReadyToPC;
	bool isReadyToBless = false;
	private bool isEmpty=true;
	void Awake(){

	}
	void Start () {
		m_transform = transform;
		m_animation = GetComponent<SkeletonAnimation >();
		m_animation.state.End+=state_End;
	}
	void state_End (Spine.AnimationState state, int trackIndex)
	{
		if (state.GetCurrent (trackIndex).ToString()=="5moves") {
			Destroy(gameObject);
		}

	}
	// Update is called once per frame
	void Update () {
	
	}
	public void UpdatePos(){
		LevelManager.Instance.m_HeroCollectPos=m_transform.FindChild("Bone").position;
	}
}
