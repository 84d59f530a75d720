/*
 * Runs the loading screen that covers scene changes. startLoading records which screen asked for
 * the load and picks a guide index. It also fades the loading text and images in over the length
 * of the Spine "RC" animation, shrinks the current map or level, and animates dots after the text.
 * When "RC" ends, the End callback waits _stayTime seconds and then calls LoadLevelSence on the
 * manager matching the recorded M_LoadingSence, so that manager's public field must be assigned
 * before loading starts. endLoading plays "TC" and fades everything out, and the end of "TC"
 * clears the pool and destroys this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
using Spine;
using System.Collections;


public class LoadingManager : MonoBehaviour {

	int dotCount;
	private SkeletonAnimation m_animation;
	private Text m_LoadingGuideText;
	[SerializeField]
	private Text m_LoadText;
	[SerializeField]
	private Image _imgLoading;
	[SerializeField]
	private Image _imgLoadingShadow;
	private Color m_color_GuideText;
	private Color m_color;
	private M_LoadingSence m_loadingSence;
    [HideInInspector]
    public PopupManager m_popupManager;
    [HideInInspector]
    public PopupManager_Victory m_popupManager_Victory;
    [HideInInspector]
    public PopupManager_Victory_Challenge m_popupManager_Victory_Challenge;
    [HideInInspector]
    public PopupManager_Fail m_popupManager_Fail;
    [HideInInspector]
    public TilteManager m_titleManager;
    [HideInInspector]
    public ExitLevelManager m_exitLevelManager;
    [HideInInspector]
    public ChallengeManager m_challengeManager;
    private bool loadingArgument;
	string text_loading = "Loading";
	string text_dot = "   ";
	string text_progress = string.Empty;
	string m_text = string.Empty;
	float OutTime = 0.2f;
	float changeTime = 0.3f;
	[SerializeField]
	float _stayTime = 2f;
	[SerializeField]
	float _texAniInv = 0.25f;

	void Start () {
		m_animation = transform.FindChild("Scaler").FindChild("Loading").GetComponent<SkeletonAnimation>();
		// Without this subscription neither the scene load after "RC" nor the teardown after "TC"
		// would ever happen.
		m_animation.state.End+=state_End;
		m_LoadText = transform.FindChild ("Scaler").FindChild ("Text_Loading").GetComponent<Text> ();
	}

	private SkeletonAnimation skeletonAni
	{
		get{
			if(m_animation == null)
			{
				m_animation = transform.FindChild("Scaler").FindChild("Loading").GetComponent<SkeletonAnimation>();
			}
			return m_animation;
		}
	}

	private void state_End(Spine.AnimationState state,int trackIndex)
	{
		// The current track entry's string form is compared against animation names to tell which
		// animation ended.
		var aniName = state.GetCurrent(trackIndex).ToString();
		if(aniName == "RC")
		{
			Action action = () =>{
				// The looping "XH" runs on track 1 while the scene loads.
				m_animation.state.SetAnimation(1,"XH",true);
				switch(m_loadingSence)
				{
                    case M_LoadingSence.LoadingFromMap:
                        // Only map and challenge loads set isChallengeMod; every other source
                        // leaves it as it was.
                        M_GameData.isChallengeMod = false;
                        m_popupManager.LoadLevelSence();
                        break;
				    case M_LoadingSence.LoadingFromVictory:
	                    m_popupManager_Victory.LoadLevelSence(false);
					    break;

				    case M_LoadingSence.LoadingFromVictory_Challenge:
                        m_popupManager_Victory_Challenge.LoadLevelSence();
					    break;

				    case M_LoadingSence.LoadingFromFail:
                        // loadingArgument is set only by the bool overload of startLoading; after
                        // the int-only overload it keeps its earlier value, false at first.
                        m_popupManager_Fail.LoadLevelSence(this.loadingArgument);
					    break;

				    case M_LoadingSence.LoadingTitle:
                        m_titleManager.LoadLevelSence();
                        break;

                    case M_LoadingSence.LoadingExitLevel:
                        m_exitLevelManager.LoadLevelSence();
                        break;

                    case M_LoadingSence.LoadingChallenge:
                        M_GameData.isChallengeMod = true;
                        m_challengeManager.LoadLevelSence();
                      break;

                    case M_LoadingSence.LoadingFromVictory_Replay:
                        m_popupManager_Victory.LoadLevelSence(this.loadingArgument);
                      break;

				    default:
                        break;
				}
			};
			// The load begins only after "RC" has ended and a further _stayTime seconds (field
			// default 2) have passed.
			Common_Expand.delayCall(this,action,_stayTime);
		}
		else if(aniName == "TC")
		{
			// Clears the object pool before the loading screen destroys itself.
			PoolMaster.GetInstance().PoolClear();
			Destroy(gameObject);
		}
	}

	// when touch button in map OR victory
	public void startLoading(M_LoadingSence m_sence,int m_collegeSkillIndex)
	{
		// The text starts fully transparent; coFadeImgAndText then raises it to opaque over the
		// "RC" duration.
		FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Loading_in);
		m_loadingSence = m_sence;
		m_color  = m_LoadText.color;
		m_color.a = 0f;
		m_LoadText.color = m_color;
		changeTime = 0.3f;
		ChangeSkinAndText(m_collegeSkillIndex);
		// The scene scale animation uses the "RC" length capped at 1 second; a 1.4 s "RC" scales
		// over 1 s while the fade still takes 1.4 s.
		float duration = Common_Expand.getDuration(skeletonAni.state,"RC");
		if(MainMapManager._inst != null)
		{
			// Only the map branch hides the ad icon; in a level scene the screen is only scaled.
			MainMapManager._inst.glbScaleAni(1, Vals.Inst._changeSceneAniScale, duration > 1f ? 1f : duration);
	        Glb<Aux_UnityAndroid>.Inst.showAdIcon(false, 0, 0, -1, -1);
        }
		else if(LevelManager.Instance != null)
		{
			LevelManager.Instance.glbScaleAni(1,Vals.Inst._changeSceneAniScale,duration > 1f ? 1f : duration);
		}
		StartCoroutine(coFadeImgAndText(0,1,duration));

		StartCoroutine(coAniText());
		if(M_GameData.GetIsPlayAds())
		{
            Glb<Aux_UnityAndroid>.Inst.showAdNative(-1, -1, -1, -1);
        }
	}

    /// <summary>
    /// Same steps as the other overload, but it also stores TorF, which the Fail and Victory_Replay
    /// cases pass on to LoadLevelSence.
    /// </summary>
    public void startLoading(M_LoadingSence m_sence,bool TorF,int m_collegeSkillIndex)
    {
		FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Loading_in);
        loadingArgument = TorF;
        m_loadingSence = m_sence;
        m_color  = m_LoadText.color;
        m_color.a = 0f;
		m_LoadText.color = m_color;
		changeTime = 0.3f;
        ChangeSkinAndText(m_collegeSkillIndex);
        float duration = Common_Expand.getDuration(skeletonAni.state,"RC");
		if(MainMapManager._inst != null)
		{
			MainMapManager._inst.glbScaleAni(1, Vals.Inst._changeSceneAniScale, duration > 1f ? 1f : duration);
	        Glb<Aux_UnityAndroid>.Inst.showAdIcon(false, 0, 0, -1, -1);
        }
		else if(LevelManager.Instance != null)
		{
			LevelManager.Instance.glbScaleAni(1,Vals.Inst._changeSceneAniScale,duration > 1f ? 1f : duration);
		}
        StartCoroutine(coFadeImgAndText(0,1,duration));

        StartCoroutine(coAniText());
        if(M_GameData.GetIsPlayAds())
        {
            Glb<Aux_UnityAndroid>.Inst.showAdNative(-1, -1, -1, -1);
        }
    }


	/// <summary>
	/// Saves the loading index, resets the skeleton to its setup pose and hides it until
	/// showAnimation starts "RC".
	/// </summary>
	private void ChangeSkinAndText(int m_collegeSkillIndex)
	{
		M_GameData.SetLoadingIndex(m_collegeSkillIndex);
		m_animation = transform.FindChild("Scaler").FindChild("Loading").GetComponent<SkeletonAnimation>();
		m_LoadingGuideText = transform.FindChild("Scaler").FindChild("Text_Guide").GetComponent<Text>();
		switch(m_collegeSkillIndex)
		{
			case 0:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_0;	
				break;

			case 1:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_1;
				break;

			case 2:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_2;
				break;

			case 3:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_3;
				break;

			case 4:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_4;
				break;

			case 5:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_5;
				break;

			case 6:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_6;
				break;

			case 7:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_7;
				break;

			case 8:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_8;
				break;

			case 9:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_9;
				break;

			case 10:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_10;
				break;

			case 11:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_11;
				break;

			// Indexes outside 0 to 11 are saved as 100, so endLoading later falls into its default
			// case as well.
			default:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_default;
				M_GameData.SetLoadingIndex(100);
				break;
		}
		m_LoadingGuideText.text = string.Empty;
		m_animation.skeleton.SetSlotsToSetupPose();
		m_color_GuideText = m_LoadingGuideText.color;
		// The guide text takes the alpha from m_color, which startLoading has just set to 0.
		m_color_GuideText.a = m_color.a;
		m_LoadingGuideText.color = m_color_GuideText;
		m_animation.gameObject.SetActive(false);
        StartCoroutine(showAnimation());
    }

    private IEnumerator showAnimation()
    {
        // Unity treats this like yield return null and waits a single frame; the 2 has no meaning
        // to it.
        yield return 2;
        m_animation.gameObject.SetActive(true);
        m_animation.state.SetAnimation(0,"RC",false);
    }

	public void endLoading()
	{
		// The switch reads the index saved by ChangeSkinAndText during startLoading.
		m_LoadingGuideText = transform.FindChild("Scaler").FindChild("Text_Guide").GetComponent<Text>();
		switch(M_GameData.GetLoadingIndex())
		{
			case 0:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_0;	
				break;

			case 1:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_1;	
				break;

			case 2:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_2;	
				break;

			case 3:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_3;	
				break;

			case 4:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_4;	
				break;

			case 5:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_5;	
				break;

			case 6:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_6;	
				break;

			case 7:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_7;	
				break;

			case 8:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_8;	
				break;

			case 9:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_9;	
				break;

			case 10:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_10;	
				break;

			case 11:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_11;
				break;

			default:
				m_LoadingGuideText.text = M_Functions.Loading_GuideText_default;	
				break;
		}
		m_LoadingGuideText.text = string.Empty;
		skeletonAni.skeleton.SetSlotsToSetupPose();
		// The end of "TC" reaches state_End, which clears the pool and destroys this object.
		skeletonAni.state.SetAnimation(0,"TC",false);
		m_color_GuideText = m_LoadingGuideText.color;
        float duration = Common_Expand.getDuration(skeletonAni.state,"TC");
		if(MainMapManager._inst != null)
		{
			// The map scales back from the scene-change scale to 1 and shows the ad icon at
			// Vals.Inst._adIconRect; in a level the scale starts from 0.75 and music stops.
			MainMapManager._inst.glbScaleAni(Vals.Inst._changeSceneAniScale, 1, duration > 1f ? 1f : duration);
				Rect rect = Vals.Inst._adIconRect;
				Glb<Aux_UnityAndroid>.Inst.showAdIcon(true, (int)rect.width, (int)rect.height, (int)rect.x, (int)rect.y);
		}
		else if(LevelManager.Instance != null)
		{
				LevelManager.Instance.glbScaleAni(0.75f, 1, duration > 1f ? 1f : duration);
			FmodAudioManager.Instance.StopMusic();
		}
        // Fades from 1 to 0 over the full "TC" length, uncapped, while the scene scale uses at
        // most 1 second.
        StartCoroutine(coFadeImgAndText(1,0,duration));
        Common_Expand.gc();
		Glb<Aux_UnityAndroid>.Inst.hideAdNative();
	}

	/// <summary>
	/// Alpha moves linearly at a constant rate, then snaps to the end value to absorb frame
	/// overshoot. For example, 0 to 1 over 0.5 s gives a speed of 2, so a 0.1 s frame adds 0.2.
	/// With time 0 the loop is skipped and only the end value is set.
	/// </summary>
	IEnumerator coFadeImgAndText(float from,float to,float time)
	{
		Common_Expand.setAlpha(m_LoadText,from);
		Common_Expand.setAlpha(_imgLoading,from);
		Common_Expand.setAlpha(_imgLoadingShadow,from);
		var dis = to - from;
		var speed = dis / time;
		while(time > 0)
		{
			time -= Time.deltaTime;
			from += speed * Time.deltaTime;
			Common_Expand.setAlpha(m_LoadText,from);
			Common_Expand.setAlpha(_imgLoading,from);
			Common_Expand.setAlpha(_imgLoadingShadow,from);
			yield return null;
		}
		Common_Expand.setAlpha(m_LoadText,to);
		Common_Expand.setAlpha(_imgLoading,to);
		Common_Expand.setAlpha(_imgLoadingShadow,to);
	}

	/// <summary>
	/// Appends 0 to 3 dots to the text captured when the coroutine starts, one more every
	/// _texAniInv seconds. It loops until the object is destroyed.
	/// </summary>
	IEnumerator coAniText()
	{
		var oriText = m_LoadText.text;
		var dotNum = 0;
		while(true)
		{
			yield return new WaitForSeconds(_texAniInv);
			if(dotNum > 0)
			{
				var builder = new StringBuilder();
				builder.Append(oriText);
				for(var i = 0; i < dotNum;++i)
				{
					builder.Append('.');
				}
				m_LoadText.text = builder.ToString();
			}
			else
			{
				m_LoadText.text = oriText;
			}
			dotNum ++;
			// The shown sequence is no dots, one, two, three, then back to none.
			if(dotNum > 3)
				dotNum = 0;
		}
	}
}
