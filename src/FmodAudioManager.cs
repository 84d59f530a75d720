/*
 * Plays FMOD Studio events by path through a lazily created, persistent singleton. One-shot sounds
 * go through a per-name time lock and the audio setting. Parameterised one-shots create, start and
 * release an instance at once. Looping sounds are kept in a dictionary keyed by path so StopAudio
 * or StopAllAudios can stop them later. Background music is a single instance: PlayMusic swaps it
 * when the name changes, StopMusic only pauses it, and a later PlayMusic with the same name
 * resumes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FmodAudioManager : MonoBehaviour {

	private static FmodAudioManager instance;

	/// <summary>
	/// The first access builds a hidden GameObject kept across scene loads and adds this component;
	/// later accesses return the same one.
	/// </summary>
	public static FmodAudioManager Instance{
		get {
			if (instance == null) {
				var obj=new GameObject("FmodAudioManager");
				obj.hideFlags=HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(obj);
				instance=obj.AddComponent<FmodAudioManager>();
			}
			return instance;
		}
	}

	public static string Audio_Gift_Shake           	    = "event:/UI/Gift_Shake";
	public static string Audio_Loading_in	                = "event:/long sound/Loading_in";
	public static string Audio_Cover_in                     = "event:/long sound/Cover_in";
	public static string Audio_Voice_Bear_Find              = "event:/voice/Voice_Bear_Find";
	public static string Audio_Voice_CollectJungle			= "event:/voice/Voice_CollectJungle";
	public static string Audio_Voice_Egg1                   = "event:/voice/Voice_Egg1";
	public static string Audio_Voice_Egg2                   = "event:/voice/Voice_Egg2";
	public static string Audio_Voice_Haha                   = "event:/voice/Voice_Haha";
	public static string Audio_Voice_Judge1                 = "event:/voice/Voice_Judge1";
	public static string Audio_Voice_Judge2                 = "event:/voice/Voice_Judge2";
	public static string Audio_Voice_Judge3                 = "event:/voice/Voice_Judge3";
	public static string Audio_Voice_Lose                   = "event:/voice/Voice_Lose";
	public static string Audio_Voice_OpenGift               = "event:/voice/Voice_OpenGift";
	public static string Audio_Voice_Skill_Collect          = "event:/voice/Voice_Skill_Collect";
	public static string Audio_Voice_Skill_Launch           = "event:/voice/Voice_Skill_Launch";
	public static string Audio_Voice_Skill_Show             = "event:/voice/Voice_Skill_Show";
	public static string Audio_Voice_VictoryTag             = "event:/voice/Voice_VictoryTag";
	public static string Audio_car_idle_loop 				= "event:/UI/car_idle_loop";
	public static string Audio_car_start 					= "event:/UI/car_start";
	public static string Audio_car_stop 					= "event:/UI/car_stop";
	public static string Audio_collect_coin 				= "event:/UI/collect_coin";
	public static string Audio_collect_star 				= "event:/UI/collect_star";
	public static string Audio_GetItemReward     			= "event:/UI/GetItemReward";
	public static string Audio_Hint_5            			= "event:/UI/Hint_5";
	public static string Audio_Item1             			= "event:/UI/Item1";
	public static string Audio_Item4             			= "event:/UI/Item4";
	public static string Audio_Item5             			= "event:/UI/Item5";
	public static string Audio_PopEnd            			= "event:/UI/PopEnd";
	public static string Audio_PopShow           			= "event:/UI/PopShow";
	public static string Audio_UI_PushButton     			= "event:/UI/UI_PushButton";
	public static string Audio_SpecialItemDrop_Start        = "event:/special/SpecialItemDrop_Start";
	public static string Audio_SpecialItemDrop_End          = "event:/special/SpecialItemDrop_End";
	public static string Audio_CleanStone        			= "event:/special/CleanStone";
	public static string Audio_CleanRope         			= "event:/special/CleanRope";
	public static string Audio_CleanIce          			= "event:/special/CleanIce";
	public static string Audio_CleanCookie       			= "event:/special/CleanCookie";
	public static string Audio_bomb_Change       			= "event:/special/bomb_Change";
	public static string Audio_big_bomb_count    			= "event:/special/big_bomb_count";
	public static string Audio_big_bomb          			= "event:/special/big_bomb";
	public static string Audio_secret_gift		 			= "event:/long sound/secret_gift";
	public static string Audio_ResetMap     	 			= "event:/long sound/ResetMap";
	public static string Audio_Fail             			= "event:/long sound/Fail";
	public static string Audio_VictoryPopShow               = "event:/long sound/EndPop";
	public static string Audio_End_start         			= "event:/long sound/End_start";
	public static string Audio_Cover_drop        			= "event:/long sound/Cover_drop";
	public static string Audio_CandyShow 		 			= "event:/long sound/CandyShow";
	public static string Audio_ExchangeFail      			= "event:/basic/ExchangeFail";
	public static string Audio_MultyItemCreate_Cross        = "event:/basic/MultyItemCreate_Cross";
	public static string Audio_MultyItemCreate_Five         = "event:/basic/MultyItemCreate_Five";
	public static string Audio_MultyItemCreate_Four         = "event:/basic/MultyItemCreate_Four";
	public static string Audio_Explosion_Cross   			= "event:/basic/Explosion_Cross";
	public static string Audio_Explosion_Five    			= "event:/basic/Explosion_Five";
	public static string Audio_Explosion_Five_ER 			= "event:/basic/Explosion_Five_ER";
	public static string Audio_Explosion_Four    			= "event:/basic/Explosion_Four";
	public static string Auido_Combo            			= "event:/basic/combo";
	public static string Music_Map                		 	= "event:/music/Bgm_map_loop";
	public static string Music_Fight             			= "event:/music/Bgm_fight_loop";

	/// <summary>
	/// Holds the single music instance; until PlayMusic creates one, it keeps its default value.
	/// </summary>
	private FMOD.Studio.EventInstance  m_EventInstance_Music;
	/// <summary>
	/// Path of the event last started by PlayMusic, compared to decide between resuming and
	/// replacing.
	/// </summary>
	string CurrentMusic=string.Empty;
	/// <summary>
	/// Looping instances keyed by event path, at most one per path; entries live from
	/// PlayAudio(name, true) until StopAudio or StopAllAudios.
	/// </summary>
	Dictionary<string,FMOD.Studio.EventInstance> LoopAudios=new Dictionary<string, FMOD.Studio.EventInstance>();
	public void PlayAudio(string AudioName){
		// When Common_Expand.isTimeLock returns true for this name's key with 0.15 s, the call is
		// dropped before the audio setting is consulted.
		if(Common_Expand.isTimeLock("Audio_Play_"+AudioName,0.15f)){
			return;
		}
		if (M_GameData.getIsAudioOpen ()) {
			FMODUnity.RuntimeManager.PlayOneShot(AudioName,default(Vector3));
		}
	}
	public 	void PlayAudio(string AudioName,string ParameterName,float Power){
		if (!M_GameData.getIsAudioOpen ()) {
			return;
		}
		// Not throttled, unlike the one-shot overload; the parameter is set before start so the
		// sound begins with it.
		FMOD.Studio.EventInstance temp=FMODUnity.RuntimeManager.CreateInstance(AudioName);
		temp.setParameterValue(ParameterName,Power);
		temp.start();
		// Releasing right after start lets FMOD free the instance once it stops, so nothing is
		// kept here.
		temp.release();
	}
	public void PlayAudio(string AudioName,bool isLoop){
		if (!M_GameData.getIsAudioOpen ()) {
			return;
		}
		if(isLoop){
			// A path already looping is not started twice; the existing instance keeps playing.
			if (LoopAudios.ContainsKey (AudioName)) {
				return;
			}
			FMOD.Studio.EventInstance temp=FMODUnity.RuntimeManager.CreateInstance(AudioName);
			LoopAudios.Add(AudioName,temp);
			temp.start();
		}else{
			// Non-looping calls go through the throttled one-shot overload.
			PlayAudio(AudioName);
		}
	}
	public void StopAudio(string AudioName)
	{
		// Names that are not looping are ignored.
		if (LoopAudios.ContainsKey (AudioName)) 
		{
			// Each stop fades out, then release frees the instance once it has stopped, and the
			// entry is removed.
			LoopAudios[AudioName].stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			LoopAudios[AudioName].release();
			LoopAudios.Remove(AudioName);
		}
		
	}
	public void StopAllAudios()
	{
		// Keys are copied first because entries are removed inside the loop, which would break
		// enumeration of the live key collection.
		var keys = new List<string>(LoopAudios.Keys);
		// m keeps the starting count, since Count shrinks as entries are removed.
		for(int i=0,m=LoopAudios.Count;i<m;i++)
		{
			LoopAudios[keys[i]].stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			LoopAudios[keys[i]].release();
			LoopAudios.Remove(keys[i]);
		}
	}
	public void PlayMusic(string MusicName){
		// The same name resumes the paused instance, and this happens even when the music setting
		// is off.
		if (CurrentMusic == MusicName) {
			m_EventInstance_Music.setPaused(false);
			return;
		}
		// With music off, a new name changes nothing: the previous instance and CurrentMusic stay
		// as they were.
		if (M_GameData.getIsMusicOpen ()) {
			m_EventInstance_Music.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			m_EventInstance_Music.release();
			m_EventInstance_Music=FMODUnity.RuntimeManager.CreateInstance(MusicName);
			m_EventInstance_Music.start ();
			CurrentMusic=MusicName;
		}
	}
	/// <summary>
	/// Only pauses; the instance and CurrentMusic are kept, so PlayMusic with the same name resumes
	/// it.
	/// </summary>
	public 	void StopMusic(){
		m_EventInstance_Music.setPaused (true);
	}
}
