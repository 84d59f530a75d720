/*
 * Runs the college-skill character: a Spine character whose animations react to collection
 * progress, skill launches and the end-of-level harvest, alongside a fill bar that counts
 * collected items. InitSkill must be called first, because it picks the skin and sprites by skill
 * index, subscribes the Spine Event and Complete handlers and schedules the entrance.
 * AddCollegeCollection and StartLaunchSkill interrupt looping animations with one-shot
 * transitions. state_Complete then chooses the next animation from
 * LevelManager.isCollegeSkillLaunching, isFilling and the fill level. StartHarvest and
 * SetHarvesetEnd move the character into its exit and hand off to the victory popup.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using CommonCode;

public class SkillManManager : MonoBehaviour
{
    [SerializeField]
    private Text Text_CollectCount;
    [SerializeField]
    private Image Image_CollectBar;
    [SerializeField]
    private Image Image_CollectOrig;
    [SerializeField]
    private Image Image_CollectFinal;
    [SerializeField]
    private Image Image_CollectFill;

    private int m_CollectCountHave = 0;
    /// <summary>
    /// The default of 12 is replaced by skill.NeedCount in InitSkill.
    /// </summary>
    private int m_CollectCountNeed = 12;

    /// <summary>
    /// The fill amount spans 0.28 with nothing collected to 0.7 once the need is reached. Above
    /// 0.54 the character moves to its TZ animations and isFilling is set.
    /// </summary>
    private float _MaxFillAmount = 0.7f;
    private float _MinFillAmount = 0.28f;
    private float _ChangeFillAmount = 0.54f;

    private float m_CurrentFills = 0.3f;
    private float m_FinalFills = 0.3f;

    private LevelManager m_levelManager;

    [SerializeField]
    private SkeletonAnimation m_Anim_SkillMan;

    [SerializeField]
    private Transform m_scaler;

    [SerializeField]
    private CanvasGroup m_BarGroup;

    [SerializeField]
    private CommonCode.Tween[] _in;

    /// <summary>
    /// Every new animation is set on track Anim_Index + 1, and GetCurrent(Anim_Index) reads the
    /// latest one. AddAnimation queues on the current track without advancing the index.
    /// </summary>
    private int Anim_Index;
    M_CollegeSkill m_skill = new M_CollegeSkill();
    [SerializeField]
    Sprite[] m_iconList = new Sprite[6];
    [SerializeField]
    Sprite[] m_barList = new Sprite[3];
    /// <summary>
    /// isFilling marks that the character is in the TZ set, isHarvest blocks the normal-play
    /// transitions once the harvest begins, and isHarvestEnd makes the completion of ruchang go
    /// straight to tuichang.
    /// </summary>
    bool isFilling = false;
    bool isHarvest = false;
    bool isHarvestEnd = false;
    /// <summary>
    /// m_origPos is captured after the entrance and is the local position the qitiao_TC event
    /// returns the scaler to.
    /// </summary>
    Vector2 m_origPos = Vector2.zero;

    public void InitSkill(M_CollegeSkill skill)
    {
        m_levelManager = LevelManager.Instance;
        m_skill = skill;
        m_CollectCountNeed = m_skill.NeedCount;

        // LevelManager receives the character's world position as the college collection point.
        m_levelManager.m_CollegeCollectionPos = m_Anim_SkillMan.transform.position;

        // Only three skill indices have art assigned; any other index logs an error and keeps the
        // serialized skin and sprites.
        switch (m_skill.Index)
        {
            case M_CollegeSkillIndex.Skill_12_CreateCrossMarch:
                m_Anim_SkillMan.initialSkinName = "hong";
                Image_CollectOrig.sprite = m_iconList[4];
                Image_CollectFinal.sprite = m_iconList[5];
                Image_CollectBar.sprite = m_barList[2];
                break;
            case M_CollegeSkillIndex.Skill_3_CreateFourMarch_C:
                m_Anim_SkillMan.initialSkinName = "huang";
                Image_CollectOrig.sprite = m_iconList[2];
                Image_CollectFinal.sprite = m_iconList[3];
                Image_CollectBar.sprite = m_barList[1];
                break;
            case M_CollegeSkillIndex.Skill_0_BlessItem:
                m_Anim_SkillMan.initialSkinName = "lv";
                Image_CollectOrig.sprite = m_iconList[0];
                Image_CollectFinal.sprite = m_iconList[1];
                Image_CollectBar.sprite = m_barList[0];
                break;
            default:
                Debug.LogError("无效学院技能，请检查配置！");
                break;
        }
        // Reset runs after initialSkinName is set so the rebuilt skeleton uses that skin, and the
        // handlers are attached afterwards to the state that Reset produces.
        m_Anim_SkillMan.Reset();
        Anim_Index = 0;
        Image_CollectOrig.SetNativeSize();
        Image_CollectFinal.SetNativeSize();
        RefreshCollections();
        m_Anim_SkillMan.state.Event += state_Event;
        m_Anim_SkillMan.state.Complete += state_Complete;
        // A time scale of 0 freezes the character. After 3.2 s the delayed call plays RC on a new
        // track, queues a looping XH and restores speed 1.
        m_Anim_SkillMan.state.TimeScale = 0;

        Common_Expand.delayCall(this, () =>
        {
            m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "RC", false);
            m_Anim_SkillMan.state.AddAnimation(Anim_Index, "XH", true, 0);
            m_Anim_SkillMan.state.TimeScale = 1;
            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_Skill_Show);
            // 0.6 s after the entrance starts, and only if the harvest has not begun, the bar
            // fades in, both icons punch and the scaler's resting position is saved.
            Common_Expand.delayCall(this, () =>
            {
                if (isHarvest)
                {
                    return;
                }
                m_BarGroup.DOFade(1, 0.6f);
                Entrance_Go(Image_CollectOrig.gameObject);
                Entrance_Go(Image_CollectFinal.gameObject);
                m_origPos = m_scaler.localPosition;
            }, 0.6f);
        }, 3.2f);

        // The aspect is capped at 0.62 and the scale is 0.5625 divided by the aspect. For example,
        // 1080x1920 gives aspect 0.5625 and scale 1, while a 0.75 screen is capped to 0.62 and
        // scales to about 0.907.
        float aspect = 1.0f * Screen.width / Screen.height;
        if (aspect > 0.62f)
        {
            aspect = 0.62f;
        }

        m_scaler.localScale = Vector2.one / aspect * 1080 / 1920;
    }

    /// <summary>
    /// Chooses the follow-up animation when an animation on a track completes, based only on that
    /// track's current animation name. While isHarvest is set, the normal-play cases return without
    /// changing anything.
    /// </summary>
    void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            // After TZ, a pending launch plays CF with the launch voice; otherwise the character
            // loops TZ_XH.
            case "TZ":
                if (isHarvest)
                {
                    return;
                }
                if (m_levelManager.isCollegeSkillLaunching)
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "CF", false);
                    FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_Skill_Launch);
                }
                else
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ_XH", true);
                }
                break;
            case "CF":
                if (isHarvest)
                {
                    return;
                }
                // CF repeats for as long as the launch flag stays set. Once the flag clears, a
                // fill above 0.54 returns to TZ with isFilling set; otherwise XH is queued and
                // isFilling cleared.
                if (m_levelManager.isCollegeSkillLaunching)
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "CF", false);
                }
                else if (m_FinalFills > _ChangeFillAmount)
                {
                    isFilling = true;
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ", false);
                }
                else
                {
                    isFilling = false;
                    m_Anim_SkillMan.state.AddAnimation(Anim_Index, "XH", true, 0);
                }
                break;
            case "XH_SJ":
                if (isHarvest)
                {
                    return;
                }
                // When XH_SJ finishes, a pending launch or a fill above 0.54 moves the character
                // into TZ; otherwise XH resumes on the same track.
                if (m_levelManager.isCollegeSkillLaunching || m_FinalFills > _ChangeFillAmount)
                {
                    isFilling = true;
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ", false);
                }
                else
                {
                    m_Anim_SkillMan.state.AddAnimation(Anim_Index, "XH", true, 0);
                }
                break;
            case "TZ_SJ":
                if (isHarvest)
                {
                    return;
                }
                // When TZ_SJ finishes, a pending launch fires CF directly, since the character is
                // already in the TZ set.
                if (m_levelManager.isCollegeSkillLaunching)
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "CF", false);
                    FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_Skill_Launch);
                }
                else
                {
                    m_Anim_SkillMan.state.AddAnimation(Anim_Index, "TZ_XH", true, 0);
                }
                break;
            case "ruchang":
                // If SetHarvesetEnd arrived while ruchang was playing, the exit and the victory
                // popup happen here. Otherwise xunhuan loops until SetHarvesetEnd finds it.
                if (isHarvestEnd)
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "tuichang", false);
                    M_GamePlay.Instance.StartPopupVictory();
                }
                else
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "xunhuan", true);
                }
                break;
            case "tuichang":
                // After tuichang, the loop that resumes matches isFilling.
                if (isFilling)
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ_XH", true);
                }
                else
                {
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "XH", true);
                }
                break;
            default:
                break;
        }
    }

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.ToString())
        {
            // The QQ frame of the animation is where the skill actually fires, on both the head UI
            // and LevelManager.
            case "QQ":
                m_levelManager.m_UIHeadManager.LaunchSkill();
                m_levelManager.DoLaunchCollegeSkill();
                break;
            case "yuanjian":
                // The yuanjian event marks the harvest on M_GamePlay, resets the rate, returns the
                // game to the playing state and plays the fight music only when music is enabled.
                M_GamePlay.Instance.isHarvest = true;
                LevelManager.Instance.ResetRate();
                M_GamePlay.Instance.m_gameState = M_GameState.playing;
                FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Explosion_Cross);
                if (M_GameData.getIsMusicOpen())
                {
                    FmodAudioManager.Instance.PlayMusic(FmodAudioManager.Music_Fight);
                }
                break;
            case "qitiao_RC":
                m_scaler.DOKill();
                // The target y is m_CollectionPos1.y + 250, plus 266.67 for each unit of aspect
                // above 0.5625. For example, at 1080x1920 nothing is added, and at aspect 0.75
                // another 50 is added.
                m_scaler.DOMove(new Vector2(-200, m_levelManager.m_CollectionPos1.y + 250 + 266.66666f * (1.0f * Screen.width / Screen.height - 0.5625f)), 0.3f);
                break;
            case "luodi_RC":
                break;
            case "qitiao_TC":
                // Running tweens are killed first so the return to m_origPos does not compete with
                // the earlier move.
                m_scaler.DOKill();
                m_scaler.DOLocalMove(m_origPos, 0.4f).SetEase(Ease.InOutBack);
                break;
            case "luodi_TC":
                m_BarGroup.DOKill();
                m_BarGroup.DOFade(1, 0.6f);
                break;
            default:
                break;
        }
    }

    void RefreshCollections()
    {
        Text_CollectCount.text = m_CollectCountHave + "/" + m_CollectCountNeed;

        // The fill is 0.42 * have / need + 0.28, capped at 0.7, and is computed in floats. For
        // example, with a need of 12, having 6 gives 0.49, having 9 gives 0.595 (above 0.54), and
        // having 15 gives 0.805, which is capped to 0.7.
        m_FinalFills = (_MaxFillAmount - _MinFillAmount) * m_CollectCountHave / m_CollectCountNeed + _MinFillAmount;

        if (m_FinalFills > _MaxFillAmount)
        {
            m_FinalFills = _MaxFillAmount;
        }

        Image_CollectFill.DOFillAmount(m_FinalFills, 0.75f);

        // This method only ever sets isFilling. It turns on once the fill passes 0.54 while no
        // launch is pending.
        if (!m_levelManager.isCollegeSkillLaunching && (!isFilling && m_FinalFills > _ChangeFillAmount))
        {
            isFilling = true;
        }
    }

    public void AddCollegeCollection(int n)
    {
        m_CollectCountHave += n;

        // A pending launch is cancelled whenever the count is below the need.
        if (m_levelManager.isCollegeSkillLaunching && m_CollectCountHave < m_CollectCountNeed)
        {
            m_levelManager.isCollegeSkillLaunching = false;
        }
        // Only a looping XH or TZ_XH is interrupted, by its matching XH_SJ or TZ_SJ on a new
        // track. Its completion later reads the fill that RefreshCollections updates below, and
        // one-shots already playing are left alone.
        if (m_Anim_SkillMan.state.GetCurrent(Anim_Index).loop && !isHarvest)
        {
            switch (m_Anim_SkillMan.state.GetCurrent(Anim_Index).ToString())
            {
                case "XH":
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "XH_SJ", false);
                    break;
                case "TZ_XH":
                    m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ_SJ", false);
                    break;
                default:
                    break;
            }
        }

        RefreshCollections();

        // The scale is reset and old tweens killed before the punch, so rapid collections do not
        // stack scale; a count of zero or less only resets the scale.
        Image_CollectOrig.transform.localScale = Vector2.one * 0.7f;
        Image_CollectOrig.transform.DOKill();
        if (n > 0)
        {
            Image_CollectOrig.transform.DOPunchScale(Vector3.one * 0.5f, 0.4f, 1, 1);
        }
    }

    public void StartLaunchSkill()
    {
        if (isHarvest)
        {
            return;
        }

        // This acts only when a loop is playing. From XH the character goes through TZ, whose
        // completion fires CF; from any other loop CF fires directly. If a one-shot is playing,
        // state_Complete picks up the launch flag instead.
        if (m_Anim_SkillMan.state.GetCurrent(Anim_Index).loop)
        {
            isFilling = true;
            if (m_Anim_SkillMan.state.GetCurrent(Anim_Index).ToString() == "XH")
            {
                m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "TZ", false);
            }
            else
            {
                m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "CF", false);
                FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_Skill_Launch);
            }
        }
    }


    void Entrance_Go(GameObject m_go)
    {
        // Each punch gets its own random duration between 0.48 and 0.72 s.
        m_go.transform.DOPunchPosition(Vector2.right * 10, 0.6f * UnityEngine.Random.Range(0.8f, 1.2f), 10, 1, false);
        m_go.transform.DOPunchScale(new Vector2(0.3f, 0.3f), 0.6f * UnityEngine.Random.Range(0.8f, 1.2f), 10, 1);
    }

    public void StartHarvest()
    {
        // Setting isHarvest before ruchang starts means the TZ, CF, XH_SJ and TZ_SJ cases of
        // state_Complete and the delayed bar reveal all stand down.
        isHarvest = true;
        m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "ruchang", false);

        m_BarGroup.DOKill();
        m_BarGroup.DOFade(0, 0.6f);
    }

    public void SetHarvesetEnd()
    {
        Debug.Log("结算结束！" + m_Anim_SkillMan.state.GetCurrent(Anim_Index).ToString());
        isHarvestEnd = true;
        // If ruchang is still running, only the flag is set, and state_Complete performs the exit
        // when ruchang finishes.
        if (m_Anim_SkillMan.state.GetCurrent(Anim_Index).ToString().Equals("xunhuan"))
        {
            m_Anim_SkillMan.state.SetAnimation(Anim_Index += 1, "tuichang", false);
            M_GamePlay.Instance.StartPopupVictory();
        }
    }

    public void EndLaunchSkill()
    {
        MyDotweenAdd.DoColor(gameObject, Color.white, 0.5f, false, Ease.Linear);
    }
}
