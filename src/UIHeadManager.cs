/*
 * Drives the level's header UI: a score bar that eases toward each new score, star thresholds
 * along that bar, the move counter with a five-moves hint, up to three collection goals, the
 * college skill panel, and the spacing of the collection row. Start finds the children under
 * Scaler/Head, registers this component on LevelManager.Instance, and fills the step text, so
 * initColor and the other callers that use m_levelManager must run after Start. showScore sets a
 * target that Update approaches over about 0.4 s, and tryLightStars compares that score with the
 * star thresholds stored by setStars. The per-slot needCount/ownCount pairs are written by
 * ResetCondition and addOwnCount and read by GetLevelTarget, FindLeakCollection and CollectRate.
 * Every frame Update also copies the world positions of the active condition slots into
 * LevelManager.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class UIHeadManager : MonoBehaviour
{
	//m_maxScore计算依据
	//3000 3个门槛
	//5000 4个门槛
	[SerializeField]
	private int m_maxScore = 3000;//满格分数值


	/// <summary>
	/// Only index 1 is read here; lightingAStar puts it on a star once that star is reached.
	/// </summary>
	public Sprite[] m_Stars;//星星材质资源
	/// <summary>
	/// Indexed by the skill's Index enum cast to int, for both the current and the next skill
	/// panel.
	/// </summary>
	public Sprite[] m_SkillIcons;//技能图标资源
	/// <summary>
	/// Read at indices 0 to 2 by setStars and lightingAStar, so it needs at least three entries.
	/// </summary>
	public GameObject[] m_StarGos;//3个星星物体

	/// <summary>
	/// Also serves as the index into m_StartPos of the next star to test; setStars resets it to 0.
	/// </summary>
	[HideInInspector]
	public int lightStar;//目前存储的亮星数
		//3种收集物
	private int needCount1, needCount2, needCount3;
	/// <summary>
	/// Slots are numbered 1 to 3 by the public methods. A slot whose need is 0 counts as done in
	/// addOwnCount's all-complete check and in CollectRate.
	/// </summary>
	private int ownCount3, ownCount1, ownCount2;//3种收集物的个数
	/// <summary>
	/// Set in Start to the Scaler/Head child, not to this object's own transform.
	/// </summary>
	private Transform m_transform;
	private Image m_fullImage1, m_fullImage2, m_fullImage3;//门槛条上3种收集物完成
	private Text m_needCountText1, m_needCountText2, m_needCountText3;//门槛条上3种收集物还需收集数
	/// <summary>
	/// The bar fill always stays between m_GrayFillAmountMin and m_GrayFillAmountMax.
	/// </summary>
	private Image m_BarGray;//分数进度条
							  //lerp效果变量
	private int m_Scores, newScores;//lerp效果
	/// <summary>
	/// While true, Update moves m_Scores and m_GrayFillAmount toward newScores and m_NewFillAmount.
	/// </summary>
	private bool isChangeScore;//lerp效果
	private float changeScoreTime = 0.4f;//lerp效果
	private int changeCount;//lerp效果
	private int addScore;//lerp效果
	private float addFillAmount;//lerp效果
	/// <summary>
	/// m_GrayFillAmount is the fill shown now, m_NewFillAmount the target, and m_fillChange the gap
	/// between them that Update covers over changeScoreTime.
	/// </summary>
	private float m_fillChange, m_GrayFillAmount = 0.04f, m_NewFillAmount = 0.04f;//灰色进度条填充参数
	/// <summary>
	/// A score from 0 to m_maxScore maps linearly onto 0.04 to 0.96 of the bar's fill.
	/// </summary>
	private float m_GrayFillAmountMax = 0.96f, m_GrayFillAmountMin = 0.04f;

	private Text m_StepText;
	private GameObject StepLight;
	public GameObject m_Hero;
	private LevelManager m_levelManager;
	private GameObject m_LoadingImage;

	[HideInInspector]//初始步数坐标
	public Vector2 m_StepPos;
	[HideInInspector]//肉鸽模式中通讯BOSS的标签啊
	public Transform m_BossBloodsTransform;
	[HideInInspector]//初始技能槽坐标
	public Vector2 m_SkillCollectPos;

	//学院技能效果
	private GameObject m_CollegeSkillPart_N;//解锁下一个技能
	private GameObject m_CollegeSkillPart;
	private Text m_Text_SkillCollections_N;
	private Text m_Text_SkillCollections;
	private Image m_Image_SkillMan;
	private Image m_Image_SkillMan_N;
	private Image m_Image_SkillType_N;
	private Image m_Image_SkillCollections_N;
	private Image m_Image_SkillType;
	private Image m_Image_SkillCollections;
	private GameObject m_skillCollection;
	private int m_skillCount = 0;
	/// <summary>
	/// Items needed to fire the active skill; SetCollegeSkill overwrites it with the skill's
	/// NeedCount.
	/// </summary>
	private int m_skillCollectionNeeds = 12;
	private int m_skillCollectionHave = 0;
	/// <summary>
	/// Saved progress for each of the two skills. isSkill1 selects which one m_skillCollectionHave
	/// currently stands for.
	/// </summary>
	private int m_skillCollectionHave1 = 0;//存储当前技能前状况
	private int m_skillCollectionHave2 = 0;//因为发现顺延时成功几率很低,现在通过存储极简化编程
	private bool isSkill1 = true;
	private M_CollegeSkill m_ActiveSkill;
	private Sprite m_Sprite_Skill = null;
	private Sprite m_Sprite_Skill_N = null;
	private string m_SkillHeadID;
	private string m_SkillHeadID_N;

	//Hard模式UI颜色
	private Color m_Color_NeedCount_Hard = new Color(253 / 255f, 251 / 255f, 208 / 255f);
	private Color m_Color_Bg_tag_Hard = new Color(209 / 255f, 15 / 255f, 88 / 255f);
	private Color m_Color_Moves_Hard = new Color(139 / 255f, 96 / 255f, 7 / 255f);
	private Color m_Color_Moves_Boss = new Color(138 / 255f, 31 / 255f, 79 / 255f);
	private Color m_Color_Step_Hard = new Color(255 / 255f, 230 / 255f, 22 / 255f);
	private Color m_Color_Step_Boss = new Color(255 / 255f, 107 / 255f, 222 / 255f);
	private Color m_Color_Head_Hard = new Color(168 / 255f, 102 / 255f, 54 / 255f);
	private Color m_Color_Head_Boss = new Color(168 / 255f, 34 / 255f, 94 / 255f);

	/// <summary>
	/// Two slots per condition: condition i uses entries i*2-2 and i*2-1.
	/// </summary>
	private GameObject[] m_CollectEffects = new GameObject[6];
	/// <summary>
	/// Time.time of the last effect created for each condition, indexed by condition minus one.
	/// </summary>
	private float[] m_CollectTimes = new float[3];
	[HideInInspector]
	public float[] m_StartPos = new float[3];
	[HideInInspector]
	public Collections[] m_Collections = new Collections[3];//想吃啥          //永久变更每关可能做出的改变

	[SerializeField]
	private SkeletonAnimation _jokerAni;
	[SerializeField]
	private HorizontalLayoutGroup m_collectionGroup;//3种收集物
	/// <summary>
	/// Holds each Condition transform that ResetCondition has set up, once each. SetCollectionsPos
	/// reads only its Count.
	/// </summary>
	ArrayList m_activeConditions=new ArrayList();
	void Awake()
	{
		// Replaces the array with three default entries, so any values set in the inspector are
		// discarded.
		m_Collections = new Collections[3];
	}
	// Use this for initialization
	void Start()
	{
        
        // This lookup and LevelManager.Instance must be in place before initUIHead, which uses
        // both.
        m_transform = transform.FindChild("Scaler").FindChild("Head");
		m_levelManager = LevelManager.Instance;
		m_levelManager.m_UIHeadManager = this;
		initUIHead();
		// These slots are found under the serialized ConditionTrans, not under m_transform.
		m_fullImage1 = ConditionTrans.FindChild("Condition1").FindChild("Full").GetComponent<Image>();
		m_fullImage2 = ConditionTrans.FindChild("Condition2").FindChild("Full").GetComponent<Image>();
		m_fullImage3 = ConditionTrans.FindChild("Condition3").FindChild("Full").GetComponent<Image>();

		m_needCountText1 = ConditionTrans.FindChild("Condition1").FindChild("NeedCount").GetComponent<Text>();
		m_needCountText2 = ConditionTrans.FindChild("Condition2").FindChild("NeedCount").GetComponent<Text>();
		m_needCountText3 = ConditionTrans.FindChild("Condition3").FindChild("NeedCount").GetComponent<Text>();
		m_BarGray = m_transform.FindChild("ProgressBar").FindChild("Bar_Gray").GetComponent<Image>();
		m_BarGray.fillAmount = m_GrayFillAmount;

		m_CollegeSkillPart = m_transform.FindChild("CollegeSkill").gameObject;
		m_Image_SkillMan = m_CollegeSkillPart.transform.FindChild("HeadImg").GetComponent<Image>();
		m_Text_SkillCollections = m_CollegeSkillPart.transform.FindChild("Collections").GetComponent<Text>();
		m_skillCollection = m_CollegeSkillPart.transform.FindChild("Image_Collection").gameObject;
		m_Image_SkillCollections = m_skillCollection.GetComponent<Image>();
		// A click on the current skill panel goes to OnButtonClick.
		addListener(m_CollegeSkillPart);
		m_Image_SkillType = m_CollegeSkillPart.transform.FindChild("SkillType").FindChild("SkillType_Image").GetComponent<Image>();

		m_CollegeSkillPart_N = m_transform.FindChild("CollegeSkill_N").gameObject;
		m_Image_SkillMan_N = m_CollegeSkillPart_N.transform.FindChild("HeadImg").GetComponent<Image>();
		m_Image_SkillCollections_N = m_CollegeSkillPart_N.transform.FindChild("Image_Collection").GetComponent<Image>();
		m_Image_SkillType_N = m_CollegeSkillPart_N.transform.FindChild("SkillType").FindChild("SkillType_Image").GetComponent<Image>();

		// The joker stays hidden until changeStep reaches five moves.
		_jokerAni.gameObject.SetActive(false);
	}

	/// <summary>
	/// Boss mode only tints the head background. Hard mode also tints the three need-count texts;
	/// normal mode leaves all colours unchanged.
	/// </summary>
	public void initColor()
	{
		//判断是否挑战模式并设置相应颜色函数
		if (m_levelManager.isModBoss == true)
		{
			m_transform.GetComponent<Image>().color = m_Color_Head_Boss;
		}
		else
		{
			if (m_levelManager.isMod_Hard)
			{
				m_transform.GetComponent<Image>().color = m_Color_Head_Hard;
				ConditionTrans.FindChild("Condition1").FindChild("NeedCount").GetComponent<Text>().color = m_Color_NeedCount_Hard;
				ConditionTrans.FindChild("Condition2").FindChild("NeedCount").GetComponent<Text>().color = m_Color_NeedCount_Hard;
				ConditionTrans.FindChild("Condition3").FindChild("NeedCount").GetComponent<Text>().color = m_Color_NeedCount_Hard;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (isChangeScore)
		{
			// The step per frame is the total gap times the frame's share of changeScoreTime, cut
			// to an int. For a gap of 400 and a 0.02 s frame, 400*0.02/0.4 = 20 points per frame,
			// about 0.4 s in all.
			addScore = (int)(changeCount * Time.deltaTime / changeScoreTime);
			m_Scores += addScore;
			// The lerp stops only when the score passes the target, and then the score is clamped
			// back to it.
			if (m_Scores > newScores)
			{
				isChangeScore = false;
				m_Scores = newScores;
			}
			//滚滚滚进度条，滚就完事了
			if (m_GrayFillAmount < 1f)
			{
				// The fill moves by the same share of its gap each frame and is clamped at the
				// target, so bar and number finish at about the same time.
				addFillAmount = (m_fillChange * Time.deltaTime / changeScoreTime);
				m_GrayFillAmount += addFillAmount;
				if (m_GrayFillAmount > m_NewFillAmount)
				{
					m_GrayFillAmount = m_NewFillAmount;
				}
				m_BarGray.fillAmount = m_GrayFillAmount;
			}
		}
        // This runs every frame, whether or not the score is changing.
        updateCollectionPos();
	}
    void updateCollectionPos()
    {
        // The three slots are looked up once and cached. A slot that is inactive leaves its
        // LevelManager position as it last was.
        if (_conditionTrans == null)
        {
            _conditionTrans = new Transform[3];
            _conditionTrans[0] = m_collectionGroup.transform.FindChild("Condition1");
            _conditionTrans[1] = m_collectionGroup.transform.FindChild("Condition2");
            _conditionTrans[2] = m_collectionGroup.transform.FindChild("Condition3");
        }
        if (_conditionTrans[0].gameObject.activeSelf)
        {
            m_levelManager.m_CollectionPos1 = _conditionTrans[0].position;
        }
        if (_conditionTrans[1].gameObject.activeSelf)
        {
            m_levelManager.m_CollectionPos2 = _conditionTrans[1].position;
        }
        if (_conditionTrans[2].gameObject.activeSelf)
        {
            m_levelManager.m_CollectionPos3 = _conditionTrans[2].position;
        }
    }
	/// <summary>
	/// Shows the level's starting step count and gives LevelManager the step text's world position,
	/// for things that fly to the move counter.
	/// </summary>
	void initUIHead()
	{
		m_StepText = m_transform.FindChild("Step_Text").GetComponent<Text>();
		m_StepText.text = m_levelManager.getSteps().ToString();
		m_StepPos = m_transform.FindChild("Step_Text").position;



		m_levelManager.m_StepPos = m_StepPos;
	}
	/// <summary>
	/// starPos holds three fractions of the bar from 0 to 1. x = 380*p - 170, so p=0 puts a star at
	/// -170, p=0.5 at 20 and p=1 at 210. A star lights once score/m_maxScore reaches p, for example
	/// 1500 of 3000 at p=0.5.
	/// </summary>
	public void setStars(float[] starPos)
	{
		lightStar = 0;
		for (int i = 0; i < 3; i++)
		{
			m_StartPos[i] = 1 - starPos[i];
			m_StarGos[i].transform.localPosition = new Vector3(380 * starPos[i] - 170, 0, 0);
		}
	}
	public void setMaxScore(int count)
	{
		m_maxScore = count;
	}
	/// <summary>
	///显示分数
	///顺带点亮星星
	///刷新进度条灰幕timer
	/// </summary>
	/// <param name="count">Count.</param>
	public void showScore(int count)
	{
		if (PopupManager_Victory._inst != null)
		{
			return;
		}
		newScores = count;
		if (newScores > m_Scores)
		{
			isChangeScore = true;
			// changeCount is measured from the score shown now, so a new call during an animation
			// runs a fresh 0.4 s over the remaining gap.
			changeScoreTime = 0.4f;
			changeCount = newScores - m_Scores;
			//刷新进度条数据
			if (m_GrayFillAmount < m_GrayFillAmountMax)
			{
				if (newScores > m_maxScore)
				{
					m_NewFillAmount = m_GrayFillAmountMax;
				}
				else
				{
					m_NewFillAmount = (newScores * 1f / m_maxScore) * (m_GrayFillAmountMax - m_GrayFillAmountMin) + m_GrayFillAmountMin;
				}
				m_fillChange = m_NewFillAmount - m_GrayFillAmount;
			}
		}
		tryLightStars(newScores);
	}
	/// <summary>
	/// Lights stars one at a time and recurses, so a big jump in score can light several stars in
	/// one call.
	/// </summary>
	void tryLightStars(int newScores)
	{
		// Checking lightStar < 3 first keeps the m_StartPos index in range once all three stars
		// are lit.
		if (lightStar < 3 && (newScores * 1f / m_maxScore) >= 1 - m_StartPos[lightStar])
		{
			FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_collect_star);
			StartCoroutine(lightingAStar(lightStar));
			lightStar++;
			// Saves the star count for the current map level only when it beats the stored value.
			if (lightStar > M_GameData.getLevelStar(M_GameData.getMapLevel()))
			{

				M_GameData.setLevelStar(M_GameData.getMapLevel(), lightStar);
			}
			//如果是挑战赛模式只计算第一次拿星的得分
			if (M_GameData.isChallengeMod && lightStar > 0)
			{
				//防止UI星星显示效果发生变化
				return;
			}
			tryLightStars(newScores);
		}
	}
	/// <summary>
	/// Parents a shine effect from ScoreManager to the star and switches the star to the lit sprite
	/// 0.1 s later.
	/// </summary>
	IEnumerator lightingAStar(int n)
	{
		GameObject m_starAnimation = ScoreManager.Instance.LightingAUIStar(Vector2.zero, m_StarGos[n].transform.localRotation);
		m_starAnimation.transform.parent = m_StarGos[n].transform;
		m_starAnimation.transform.localPosition = new Vector2(0, 0);
		m_starAnimation.GetComponent<EvaluateAnim>().setShiningStar();
		yield return new WaitForSeconds(0.1f);
		m_StarGos[n].GetComponent<Image>().sprite = m_Stars[1];
		m_StarGos[n].GetComponent<Image>().SetNativeSize();
	}

	public void changeStep(int step)
	{
        // Negative counts are shown as 0.
        if (step < 0)
		{
			step = 0;
		}
		m_StepText.text = step.ToString();
		// The hint fires only when the count is exactly 5 and the game is not harvesting; the
		// joker hides itself when its Spine animation completes.
		if (step == 5 && M_GamePlay.Instance.isHarvest == false && StepLight == null)
		{
			FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Hint_5);
			_jokerAni.gameObject.SetActive(true);
			_jokerAni.state.SetAnimation(0, "5moves", false).Complete+=delegate(Spine.AnimationState arg1, int arg2, int arg3) 
			{
				_jokerAni.gameObject.SetActive(false);
			};
		}
	}

	//---------------
	public void ResetCondition(int index, Sprite m_collectItem, Vector2 m_scale, Quaternion m_rotation, int NeedsCount, int OwnsCount)
	{
		// Index 1 and 2 pick their slot; any other value goes to slot 3. Setting a slot also hides
		// its full mark.
		if (index == 1) { needCount1 = NeedsCount; ownCount1 = OwnsCount; m_fullImage1.enabled = false; }
		else if (index == 2) { needCount2 = NeedsCount; ownCount2 = OwnsCount; m_fullImage2.enabled = false; }
		else { needCount3 = NeedsCount; ownCount3 = OwnsCount; m_fullImage3.enabled = false; }
        // The Contains check keeps each slot in the list once, so calling this again for the same
        // slot doesn't raise its count.
        if(!m_activeConditions.Contains(ConditionTrans.FindChild("Condition" + index)))
        {
            m_activeConditions.Add(ConditionTrans.FindChild("Condition" + index));
        }
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedItem").GetComponent<Image>().sprite = m_collectItem;
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedItem").GetComponent<Image>().SetNativeSize();
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedItem").localScale = m_scale;
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedItem").localRotation = m_rotation;
		// Shows how many are still needed, need minus own.
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedCount").GetComponent<Text>().text = (NeedsCount - OwnsCount).ToString();
	}
	public void hideCondition(int n)
	{
		// n is the first slot to hide, and every slot after it is hidden too, so 1 hides all
		// three. Other values change nothing.
		switch (n)
		{
			case 1:
				ConditionTrans.FindChild("Condition1").gameObject.SetActive(false);
				ConditionTrans.FindChild("Condition2").gameObject.SetActive(false);
				ConditionTrans.FindChild("Condition3").gameObject.SetActive(false);
				break;
			case 2:
				ConditionTrans.FindChild("Condition2").gameObject.SetActive(false);
				ConditionTrans.FindChild("Condition3").gameObject.SetActive(false);
				break;
			case 3:
				ConditionTrans.FindChild("Condition3").gameObject.SetActive(false);
				break;
		}
	}
	public void addOwnCount(int index, int n)
	{
		string answer;
		// Index 1 and 3 pick their slot; any other value goes to slot 2. Reaching the need shows
		// the full mark, hides the count and flags the slot full on LevelManager.
		if (index == 1)
		{
			ownCount1 += n;
			answer = (needCount1 - ownCount1).ToString();
			if (ownCount1 >= needCount1)
			{
				m_fullImage1.enabled = true;
				m_needCountText1.enabled = false;
				m_levelManager.isCollection1Full = true;
				m_levelManager.StartEasyMode();
			}
		}
		else if (index == 3)
		{

			ownCount3 += n;
			answer = (needCount3 - ownCount3).ToString();
			if (ownCount3 >= needCount3)
			{
				m_fullImage3.enabled = true;
				m_needCountText3.enabled = false;
				m_levelManager.isCollection3Full = true;
				m_levelManager.StartEasyMode();
			}
		}
		else
		{

			ownCount2 += n;
			answer = (needCount2 - ownCount2).ToString();
			if (ownCount2 >= needCount2)
			{
				m_fullImage2.enabled = true;
				m_needCountText2.enabled = false;
				m_levelManager.isCollection2Full = true;
				m_levelManager.StartEasyMode();
			}
		}
		// The count text is updated even after it has been hidden, and it can go below zero.
		ConditionTrans.FindChild("Condition" + index).FindChild("NeedCount").GetComponent<Text>().text = answer;
		//运行入到Condition FindChild(NeedItem）上的Punch2Animation
		Animation m_Animation = ConditionTrans.FindChild("Condition" + index).FindChild("NeedItem").GetComponent<Animation>();
		// Stopping and rewinding to 0 makes each hit restart the Punch2 animation from the start.
		m_Animation.Stop();
		m_Animation.Play("Punch2");
		m_Animation["Punch2"].normalizedTime = 0;
		m_Animation.wrapMode = WrapMode.Once;
		// Slots with a need of 0 always pass, so a level with fewer goals ends when its used slots
		// are complete.
		if (ownCount1 >= needCount1 && ownCount2 >= needCount2 && ownCount3 >= needCount3)
		{
			m_levelManager.EndLevel("Level Complete!", true);
		}

		// Limits effects to at most one new one per slot every 0.5 s, and only while one of that
		// slot's two stored references compares equal to null.
		float m_time = Time.time;
		if (m_time - m_CollectTimes[index - 1] > 0.5f)
		{
			if (m_CollectEffects[index * 2 - 2] == null)
			{
				m_CollectEffects[index * 2 - 2] = CreateEffect(index);
				m_CollectTimes[index - 1] = m_time;
			}
			else if (m_CollectEffects[index * 2 - 1] == null)
			{
				m_CollectEffects[index * 2 - 1] = CreateEffect(index);
				m_CollectTimes[index - 1] = m_time;
			}
		}
	}
	/// <summary>
	/// Returns a snapshot of one slot's counts, sprite and rotation. Any n other than 1 to 3 gives
	/// a LevelTarget with default fields.
	/// </summary>
	public M_Functions.LevelTarget GetLevelTarget(int n)
	{
		M_Functions.LevelTarget m_target = new M_Functions.LevelTarget();
		switch (n)
		{
			case 1:
				m_target.NeedCount = needCount1;
				m_target.OwnCount = ownCount1;
				m_target.m_TargetSprite = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").GetComponent<Image>().sprite;
				m_target.ImageRotation = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").localRotation;
				break;
			case 2:
				m_target.NeedCount = needCount2;
				m_target.OwnCount = ownCount2;
				m_target.m_TargetSprite = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").GetComponent<Image>().sprite;
				m_target.ImageRotation = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").localRotation;
				break;
			case 3:
				m_target.NeedCount = needCount3;
				m_target.OwnCount = ownCount3;
				m_target.m_TargetSprite = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").GetComponent<Image>().sprite;
				m_target.ImageRotation = ConditionTrans.FindChild("Condition" + n).FindChild("NeedItem").localRotation;
				break;
		}
		return m_target;
	}
	GameObject CreateEffect(int index)
	{
		// The int Random.Range gives -20 to 19, added equally on every axis, plus 30 upward from
		// the slot's position.
		GameObject m_obj = PoolMaster.GetInstance().SpawnItem(PoolType.MultyExplosionEffect, ConditionTrans.FindChild("Condition" + index).position + Vector3.one * UnityEngine.Random.Range(-20, 20) + Vector3.up * 30, Quaternion.identity).gameObject;
		m_obj.GetComponent<MultyExPlosionEffect>().setAnimation("MB");
		m_obj.GetComponent<MeshRenderer>().sortingOrder = 220;
		return m_obj;
	}

	/// <summary>
	/// 找出收集进度最落后的收集物序号
	/// </summary>
	/// <returns>The leak collection.</returns>
	public int FindLeakCollection(bool isCheckComplete = false)
	{
		int n = 0;
		float rate = 1;
		if (needCount1 != 0)//如果要收集1
		{
			if ((int)m_levelManager.m_Collections[0] > 0 && (int)m_levelManager.m_Collections[0] < 8)//如果要收集的1上面确实收集物资
			{
				// Without isCheckComplete, slot 1 is picked whenever it qualifies, even at a ratio
				// of 1 or more.
				if (!isCheckComplete || rate > ownCount1 * 1f / needCount1)//第一次总是走i以后看比例，
				{
					n = 1;
					rate = ownCount1 * 1f / needCount1;//记录第收集的1对应拥有的比例
				}
			}
		}
		if (needCount2 != 0)
			if ((int)m_levelManager.m_Collections[1] > 0 && (int)m_levelManager.m_Collections[1] < 8 && rate > ownCount2 * 1f / needCount2)
			{
				rate = ownCount2 * 1f / needCount2;
				n = 2;
			}
		if (needCount3 != 0)
			if ((int)m_levelManager.m_Collections[2] > 0 && (int)m_levelManager.m_Collections[2] < 8 && rate > ownCount3 * 1f / needCount3)
			{
				n = 3;
			}
		return n;
	}


	/// <summary>
	/// A slot with a need of 0 reports 1. The ratio isn't capped, so over-collecting gives more
	/// than 1, and any n other than 1 to 3 gives 0.
	/// </summary>
	public float CollectRate(int n)
	{
		float rate = 0;
		switch (n)
		{
			case 1:
				rate = needCount1 == 0 ? 1 : ownCount1 * 1.0f / needCount1;
				break;
			case 2:
				rate = needCount2 == 0 ? 1 : ownCount2 * 1.0f / needCount2;
				break;
			case 3:
				rate = needCount3 == 0 ? 1 : ownCount3 * 1.0f / needCount3;
				break;
		}
		return rate;
	}
	//---------学院技能
	public void SetCollegeSkillCount(int n)
	{
		// A count below 1 makes SetCollegeSkill return early. A count above 1 fills the next-skill
		// panel and lets a click exchange skills.
		m_skillCount = n;
	}
	private void LoadSkillSprite(Sprite m_sprite)
	{
		// The stored sprite lets OnButtonClick tell which portrait is in the main panel. Any
		// loading image is removed once a sprite arrives.
		m_Sprite_Skill = m_sprite;
		m_Image_SkillMan.sprite = m_Sprite_Skill;
		if (m_LoadingImage != null)
		{
			Destroy(m_LoadingImage);
		}
	}
	private void LoadSkillSprite_N(Sprite m_sprite)
	{
		m_Sprite_Skill_N = m_sprite;
		m_Image_SkillMan_N.sprite = m_Sprite_Skill_N;
	}
	/// <summary>
	/// 设置学院技能图标及收集物
	/// </summary>
	/// <param name="m_skill">M skill.</param>
	public void SetCollegeSkill(M_CollegeSkill m_skill, M_CollegeSkill m_skill_N)
	{
		// The skill manager is initialised even when the early return below skips all panel
		// updates.
		m_skillManager.InitSkill(m_skill);
		if (m_skillCount < 1)
		{
			return;
		}
		if (m_skillCount > 1)
		{
			m_Image_SkillType_N.sprite = m_SkillIcons[(int)(m_skill_N.Index)];
			m_Image_SkillType_N.SetNativeSize();
			int SkillCollectionIndex_N = CheckCollegeCollectionIndex(m_skill_N.Collections);
			// Index 0 means the collection has no entry in m_Needs, so the sprite is left as it
			// was.
			if (SkillCollectionIndex_N != 0)
			{
				m_Image_SkillCollections_N.sprite = m_levelManager.m_Needs[SkillCollectionIndex_N];
				m_Image_SkillCollections_N.SetNativeSize();
			}
		}
		if (m_ActiveSkill == null)
		{
			// On the first call the skill becomes active without counting as a switch.
			m_ActiveSkill = m_skill;
		}
		switch (m_skill.Index)
		{
			case M_CollegeSkillIndex.Index_5:
				//祝福功能的实现
				m_levelManager.isModBless = true;
				break;
		}
		m_Image_SkillType.sprite = m_SkillIcons[(int)(m_skill.Index)];
		m_Image_SkillType.SetNativeSize();
		int SkillCollectionIndex = CheckCollegeCollectionIndex(m_skill.Collections);
		if (SkillCollectionIndex != 0)
		{
			m_Image_SkillCollections.sprite = m_levelManager.m_Needs[SkillCollectionIndex];
			m_Image_SkillCollections.SetNativeSize();
		}
		m_skillCollectionNeeds = m_skill.NeedCount;
		// On a switch, the outgoing skill's progress is saved and the incoming one's restored, and
		// the skill manager gets the difference. Example: leaving skill 1 at 7 for a saved 3 sends
		// 3-7 = -4.
		if (m_ActiveSkill != m_skill)
		{
			m_ActiveSkill = m_skill;
			isSkill1 = !isSkill1;
			if (isSkill1)
			{
				m_skillCollectionHave2 = m_skillCollectionHave;
				m_skillCollectionHave = m_skillCollectionHave1;
			}
			else
			{
				m_skillCollectionHave1 = m_skillCollectionHave;
				m_skillCollectionHave = m_skillCollectionHave2;
			}
			m_skillManager.AddCollegeCollection(m_skillCollectionHave - (isSkill1 ? m_skillCollectionHave2 : m_skillCollectionHave1));
		}
		RefreshCollections();
	}
	/// <summary>
	/// 检查收集物品种
	/// </summary>
	/// <returns>The college collection index.</returns>
	/// <param name="m_C_Collection">M c collection.</param>
	private int CheckCollegeCollectionIndex(Collections m_C_Collection)
	{
		int m_SkillCollectionIndex = 0;
		switch (m_C_Collection)
		{
			case Collections.Item_B:
				m_SkillCollectionIndex = 2;
				break;
			case Collections.Item_G:
				m_SkillCollectionIndex = 3;
				break;
			case Collections.Item_O:
				m_SkillCollectionIndex = 4;
				break;
			case Collections.Item_R:
				m_SkillCollectionIndex = 5;
				break;
			case Collections.Item_V:
				m_SkillCollectionIndex = 6;
				break;
			case Collections.Item_Y:
				m_SkillCollectionIndex = 7;
				break;
			case Collections.Specail_B:
				m_SkillCollectionIndex = 8;
				break;
			case Collections.Specail_P:
				m_SkillCollectionIndex = 9;
				break;
			case Collections.Book:
				m_SkillCollectionIndex = 11;
				break;
			case Collections.Item_Bless:
				m_SkillCollectionIndex = 12;
				break;
		}
		return m_SkillCollectionIndex;
	}
	private void RefreshCollections()
	{
		// Shows the items still needed. It is negative once the count goes past the need.
		m_Text_SkillCollections.text = (m_skillCollectionNeeds - m_skillCollectionHave).ToString();

	}
	/// <summary>
	/// A negative n spends items. Setting the scale and killing tweens first makes every call punch
	/// from the same 0.55 size.
	/// </summary>
	public void AddCollegeCollection(int n)
	{

		m_skillManager.AddCollegeCollection(n);
		m_skillCollectionHave += n;
		RefreshCollections();
		m_skillCollection.transform.localScale = Vector2.one * 0.55f;
		m_skillCollection.transform.DOKill();
		StartCoroutine(PunchScale(m_skillCollection));
	}

	public void SetCollegeCollectionFull()
	{
		// Adds a full need on top of what is already held, rather than setting the count to the
		// need.
		AddCollegeCollection(m_skillCollectionNeeds);
	}

	public void LaunchSkill()
	{
		// Spends exactly one need's worth, so any surplus is kept.
		if (m_skillCollectionHave >= m_skillCollectionNeeds)
		{
			AddCollegeCollection(-m_skillCollectionNeeds);
			RefreshCollections();
		}
	}
	public bool isSkillReady()
	{
		if (m_skillCollectionNeeds <= m_skillCollectionHave)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	private void addListener(GameObject m_obj)
	{
		EventTriggerListener.Get(m_obj).onClick = OnButtonClick;

	}
	void OnButtonClick(GameObject go)
	{
		// Only the current skill panel reacts; the effect is drawn at sort order 500.
		if (go == m_CollegeSkillPart)
		{
			GameObject m_TempObj = PoolMaster.GetInstance().SpawnItem(PoolType.MultyExplosionEffect, go.transform.position, Quaternion.identity).gameObject;
			m_TempObj.GetComponent<MultyExPlosionEffect>().setAnimation("JN_DJ");
			m_TempObj.GetComponent<MeshRenderer>().sortingOrder = 500;
			if (m_skillCount > 1)
			{
				m_CollegeSkillPart.transform.localScale = Vector2.one;
				m_CollegeSkillPart.transform.DOKill();
				StartCoroutine(PunchScale(m_CollegeSkillPart));
				// The portraits swap only when LevelManager accepts the exchange. They trade
				// between the main and next panels based on which stored sprite the main panel
				// shows.
				if (m_levelManager.ExchangeCollegeSkill())
				{
					if (m_Image_SkillMan.sprite == m_Sprite_Skill && m_Sprite_Skill_N != null)
					{
						m_Image_SkillMan_N.sprite = m_Sprite_Skill;
						m_Image_SkillMan.sprite = m_Sprite_Skill_N;
					}
					else if (m_Sprite_Skill != null)
					{
						m_Image_SkillMan_N.sprite = m_Image_SkillMan.sprite;
						m_Image_SkillMan.sprite = m_Sprite_Skill;
					}
				}
			}
		}
	}
	/// <summary>
	/// Waits one frame, then tweens from whatever scale the caller set up to 0.8 over 1 s.
	/// </summary>
	IEnumerator PunchScale(GameObject m_Go)
	{
		yield return 0;
		m_Go.transform.DOScale(0.8f, 1f);
	}
	/// <summary>
	/// 设置收集物品位置和状态
	/// </summary>
	public void SetCollectionsPos(bool isMod_CollegeSkill)
	{
		//右为正
		Vector2 m_Pos1, m_Pos2, m_Pos3, m_Pos0, m_Pos33;
		ArrayList m_pos = new ArrayList();
		if (isMod_CollegeSkill)
		{
			m_Pos1 = new Vector2(-260, 0);
			m_Pos2 = new Vector2(20, 0);
			m_Pos3 = new Vector2(300, 0);
			m_Pos0 = new Vector2(-150, 0);
			m_Pos33 = new Vector2(190, 0);
		}
		else
		{
			m_Pos1 = new Vector2(-190, 0);
			m_Pos2 = new Vector2(160, 0);
			m_Pos3 = new Vector2(510, 0);
			m_Pos0 = new Vector2(-90, 0);
			m_Pos33 = new Vector2(300, 0);
		}
		m_pos.Add(m_Pos1);
		m_pos.Add(m_Pos2);
		m_pos.Add(m_Pos3);
		m_pos.Add(m_Pos0);
		m_pos.Add(m_Pos33);


		int n = 0;
		switch (m_activeConditions.Count)
		{
			case 1:
				n = 1;
				break;
			case 2:
				n = 3;
				break;
		}
		// All three slot positions are sent to LevelManager here, including inactive slots.
		m_levelManager.m_CollectionPos1 = m_collectionGroup.transform.FindChild("Condition1").position;
		m_levelManager.m_CollectionPos2 = m_collectionGroup.transform.FindChild("Condition2").position;
		m_levelManager.m_CollectionPos3 = m_collectionGroup.transform.FindChild("Condition3").position;
	}

	[SerializeField]
	private RectTransform[] m_rects;
	/// <summary>
	/// Starts the coroutine by name so StopCoroutine can cancel any run still going and only one
	/// moves the padding at a time.
	/// </summary>
	public void ChangeCollectionPos(bool IsSpread)
	{
		StopCoroutine("_CollectionPosSpread");
		StartCoroutine("_CollectionPosSpread", IsSpread);
	}

	IEnumerator _CollectionPosSpread(bool IsSpread)
	{
		// Collapsing waits 0.3 s before it starts; spreading starts at once.
		if (!IsSpread)
		{
			yield return new WaitForSeconds(0.3f);
		}
		// The right padding heads for 150 when spreading and 350 when collapsing, moving at 500
		// per second, which is 200 over 0.4 s. Spreading is clamped at the target, while
		// collapsing can overshoot by one frame's step.
		int finalRight = 150 + M_Functions.BoolToInt(!IsSpread) * 200;
		float nowRight = m_collectionGroup.padding.right;
		float speed = -(M_Functions.BoolToInt(IsSpread) * 2 - 1) * 200 / 0.4f;
		while (IsSpread ? nowRight > finalRight : nowRight < finalRight)
		{
			nowRight += speed * Time.deltaTime;
			if (IsSpread && nowRight < finalRight)
			{
				nowRight = finalRight;
			}
			m_collectionGroup.padding.right = (int)nowRight;
			// Every child is marked for rebuild each frame, so the group lays itself out again
			// with the new padding.
			if (m_rects == null)
			{
				m_rects = m_collectionGroup.GetComponentsInChildren<RectTransform>();
			}
			for (int i = 0, iMax = m_rects.Length; i < iMax; i++)
			{
				LayoutRebuilder.MarkLayoutForRebuild(m_rects[i]);
			}
			yield return null;
		}
	}

    //--------------针对四小关重新定制练习
    [SerializeField]
    private Transform ConditionTrans;
    /// <summary>
    /// Takes the college-skill calls forwarded from this class.
    /// </summary>
    [SerializeField]
    private SkillManManager m_skillManager;
    /// <summary>
    /// A mask shown while a skill is being launched.
    /// </summary>
    [SerializeField]//有技能的蒙板
    private Image skillShadowImage;
    /// <summary>
    /// Cache of the three condition slots used by updateCollectionPos, filled on first use.
    /// </summary>
    Transform[] _conditionTrans;
    /// <summary>
    /// Shows the mask and fades it to 0.2 alpha over 0.2 s.
    /// </summary>
    public void StartLaunchSkill()
    {
        m_skillManager.StartLaunchSkill();
        skillShadowImage.gameObject.SetActive(true);
        skillShadowImage.DOFade(0.2f, 0.2f);
    }

    public void StartHarvest()
    {
        m_skillManager.StartHarvest();
    }
    public void SetHarvestEnd()
    {
        m_skillManager.SetHarvesetEnd();
    }

    public void EndLaunchSkill()
    {
        m_skillManager.EndLaunchSkill();
        // Only an active mask is faded out over 0.5 s, and it is turned off when the fade ends.
        if (skillShadowImage.gameObject.activeInHierarchy)
        {
            skillShadowImage.DOFade(0f, 0.5f).OnComplete(() =>
            {
                skillShadowImage.gameObject.SetActive(false);
            });
        }
    }
}
