/*
 * Drives the world-map screen: it restores map progress, places the gift truck and gold pack,
 * plays the sequence that opens a newly reached level, flies reward coins to the HUD, and forwards
 * drags from level buttons to the map's ScrollRect. Start reads saved map data and either runs
 * OpenNextLevel directly or, when the Fabulous popup is shown, leaves it to FabulousClose.
 * OpenNextLevel may drive the truck with coGiftTruck and then always hands over to
 * StepToNextLevel. The flags isGoingNextLevel and _isTruckAni block level clicks and scrolling
 * while these coroutines run. isGetGoldPack, set in CheckGoldPack, tells StepToNextLevel to pay
 * the pack at the end of the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

public class MainMapManager : MonoBehaviour
{
    public GameObject m_PopupCanvas;
    public GameObject m_Popup_Fabulous;
    public GameObject SpecialOffer;
    GameObject m_loadingImg;

    public SkeletonDataAsset[] m_MapsAssetes;

    bool isWaitToUnlockMap;
    bool isTruckShow;
    bool isPopupOpened;
    bool isGetGoldPack;
    bool isGoingNextLevel;
    bool isTurnNext;
    public GameObject TestLevel;

    [SerializeField]
    GameObject ScreenShot;
    Vector3 stepPos = new Vector3(-137,112);
    float waitToTurnNext = 5f;

    Color m_PositiveColor_star = new Color(1f, 1f, 1f, 1f);
    Color m_NegativeColor_star = new Color(0.21568628f, 0.14509805f, 0.7490196f, 0.47843137f);
    Color m_PositiveColor_image = new Color(0.70980394f, 0.0627451f, 0.827451f, 1f);
    Color m_PositiveColor_text = new Color(0.7529412f, 1f, 0f, 1f);
    Color m_NegativeColor_image = new Color(0.08235294f, 0.6f, 0.70980394f, 0.7f);
    Color m_NegativeColor_text = new Color(0.5058824f, 0.8f, 0.72156864f, 0.7f);

    int mapIndex;
    int preLevelInMap;

    GameObject m_CollegePickUI;

    //the global instance
    public static MainMapManager _inst;

    //global scale calc
    [SerializeField]
    Transform _glbScaleTrans;

    //view offset of this map controller
    [SerializeField]
    Transform _viewRootTrans;
    [SerializeField]
    ScrollRect _scrollRect;
    //cloud root
    [SerializeField]
    Transform _cloudsRootTrans;
    [SerializeField]
    GameObject _btnLevelPfb;
        public Map_Truck _giftTruck;
    [SerializeField]
    Transform _cloudEnd;
    [SerializeField]
    GameObject _giftFlyGold;
    [SerializeField]
    AnimationCurve _giftFlyGoldCurve;
    [SerializeField]
    Vector3 _giftFlyGoldOffset;

    //array of Map-Styles
    [SerializeField]
    MapStyle[] _mapStyles;

    [SerializeField]
    int _randSeed = 66;

    //change distance
    [SerializeField]
    float _styleChangeDis = 256;

    [SerializeField]
    GameObject DailyBonus;

    /// <summary>
    /// Number of levels in one map segment: a new level whose index modulo 30 is 1 (31, 61, ...)
    /// unlocks new map clips, and CheckGoldPack uses the same length to start a fresh pack.
    /// </summary>
    static readonly int _cloudSegLen = 30;

    public GoldPack m_GoldPack;

    /// <summary>
    /// Set to the total level count in Awake; CheckGoldPack only shows a pack whose level is at or
    /// below it.
    /// </summary>
    int lastShowBtnIndex = 0;

    [SerializeField]
    MapClipsManager m_clipManager;


    public bool isNewMapunlocked = false;

    bool isMapLock2;
    bool _inDraging;
    /// <summary>
    /// Number of drag events still to drop after a drag begins; onScrollDragStart sets it to 1, so
    /// the first onScrollDrag call is not passed to the ScrollRect.
    /// </summary>
    int _skipFrame = 1;

    List<Map_BgCloud> bgCloudList = new List<Map_BgCloud>();
    List<GameObject> _lockClouds = new List<GameObject>(16);
    List<MapStyle_Fade> _fadeList = new List<MapStyle_Fade>(16);
    List<MapStyle_Fade> _runFadeList = new List<MapStyle_Fade>(2);
    /// <summary>
    /// Filled from the active fades each frame in Update and cleared at the start of the next
    /// frame.
    /// </summary>
    HashSet<Graphic> _activeGraphicList = new HashSet<Graphic>();

    private void Awake()
    {
        // The static accessors rChangeDis and rCloudsRoot read through _inst, so they work only
        // after this Awake has run.
        _inst = this;
        lastShowBtnIndex = Vals.Inst._totalLevelCount;
		// The truck and gold pack start hidden; Start, OpenNextLevel and CheckGoldPack show them
		// only when progress calls for it.
		_giftTruck.gameObject.SetActive (false);
		m_GoldPack.gameObject.SetActive (false);

		Aux_UnityAndroid mInst = Glb<Aux_UnityAndroid>.Inst;
		Vals._menuClickTimes = 0;

        // The daily bonus popup is spawned before Start runs, on top of whatever the map later
        // opens.
        if (M_GameData.CheckFreeTurnReward())
		{
			GameObject.Instantiate (DailyBonus, Vector2.zero, Quaternion.identity);
		}
        if (M_Functions.isAdsSelfShow)
        {
            M_Functions.isAdsSelfShow = false;
            Glb<Aux_UnityAndroid>.Inst.umengEvent_Count(M_Functions.Event_Count_PlayGameAfterAdsSelf);
        }
    }

    System.Collections.ArrayList m_PackGameObjects = new System.Collections.ArrayList();
    System.Collections.ArrayList m_PackAdsID = new System.Collections.ArrayList();

    // Use this for initialization
    void Start()
    {
        if (Vals.Inst._clearSave)
        {
            PlayerPrefs.DeleteAll();
        }
        Glb<Aux_UnityAndroid>.Inst.hideAdNative();
        UIMovement.GetInstance();
        // One fade controller per map style, in the same order as _mapStyles; Update tests each
        // one against the scroll position.
        for (int i = 0; i < _mapStyles.Length; i++)
        {
            _fadeList.Add(new MapStyle_Fade(_mapStyles[i]._bg, _mapStyles[i]._curtain, _mapStyles[i]._from, _mapStyles[i]._to));
        }

        M_GameData.CheckPreitem();

        isTurnNext = M_GameData.getTurnNextLevel();
        mapIndex = M_GameData.getMapIndex();

        // Map levels are read before CheckGoldPack and the truck checks below, which query the
        // last level and the gold pack level.
        M_GameData.ReadMapLevels((M_FightMaps)mapIndex);

        CheckGoldPack();

        preLevelInMap = M_GameData.getPreLevelInMap(mapIndex);

        GameObject m_loadingCanvas = Instantiate(MapSource.Instance.m_LoadingCanvas, Vector2.zero, Quaternion.identity);
        m_loadingCanvas.GetComponent<LoadingManager>().endLoading();

        if (M_Functions.IsTestMod)
            addListener(TestLevel);
        else
        {
            TestLevel.SetActive(false);
        }

        if (M_Functions.IsTestMod)
            addListener(ScreenShot);
        else
            ScreenShot.SetActive(false);

        // When no level is being opened the truck is placed at once; when one is, OpenNextLevel
        // places or drives it instead.
        if (!M_GameData.getIsOpenNewLevel())
        {
            checkAndShowTruck(M_GameData.getLastLevel());
        }

        // The Fabulous popup takes priority, and OpenNextLevel then waits until FabulousClose is
        // called.
        if (M_GameData.GetIsReadyToShowFabulous())
        {
            GameObject.Instantiate(m_Popup_Fabulous, Vector2.zero, Quaternion.identity);
        }
        else
        {
            if (M_GameData.getIsOpenNewLevel())
                StartCoroutine(OpenNextLevel());
        }
        // The engine idle loop starts one second later and is stopped again in OnDestroy.
        Common_Expand.delayCall(this, () => {
            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_car_idle_loop, true);
        }, 1f);
    }
    

    /// <summary>
    /// Called when the Fabulous popup closes, to run the level-open sequence Start held back.
    /// </summary>
    public void FabulousClose()
    {
        if (M_GameData.getIsOpenNewLevel())
            StartCoroutine(OpenNextLevel());
    }

    #region Funcs Support
    public static float rChangeDis { get { return _inst._styleChangeDis; } }
    public static Transform rCloudsRoot { get { return _inst._cloudsRootTrans; } }
    #endregion

    private void CheckGoldPack()
    {
        // A pack is shown only if one is ready and its level is at or below lastShowBtnIndex.
        if (M_GameData.GetIsGoldPackReady() && M_GameData.GetGoldPackLevel() <= lastShowBtnIndex)
        {
            bool isNewPack = false;
            float delayTime = 0;
            // A pack counts as new when no start time is stored, when the stored start time equals
            // the current timestamp, or when a level opens right after a segment boundary, e.g.
            // last level 31 gives (31 - 1) % 30 == 0. New packs pop in after 0.5 s; otherwise
            // delayTime is 0 and the pack shows at once.
            if (PlayerPrefs.GetString("GoldPackStartTime", "0") == "0" || PlayerPrefs.GetString("GoldPackStartTime", "0") == M_Functions.GetTimeStamp() || ((M_GameData.getLastLevel()-1) % _cloudSegLen == 0 && M_GameData.getIsOpenNewLevel()))
            {
                isNewPack = true;
                delayTime = 0.5f;
            }

            Common_Expand.delayCall(this, () =>
            {
                m_GoldPack.gameObject.SetActive(true);
                m_GoldPack.isTimeOut = false;
                m_clipManager.ShowGoldPack(M_GameData.GetGoldPackLevel(), isNewPack);
                m_GoldPack.transform.DOScale(1, delayTime);
                float timer = 0f;
                // This dummy tween only waits delayTime + 0.02 s, just past the scale-in, before
                // the remaining time is written to the pack.
                DOTween.To(() => timer, (x) => timer = x, 1f, delayTime + 0.02f).OnComplete(() =>
                {
                    m_GoldPack.TimeLeft = M_GameData.GetGoldPackLeftTime();
                });
            }, delayTime);

            // The pack is earned once the last level reaches its level. During a level-open
            // sequence StepToNextLevel pays it; otherwise it is paid here after 0.8 s, followed
            // 0.1 s later by the coin flight and a fresh CheckGoldPack for the next pack.
            if (M_GameData.getLastLevel() >=  M_GameData.GetGoldPackLevel())
            {
                isGetGoldPack = true;
                if (!M_GameData.getIsOpenNewLevel())
                {
                    Common_Expand.delayCall(this, () =>
                    {
                        m_GoldPack.GoldPackGet();

                        Common_Expand.delayCall(this, () =>
                        {
                            StartCoroutine(coGiftGoldFly(m_clipManager.GetLevelPos(M_GameData.getLastLevel()), GoldFlyType.GoldPack));
                            m_GoldPack.ShowGoldPackAgain();
                            CheckGoldPack();
                        }, 0.1f);

                    }, 0.8f);
                }
                
            }
        }
    }



    RectTransform _viewRectTrans { get; set; }
    /// <summary>
    /// The RectTransform cast is cached on first use. The sign is flipped, so an anchoredPosition.y
    /// of -300 returns 300; Update feeds this value to the style fades.
    /// </summary>
    public float getScrollY()
    {
        if (_viewRectTrans == null)
        {
            _viewRectTrans = _viewRootTrans as RectTransform;
        }
        return -_viewRectTrans.anchoredPosition.y;
    }

    public void glbScaleAni(float from, float to, float time)
    {
        // The scale snaps to from before tweening, so the animation always starts from that value
        // whatever scale is current.
        _glbScaleTrans.localScale = new Vector3(from, from, 1f);
        _glbScaleTrans.DOScale(to, time);
    }


    /// <summary>
    /// Spawns the special offer UI with its "Scaler" child hidden; StepToNextLevel waits until the
    /// returned object is destroyed.
    /// </summary>
    GameObject openSpecialOffer()
    {
       GameObject m_specialOffer  = Instantiate(SpecialOffer, Vector2.zero, Quaternion.identity);
       GameObject Scaler = m_specialOffer.transform.FindChild("Scaler").gameObject;
       Scaler.SetActive(false);
       return m_specialOffer;
    }



    /// <summary>
    /// Scrolling stays locked from here until StepToNextLevel ends. Reaching a gift level shows the
    /// truck parked there. Levels 2, giftStart + 1 and giftGold + 1 are skipped here because
    /// coGiftTruck drives the truck in after the 0.5 s wait. Any other level parks the truck at the
    /// next gift level ahead, or hides it.
    /// </summary>
    IEnumerator OpenNextLevel()
    {
        isGoingNextLevel = true;
        _scrollRect.vertical = false;

        int newLevel = M_GameData.getLastLevel() ;

        if (newLevel == Vals.Inst._giftStartLevel)
        {
            showTruck(Vals.Inst._giftStartLevel);
        }
        else if (newLevel == Vals.Inst._giftGoldLevel)
        {
            showTruck(Vals.Inst._giftGoldLevel);
        }
        else if (newLevel == Vals.Inst._spOfferLevel)
        {
            showTruck(Vals.Inst._spOfferLevel);
        }
        else if (newLevel != 2 && newLevel != Vals.Inst._giftStartLevel + 1 && newLevel != Vals.Inst._giftGoldLevel + 1)
        {
            checkAndShowTruck(newLevel);
        }
        yield return new WaitForSeconds(0.5f);

        if (newLevel == 2 || newLevel == Vals.Inst._giftStartLevel + 1 || newLevel == Vals.Inst._giftGoldLevel + 1)
        {
            yield return coGiftTruck(newLevel);
            // After the drive the view returns to the player, and the wait lasts as long as
            // ReBackToPlayerPos reports.
            yield return new WaitForSeconds(m_clipManager.ReBackToPlayerPos());
        }

        StartCoroutine(StepToNextLevel(newLevel));
    }

    /// <summary>
    /// Drives the truck from the level just opened to the next gift level, in legs of three levels.
    /// The legs are built from last to first, and each gets the previously built leg as its
    /// callback, so starting leg 0 runs them in forward order. Example with newLevel 2 and endLevel
    /// 10: count = 9/3 - 1/3 + 1 = 4; i = 3, 2, 1 create actions for start levels 11, 8 and 5, and
    /// i = 0 calls MoveTruck(2, 1, -1, action for 5) at once.
    /// </summary>
    IEnumerator coGiftTruck(int newLevel)
    {
        int endLevel = -1;
        if (newLevel == 2)
        {
            endLevel = Vals.Inst._giftStartLevel;
        }
        else if (newLevel == Vals.Inst._giftStartLevel + 1)
        {
            endLevel = Vals.Inst._giftGoldLevel;
        }
        else if (newLevel == Vals.Inst._giftGoldLevel + 1)
        {
            endLevel = Vals.Inst._spOfferLevel;
        }
        // Level clicks and drags stay blocked until TruckMoveOver clears this flag.
        _isTruckAni = true;
        yield return new WaitForSeconds(0.2f);
        _giftTruck.gameObject.SetActive(true);
		isTruckShow = true;
        showTruck(newLevel, true);

        // The truck only starts driving after its "RC" entrance animation has finished.
        float duration = Common_Expand.getDuration(_giftTruck.rState, "RC");
        yield return new WaitForSeconds(duration);

        List<int[][]> moveList = new List<int[][]>();
        List<System.Action> m_actions = new List<System.Action>();

        // Legs are counted by the zero-based groups of three that the first and last level fall
        // in; only the first leg gets a start slot and only the last gets an end slot, and every
        // other index stays -1.
        int count = (endLevel - 1) / 3 - (newLevel - 1) / 3 + 1;
        for (int i = count - 1; i >= 0; --i)
        {
            int startIndex = -1;
            int endIndex = -1;
            if (i == 0)
            {
                startIndex = (newLevel - 1) % 3;
            }
            if (i == count - 1)
            {
                endIndex = (endLevel - 1) % 3;
            }
             // startLevel, startIndex, endIndex and callBack are declared inside the loop body, so
             // each queued lambda captures its own copies.
             System.Action callBack = null;
            if (m_actions.Count > 0)
                callBack = m_actions[m_actions.Count - 1];

            int startLevel = newLevel + i * 3;
            if (i == 0)
            {
                Debug.Log(startLevel + "/" + startIndex + "/" + endIndex);
                m_clipManager.MoveTruck(startLevel, startIndex, endIndex, callBack);
                FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_car_start);
            }

            else
                m_actions.Add(() =>
                {
                    m_clipManager.MoveTruck(startLevel, startIndex, endIndex, callBack);
                });
        }

        // Allows 0.8 s per level covered, e.g. 6.4 s from level 2 to level 10.
        yield return new WaitForSeconds(0.8f * (endLevel - newLevel));
    }

    bool _isTruckAni = false;
    public bool IfIsTruckMoving()
    {
        return _isTruckAni;
    }

    public void TruckMoveOver()
    {
        _isTruckAni = false;
    }


    /// <summary>
    /// A new truck plays "RC" once and then loops "XH"; a truck that is already there loops "XH" at
    /// once.
    /// </summary>
    void showTruck(int standLevel, bool isNew = false)
    {
        _giftTruck.gameObject.SetActive(true);
		isTruckShow = true;
        m_clipManager.ShowTruck(standLevel);
        if (isNew)
        {
            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_Haha);
            _giftTruck.rState.SetAnimation(0, "RC", false);
            _giftTruck.rState.AddAnimation(0, "XH", true, 0);
        }
        else
            _giftTruck.rState.SetAnimation(0, "XH", true);
    }

    /// <summary>
    /// The ranges are exclusive, so a level equal to a gift level, level 1 or below, or a level at
    /// or past the special offer level hides the truck.
    /// </summary>
    void checkAndShowTruck(int newLevel)
    {
        if (newLevel > 1 && newLevel < Vals.Inst._giftStartLevel)
        {
            showTruck(Vals.Inst._giftStartLevel);
        }
        else if (newLevel > Vals.Inst._giftStartLevel && newLevel < Vals.Inst._giftGoldLevel)
        {
            showTruck(Vals.Inst._giftGoldLevel);
        }
        else if (newLevel > Vals.Inst._giftGoldLevel && newLevel < Vals.Inst._spOfferLevel)
        {
            showTruck(Vals.Inst._spOfferLevel);
        }
        else
        {
            _giftTruck.gameObject.SetActive(false);
			isTruckShow = false;
        }
    }

    /// <summary>
    /// Runs the level-open steps in order: segment unlock, player move, gift at the truck, gold
    /// pack payout, level popup, and finally unlocking the scroll.
    /// </summary>
    IEnumerator StepToNextLevel(int newLevel)
    {
        if (newLevel > Vals.Inst._totalLevelCount)
        {
            isGoingNextLevel = false;
            // There is no level to open: the flag is cleared, the due gold pack is paid where no
            // level opens, and scrolling comes back as at the end of the sequence.
            M_GameData.setIsOpenNewLevel(false);
            if (isGetGoldPack)
                CheckGoldPack();
            if (!isMapLock2)
                _scrollRect.vertical = true;
            yield break;
        }
        // The first level of a 30-level segment unlocks the next map clips, and the player waits
        // 1.8 s for that.
        if (newLevel % _cloudSegLen == 1)
        {
            m_clipManager.UnlockNewMaps();
            yield return new WaitForSeconds(1.8f);
        }

        bool isStepMove = false;

        // The player walks only when the new level is more than one past preLevelInMap, and the
        // extra waits below are tied to that walk.
        if (newLevel - preLevelInMap > 1)
        {
            m_clipManager.PlayerMove();
            isStepMove = true;
        }

        yield return new WaitForSeconds(0.25f);
        // The saved flag is cleared at this point, so a later Start will not replay the sequence.
        M_GameData.setIsOpenNewLevel(false);

        bool isTruckCatch = false;
        if (newLevel == Vals.Inst._giftStartLevel || newLevel == Vals.Inst._giftGoldLevel || newLevel == Vals.Inst._spOfferLevel)
        {
            Vector3 TruckPos = _giftTruck.rTrans.position;

            bool goOn = false;
            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Voice_OpenGift);
            TrackEntry ent =  _giftTruck.rState.SetAnimation(0, "CF", false);
            // The loop below waits for any Spine event on "CF" before it gives the reward; when
            // "CF" completes, the truck plays "TC".
            ent.Event += (state, id, e) =>
            {
                goOn = true;
            };
            ent.Complete += (state, id, c) =>
            {
                _giftTruck.rState.SetAnimation(0, "TC", false);
            };

            while (!goOn)
            {
                yield return null;
            }

            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_secret_gift);
            // The start gift hands over to the level popup below; the gold gift flies coins from
            // the truck; the special offer blocks until its UI is closed.
            if (newLevel == Vals.Inst._giftStartLevel)
            {
                isTurnNext = true;
                isTruckCatch = true;
            }
            else if (newLevel == Vals.Inst._giftGoldLevel)
            {
                yield return coGiftGoldFly(TruckPos + _giftFlyGoldOffset, GoldFlyType.Default);
            }
            else if (newLevel == Vals.Inst._spOfferLevel)
            {
                GameObject uiObj = openSpecialOffer();
                // A destroyed UnityEngine.Object compares equal to null, so this loop ends when
                // the offer UI is destroyed.
                while (uiObj != null)
                {
                    yield return null;
                }
            }

        }
      
        if (isGetGoldPack)
        {
            m_GoldPack.GoldPackGet();
            yield return new WaitForSeconds(0.1f);
            yield return coGiftGoldFly(m_clipManager.GetLevelPos(M_GameData.getLastLevel()), GoldFlyType.GoldPack);
            m_GoldPack.ShowGoldPackAgain();
            CheckGoldPack();
            if(isTurnNext)
              yield return new WaitForSeconds(1);
        }

        // The level popup opens for the new level, after a 1.5 s wait when the last level modulo 3
        // is 1 and 1 s otherwise if the player walked and no truck gift was taken.
        if (isTurnNext)
        {
            if (isStepMove && !isTruckCatch)
            {
                if (M_GameData.getLastLevel() % 3 == 1 )
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                }
            }
            GameObject m_Popup = GameObject.Instantiate(m_PopupCanvas, Vector2.zero, Quaternion.identity);
            m_Popup.GetComponent<PopupManager>().InitLevel(newLevel);
            M_GameData.setTurnNextLevel(false);
            isTurnNext = false;
        }
        isGoingNextLevel = false;

        if (isStepMove)
        {
            yield return new WaitForSeconds(0.75f);
        }
        if (!isMapLock2)
            _scrollRect.vertical = true;
    }

    /// <summary>
    /// Flies count coin sprites from startPos to the HUD gold icon and credits goldAdd for each as
    /// it lands. Totals: Default 20 x 5 = 100, Ads_Gold 25 x 2 = 50, Buy_Gold100 20 x 5 = 100,
    /// Buy_Gold550 22 x 25 = 550, Buy_Gold1200 24 x 50 = 1200, Buy_SpecialOffer 20 x 30 - 1 = 599.
    /// </summary>
    IEnumerator coGiftGoldFly(Vector3 startPos, GoldFlyType m_type, System.Action callBackFun = null)
    {
        Vector3 oriScale = _giftFlyGold.transform.localScale;
        int count = 20;
        int goldAdd = 5;
        int OffsetGold = 0;
        bool isOffset = false;
        bool isStandPos = false;
        switch (m_type)
        {
            case GoldFlyType.GoldPack:
                count = M_Functions.RandomInt(10) + 15;
                goldAdd = 2;
                 // OffsetGold is still 0 here, so the reported bonus is count * 2, between 30 and
                 // 48 gold for the 15 to 24 coins.
                 Glb<Aux_UnityAndroid>.Inst.umengBonus_Gold(Aux_UnityAndroid.BonusID_Gold_GoldPack, count * goldAdd - OffsetGold);
                break;
            case GoldFlyType.Ads_Gold:
                count = 25;
                goldAdd = 2;
                isStandPos = true;
                break;
            case GoldFlyType.Buy_Gold100:
                count = 20;
                goldAdd = 5;
                isStandPos = true;
                break;
            case GoldFlyType.Buy_Gold550:
                count = 22;
                goldAdd = 25;
                isStandPos = true;
                break;
            case GoldFlyType.Buy_Gold1200:
                count = 24;
                goldAdd = 50;
                isStandPos =true;
                break;
            case GoldFlyType.Buy_SpecialOffer:
                count = 20;
                goldAdd = 30;
                isOffset = true;
                OffsetGold = -1;
                isStandPos = true;
                break;
        }

        for (int i = 0; i < count; ++i)
        {
            // Each coin's flight time is between 0.6 and 1.2 s; the stand-position types shorten
            // it by a factor of 0.8.
            float time = 0.8f + Random.Range(-0.2f, 0.4f);
            if (isStandPos)
                time *= 0.8f;
            Vector3 finalPos = HeadInMap.Instance._goldImgTrans.position;
            GameObject flyGold = GameObject.Instantiate(_giftFlyGold, startPos, Quaternion.identity);
            // The Catmull-Rom path runs from the start through a random point 64 to 384 units away
            // (100 to 600 for stand types), then through a point half way from there to the icon,
            // turned by up to 15 degrees, and ends at the icon.
            Vector3[] flyPath = new Vector3[4];
            flyPath[0] = flyGold.transform.position;

            flyPath[3] = finalPos;

            Vector3 randDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            randDir.Normalize();
            if (isStandPos)
                flyPath[1] = flyPath[0] + randDir * Random.Range(100f, 600f);
            else
                flyPath[1] = flyPath[0] + randDir * Random.Range(64f, 384f);
            flyPath[2] = flyPath[1] + Common_Expand.rotateZ((flyPath[3] - flyPath[1]) * 0.5f, Random.Range(-15f, 15f));

            Tween tween = flyGold.transform.DOPath(flyPath, time, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(_giftFlyGoldCurve);

            // Coins grow to 1.6 times a random factor of 0.8 to 1.5 during the first two thirds of
            // the flight and shrink back to the prefab scale in the last third.
            flyGold.transform.DOScale(1.6f * Random.Range(0.8f, 1.5f), time * 0.6666f).SetEase(Ease.OutCirc);
            flyGold.transform.DOScale(oriScale, time * 0.3333f).SetEase(Ease.InCirc).SetDelay(time * 0.6666f);
            if (isStandPos)
                flyGold.GetComponent<SpriteRenderer>().DOFade(0, time * 0.8f).SetEase(Ease.InExpo).From();
            flyGold.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-45f, 45f));

              float lr  = Random.Range(0, 2) == 1 ? 1f : -1f;
             Vector3 randRot = Vector3.zero;
                 randRot.z =  Random.Range(0f, 90f) * lr; 
                 flyGold.transform.DORotate(randRot, time, RotateMode.LocalAxisAdd);
            
            tween.OnComplete(() =>
            {
                Destroy(flyGold.gameObject);
                HeadInMap.Instance._goldImgTrans.GetComponent<CommonCode.Tween>().replay();
                // isOffset is captured by every coin's callback, so the first coin to land takes
                // the -1 and clears it; e.g. for the special offer that coin adds 29 and the
                // others add 30.
                if(isOffset)
                {
                    M_GameData.AddPlayerGold(goldAdd + OffsetGold);
                    isOffset = false;
                }else
                   M_GameData.AddPlayerGold(goldAdd);
           
                HeadInMap.Instance.refreshGold();

                if (callBackFun != null)
                {
                    callBackFun();
                }
                FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_collect_coin);
            });
            // Coins are spawned between 0 and 0.005 s apart, so they leave almost together.
            yield return new WaitForSeconds(Random.Range(0, 0.005f));
        }
        // Most coins are still in flight at this point; each landing callback credits gold and
        // refreshes the HUD on its own.
        HeadInMap.Instance.refreshGold();
    }

     /// <summary>
     /// Called when a popup closes. If a level-open sequence was under way, StepToNextLevel is run
     /// again for the last level. When isClaimed is set, every map pack stored with the same ad id
     /// is closed and removed from both parallel lists.
     /// </summary>
     public void TryStepToNextLevel(bool isClaimed, M_VungleAds m_adsID)
    {
        isPopupOpened = false;
        if (isGoingNextLevel)
        {
            StartCoroutine(StepToNextLevel(M_GameData.getLastLevel()));
        }
        if (isClaimed)
        {
            // The loop runs from the end, so removing a match leaves the indices still to visit
            // in place.
            for (int i = m_PackAdsID.Count - 1; i >= 0; --i)
             {
                 if ((M_VungleAds)m_PackAdsID[i] == m_adsID)
                 {
                     Debug.Log(m_PackGameObjects[i]);
                     ((GameObject)m_PackGameObjects[i]).transform.FindChild("Pack").GetComponent<PackInMap>().ClosePack();
                     m_PackGameObjects.RemoveAt(i);
                     m_PackAdsID.RemoveAt(i);
                }
            }
        }
    }


    void Update()
    {

        // Each background cloud checks every frame whether it should be active.
        for (int i = 0, count = bgCloudList.Count; i < count; i++)
        {
            bgCloudList[i].CheckActive();
        }

        float scrollY = getScrollY();

        // Only the fades whose range contains the current scroll position are updated this frame,
        // and they are given that position.
        _runFadeList.Clear();
        _activeGraphicList.Clear();
        int count2 = _fadeList.Count;
        for (int i = 0; i < count2; ++i)
        {
            MapStyle_Fade fade = _fadeList[i];
            if (fade.isActive(scrollY))
            {
                _runFadeList.Add(fade);
                _activeGraphicList.Add(fade.rBg);
                _activeGraphicList.Add(fade.rCurtain);
            }
        }
        count2 = _runFadeList.Count;
        for (int i = 0; i < count2; ++i)
        {
            _runFadeList[i].update(scrollY);
        }
    }

    void addListener(GameObject m_obj)
    {
        EventTriggerListener.Get(m_obj).onClick = OnButtonClick;
    }

    /// <summary>
    /// Handles the test-mode buttons; clicks are ignored while a level is opening and the last
    /// level is within preLevelInMap plus the total level count, or while isMapLock2 is set.
    /// </summary>
    void OnButtonClick(GameObject go)
    {
        if (isGoingNextLevel && M_GameData.getLastLevel() <= preLevelInMap+Vals.Inst._totalLevelCount)
            return;
        if (isMapLock2) return;
        
        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
        if (go == TestLevel)
        {
            GameObject m_Popup = GameObject.Instantiate(m_PopupCanvas, Vector2.zero, Quaternion.identity);
            m_Popup.GetComponent<PopupManager>().InitLevel(0);
        }
        else if(go == ScreenShot)
        {
            M_Functions.IsScreenshotMod = true;
            M_GameData.setMapLevel(1);
            // Screenshot mode sets map level 1 and loads the scene at build index 2.
            Application.LoadLevel(2);
        }
    }

    #region Level Buttons Operation
    /// <summary>
    /// rwIndex is zero-based: outside test mode only buttons with rwIndex up to lastLevel - 1 open,
    /// and the popup gets rwIndex + 1 as the level number.
    /// </summary>
    public void onBtnLevel(GameObject sender, UnityEngine.EventSystems.PointerEventData evtData)
    {
        if (_inDraging || isGoingNextLevel || _isTruckAni )
        {
            return;
        }

        Map_BtnLevel btn = sender.GetComponent<Map_BtnLevel>();
        if (!M_Functions.IsTestMod)
        {
            if (btn.rwIndex > M_GameData.getLastLevel() - 1)
            {
                return;
            }
        }

        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
        M_GameData.isModGrow = false;
        M_GameData.isChallengeMod = false;
        GameObject m_Popup = GameObject.Instantiate(m_PopupCanvas, Vector2.zero, Quaternion.identity);
        m_Popup.GetComponent<PopupManager>().InitLevel(btn.rwIndex + 1);
    }

    /// <summary>
    /// Takes a one-based level, so outside test mode levels up to and including the last level
    /// open. Both handlers clear the grow and challenge modes before the popup opens.
    /// </summary>
    public void LevelButtonClick(int level)
    {
        if (_inDraging || isGoingNextLevel || _isTruckAni)
        {
            return;
        }

        if (!M_Functions.IsTestMod)
        {
            if (level > M_GameData.getLastLevel() )
            {
                return;
            }
        }

        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
        M_GameData.isModGrow = false;
        M_GameData.isChallengeMod = false;
        GameObject m_Popup = GameObject.Instantiate(m_PopupCanvas, Vector2.zero, Quaternion.identity);
        m_Popup.GetComponent<PopupManager>().InitLevel(level);

        // On level 1 the guide hand plays its exit animation and is destroyed when that finishes,
        // through state_Complete.
        if (level == 1 && m_guideHand != null)
        {
            m_guideHand.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "XH2_TC", false);
            m_guideHand.GetComponent<SkeletonAnimation>().state.Complete += state_Complete;
        }
    }

    void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (m_guideHand != null)
        {
            Destroy(m_guideHand);
        }
    }

    /// <summary>
    /// Drag events on level buttons are passed to the map scroll, so a drag that starts on a button
    /// still scrolls the map.
    /// </summary>
    void onBtnLevelDrag(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni)
        {
            return;
        }

        onScrollDrag(sender, eventData);
    }
    void onBtnLevelDragStart(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni)
        {
            return;
        }

        onScrollDragStart(sender, eventData);
    }
    void onBtnLevelDragEnd(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni)
        {
            return;
        }

        onScrollDragEnd(sender, eventData);
    }

    #endregion

    void onScrollDrag(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni || !_inDraging)
        {
            return;
        }

        // Positions are multiplied by the scroll speed before the ScrollRect sees them, so a drag
        // of 100 pixels at speed 2 moves the content as if by 200.
        eventData.position *= Vals.Inst._mapScrollSpeed;
        if (_skipFrame > 0)
        {
            _skipFrame--;
        }
        else
        {
            _scrollRect.OnDrag(eventData);
        }
    }

    void onScrollDragStart(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni)
        {
            return;
        }

        _skipFrame = 1;
        // pressPosition is scaled as well as position, so the drag start and later positions are
        // measured in the same scaled space.
        eventData.pressPosition *= Vals.Inst._mapScrollSpeed;
        eventData.position *= Vals.Inst._mapScrollSpeed;
        _scrollRect.OnBeginDrag(eventData);
        _inDraging = true;
    }

    void onScrollDragEnd(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_scrollRect == null || isGoingNextLevel || _isTruckAni || !_inDraging)
        {
            return;
        }

        // The release position is scaled the same way before OnEndDrag, and clearing _inDraging
        // makes later drag events return early until the next start.
        eventData.position *= Vals.Inst._mapScrollSpeed;
        _scrollRect.OnEndDrag(eventData);
        _inDraging = false;
    }

    /// <summary>
    /// Public entry for other screens to run the coin flight on this manager, with an optional
    /// callback after each coin lands.
    /// </summary>
    public void AddFlyGold(Vector2 startPos, GoldFlyType m_type, System.Action callBackFun = null)
    {
        StartCoroutine(coGiftGoldFly(startPos, m_type, callBackFun));
    }

	public bool GetIsTruckShow(){
		return isTruckShow;
	}


    void OnDestroy()
    {
        FmodAudioManager.Instance.StopAudio(FmodAudioManager.Audio_car_idle_loop);
    }

    GameObject m_guideHand = null;

    /// <summary>
    /// Stores the tutorial hand that LevelButtonClick removes when level 1 is clicked.
    /// </summary>
    public void SetGuideHande(GameObject hand)
    {
        m_guideHand = hand;
    }
}
