using UnityEngine;
using DG.Tweening;

/// <summary>
/// The level scene's manager: steps, goals, positions the UI publishes for the board, the
/// college skills and the end of the level.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;

	// 剩余步数
	public int m_Steps = 20;
	[SerializeField]
	Transform _glbScaleTrans;

	public Vector3 m_HeroCollectPos;
	public bool isGuiding;
	public Vector2 ActivePosMin_Guide;
	public Vector2 ActivePosMax_Guide;
	public BossManager m_bossManager;
	public bool IsBossDead;
	public Vector3 m_CollegeCollectionPos;
	public bool isCollegeSkillLaunching;
	public UIHeadManager m_UIHeadManager;
	public Vector3 m_CollectionPos1;
	public Vector3 m_CollectionPos2;
	public Vector3 m_CollectionPos3;
	public bool isModBoss;
	public bool isMod_Hard;
	public bool isModBless;
	public Vector2 m_StepPos;
	public bool isCollection1Full;
	public bool isCollection2Full;
	public bool isCollection3Full;
	public Collections[] m_Collections = new Collections[3];
	public Sprite[] m_Needs = new Sprite[13];
	// 两个学院技能，第一个为当前技能
	public M_CollegeSkill[] m_CollegeSkills = new M_CollegeSkill[0];
	// 每个目标的掉落权重，开始为1
	public float[] m_DropRates = { 1, 1, 1 };

	bool isLevelEnd;

	void Awake()
	{
		Instance = this;
	}

	public int getSteps()
	{
		return m_Steps;
	}

	public void glbScaleAni(float from, float to, float time)
	{
		_glbScaleTrans.localScale = new Vector3(from, from, 1f);
		_glbScaleTrans.DOScale(to, time);
	}

	/// <summary>
	/// Goals not yet full drop twice as often.
	/// </summary>
	public void StartEasyMode()
	{
		bool[] full = { isCollection1Full, isCollection2Full, isCollection3Full };
		for (int i = 0; i < 3; i++)
		{
			if (!full[i])
			{
				m_DropRates[i] = 2;
			}
		}
	}

	public void ResetRate()
	{
		for (int i = 0; i < 3; i++)
		{
			m_DropRates[i] = 1;
		}
	}

	/// <summary>
	/// A win on the newest level opens the next one; then the harvest runs and ends, and the
	/// victory popup follows. Later calls do nothing.
	/// </summary>
	public void EndLevel(string message, bool isWin)
	{
		if (isLevelEnd)
		{
			return;
		}
		isLevelEnd = true;
		if (!isWin)
		{
			return;
		}
		int level = M_GameData.getMapLevel();
		if (level == M_GameData.getLastLevel() && level < Vals.Inst._totalLevelCount)
		{
			M_GameData.setLastLevel(level + 1);
			M_GameData.setIsOpenNewLevel(true);
		}
		m_UIHeadManager.StartHarvest();
		m_UIHeadManager.SetHarvestEnd();
	}

	/// <summary>
	/// Swaps the two college skills; false when there is only one.
	/// </summary>
	public bool ExchangeCollegeSkill()
	{
		if (m_CollegeSkills.Length < 2)
		{
			return false;
		}
		M_CollegeSkill skill = m_CollegeSkills[0];
		m_CollegeSkills[0] = m_CollegeSkills[1];
		m_CollegeSkills[1] = skill;
		m_UIHeadManager.SetCollegeSkill(m_CollegeSkills[0], m_CollegeSkills[1]);
		return true;
	}

	public void DoLaunchCollegeSkill()
	{
		isCollegeSkillLaunching = false;
		m_UIHeadManager.EndLaunchSkill();
	}
}
