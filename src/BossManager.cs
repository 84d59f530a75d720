/*
 * Drives a Spine boss: Start picks the skin from the current map index, hooks the animation
 * callbacks and registers with LevelManager, so it must run before the public calls. BeHurt,
 * BlockHurt, LaunchSkill and BeKilled each start a one-shot animation on its own track, and
 * state_End chains what follows, mostly back to the looping "boss_xunhuan". For map index 8, a
 * "BOSS" animation event swaps the skin, and LaunchSkill also spawns a fog skeleton whose events
 * and ends feed the same two handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BossManager : MonoBehaviour {

	/// <summary>
	/// Null until LaunchSkill spawns the fog; its GameObject is destroyed when its "wu" animation
	/// ends.
	/// </summary>
	SkeletonAnimation m_fogAnimation;

	SkeletonAnimation m_animation;

	LevelManager m_levelManager;
	public SkeletonDataAsset[] m_Bosses; 
	bool isSkinChange=false;
	bool isMoveMod=false;
	public GameObject m_BossFog;
	/// <summary>
	/// True from BeHurt until "boss_beigongji" ends; while it is set, BlockHurt does nothing.
	/// </summary>
	bool isHurting;
	void Start () {

		int m_skinIndex = M_Functions.GetMapIndexFromLevel(M_GameData.getMapLevel ());
		m_animation = GetComponent<SkeletonAnimation >();
		// Indices 5 and 6 are swapped: map index 5 shows skin "ZJ_6" and 6 shows "ZJ_5".
		if (m_skinIndex == 5) {
			m_skinIndex = 6;
		}else if (m_skinIndex == 6) {
			m_skinIndex = 5;
		}
		// Index 8 starts on "ZJ_1"; the "BOSS" event later switches it to "ZJ_8".
		if (m_skinIndex == 8) {
			isSkinChange=true;
			m_skinIndex = 1;
		}
		m_animation.skeleton.SetSkin ("ZJ_"+m_skinIndex);
		m_animation.skeleton.SetSlotsToSetupPose ();
		m_animation.state.Event+=state_Event;
		m_animation.state.End+=state_End;
		m_levelManager = LevelManager.Instance;
		m_levelManager.m_bossManager=this;
	}
	void state_End (Spine.AnimationState state, int trackIndex)
	{
		string m_AniName=state.GetCurrent (trackIndex).ToString ();
		if (m_AniName=="boss_tuichang") {
			m_levelManager.m_bossManager=null;
			m_animation.state.SetAnimation(5,"boss_siwang_xunhuan",true);
		}
		else if (m_AniName=="boss_ruchang") {
			m_animation.state.SetAnimation(1,"boss_xunhuan",true);
		}
		else if (m_AniName=="boss_beigongji") {
			isHurting=false;
			m_animation.state.SetAnimation(1,"boss_xunhuan",true);
		}
		else if (m_AniName=="boss_jineng" || m_AniName=="boss_fangyu") {
			// A roll below 20 plays "boss_suiji", 20 to 39 plays "boss_suiji2", and anything else
			// returns to the idle loop.
			int m_Rand = M_Functions.RandomInt (100);
			if (m_Rand<20) {
					m_animation.state.SetAnimation(6,"boss_suiji",false);
			}else if(m_Rand<40){
				m_animation.state.SetAnimation(7,"boss_suiji2",false);
			}else{
				m_animation.state.SetAnimation(1,"boss_xunhuan",true);
			}
		}
		else if (m_AniName=="boss_suiji" || m_AniName=="boss_suiji2") {
			m_animation.state.SetAnimation(1,"boss_xunhuan",true);
		}

		else if (m_AniName=="boss_siwang") {
			Destroy(gameObject);
		}
		else if (m_AniName=="wu" && m_fogAnimation!=null) {
			Destroy(m_fogAnimation.gameObject);
		}
	}
	void state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string m_EventName=e.ToString ();
		if (m_EventName=="shifa") {
			
				
		}
		else if (m_EventName=="zhenpin") {
			

		}
		else if(m_EventName=="BOSS"){
			m_animation.skeleton.SetSkin ("ZJ_8");
			m_animation.skeleton.SetSlotsToSetupPose ();

		}
	}
	public void BeHurt(){
		isHurting = true; 
		m_animation.state .SetAnimation (2, "boss_beigongji", false);

	}
	public void BlockHurt(){
		if (isHurting) {
			return;
		}
		m_animation.state .SetAnimation (8, "boss_fangyu", false);

	}
	public void LaunchSkill(){
		
		if (isSkinChange) {
			GameObject m_Fog = Instantiate (m_BossFog, transform.position, Quaternion.identity);
			 m_fogAnimation = m_Fog.GetComponent<SkeletonAnimation >();
			m_fogAnimation.state.End+=state_End;
			m_fogAnimation.state.Event+=state_Event;
		}
		m_animation.state .SetAnimation (3, "boss_jineng", false);
	}
	public void BeKilled(bool isLastBossInMap){
		// IsBossDead is set 0.6 s later, whichever animation is chosen below.
		StartCoroutine (BossDead());
		if (isLastBossInMap) {
			m_animation.state .SetAnimation (4, "boss_siwang", false);
		}else{
			m_animation.state .SetAnimation (4, "boss_tuichang", false);
		}
		
	}
	IEnumerator BossDead ()
	{
		yield return new WaitForSeconds (0.6f);
		m_levelManager.IsBossDead=true;
	}
	public void MovePosition(Vector2 m_Pos){
		isMoveMod=true;
		transform.DOMove(m_Pos,0.8f);
	}
}
