/*
 * Drives a map gift-pack popup that plays a Spine skeleton animation and hands out the gifts from
 * an AdsGiftPack. InitPack must be called first: it caches the pack's gift list, finds the close
 * and open buttons under the nested Scaler transforms, wires their clicks and subscribes to the
 * animation's End and Event callbacks. Animation events DJRC1 to DJRC3 reveal the three treasure
 * slots, the end of RC shows the buttons, and the end of TC destroys the popup. Closing grants
 * each gift once, while the open button plays a rewarded video and grants double amounts. The
 * hasAwarded and isEnd flags stop a second click from granting or advancing again.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using Spine;
using Event = Spine.Event;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class PopupPackInMap : MonoBehaviour
{
    /// <summary> 结束事件 </summary>
    public event Action _onClose;
    private GameObject Button_Close;
    private GameObject Button_Open;
    private Transform m_transform;
    /// <summary>
    /// Set once gifts are granted; OnButtonClick then ignores every further click on either button.
    /// </summary>
    private bool isEnd;
    private MainMapManager m_mapsManager;
    /// <summary>
    /// Guards both grant blocks so the pack pays out at most once, including when the delayed video
    /// callback fires after a close.
    /// </summary>
    private bool hasAwarded;
    /// <summary>
    /// Indexed by gift type code, so it needs a sprite for every code the pack can contain.
    /// </summary>
    public Sprite[] m_tools;
    public GameObject VideoNotReady;
    [SerializeField]
    private GameObject[] _treasureList;
    [SerializeField]
    private SkeletonAnimation m_Anim;
    [SerializeField]
    private Sprite m_ButtonSpr;
    /// <summary>
    /// Stays -1 until ShowAnReward rolls the gold amount for a type 5 gift; both grant blocks read
    /// this same value.
    /// </summary>
    private int _goldInPack = -1;
    private AdsGiftPack _popPack;
    /// <summary>
    /// Gift type codes; slot i shows and grants _giftInPack[i].
    /// </summary>
    private List<int> _giftInPack;
    /// <summary>
    /// Set by AdsComplete and passed to TryStepToNextLevel when the popup closes.
    /// </summary>
    private bool isClaimed;

    /// <summary>
    /// Must run before any animation event or click, since the callbacks read the fields set here.
    /// XH is queued looping on track 0 after whatever already plays there.
    /// </summary>
    public void InitPack(MainMapManager m_manager,AdsGiftPack pack)
    {
        _popPack = pack;
        _giftInPack = _popPack.getGiftList();
        // The content root is the Scaler grandchild under Scaler; both buttons sit beneath its
        // Background_Level child.
        m_transform = transform.FindChild("Scaler").FindChild("Scaler");

        m_mapsManager = m_manager;
        Button_Close = m_transform.FindChild("Background_Level").FindChild("Button_Close").gameObject;
        Button_Open = m_transform.FindChild("Background_Level").FindChild("Open").gameObject;

        addListener(Button_Close);
        addListener(Button_Open);

        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_PopShow);
        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_secret_gift);

        m_Anim.state.AddAnimation(0, "XH", true, 0f);
        m_Anim.state.End += state_End;
        m_Anim.state.Event += state_Event;
    }

    #region 动画回调函数
    void state_End(Spine.AnimationState state, int trackIndex)
    {
        // The track entry's string form gives the animation name that selects the case.
        string animationName = state.GetCurrent(trackIndex).ToString();
        switch (animationName)
        {
            case "RC":
                // Checked once when the RC intro finishes; the result decides whether the open
                // button appears and how the close button is laid out.
                bool isAdsReady = Glb<Aux_UnityAndroid>.Inst.hasAdVideo(true);
                if (isAdsReady)
                {
                    // Each button appears after its own random delay between 0 and 0.2 seconds.
                    Common_Expand.delayCall(this, () =>
                    {
                        Button_Open.SetActive(true);
                    }, UnityEngine.Random.Range(0, 0.2f));
                }
                Common_Expand.delayCall(this, () =>
                {
                    Button_Close.SetActive(true);
                    if (!isAdsReady)
                    {
                        RectTransform rect = Button_Close.GetComponent<RectTransform>();
                        rect.anchoredPosition = new Vector3(0, rect.anchoredPosition.y, 0);
                        rect.sizeDelta = new Vector2(640, 210);
                        Button_Close.GetComponent<Image>().sprite = m_ButtonSpr;
                    }
                }, UnityEngine.Random.Range(0, 0.2f));
                break;
            case "TC":
                //消失
                Destroy(gameObject);
                break;
        }
    }
    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        // Events DJRC1, DJRC2 and DJRC3 map to treasure slots 0, 1 and 2; other event names are
        // ignored.
        switch (e.ToString())
        {
            case "DJRC1":
                ShowAnReward(0);
                break;
            case "DJRC2":
                ShowAnReward(1);
                break;
            case "DJRC3":
                ShowAnReward(2);
                break;
        }
    }
    /// <summary>
    /// Reveals slot index with the gift at the same list position, fading it in from transparent
    /// over half a second through DOTween's From.
    /// </summary>
    private void ShowAnReward(int index)
    {
        int itemType = _giftInPack[index];
        _treasureList[index].SetActive(true);
        _treasureList[index].GetComponent<CanvasGroup>().DOFade(0, 0.5f).From();

        Image image = _treasureList[index].transform.FindChild("Image").GetComponent<Image>();
        // The type code indexes m_tools directly, e.g. type 2 shows m_tools[2] with the label
        // rocket.
        image.sprite = m_tools[itemType];
        image.SetNativeSize();
        switch (itemType)
        {
            case 0:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "shovel");
                break;
            case 1:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "Grip Glove");
                break;
            case 2:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "rocket");
                break;
            case 3:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "Fairy Wand");
                break;
            case 4:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "umbrella");
                break;
            case 5:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "Golds");
                // The integer Range excludes its upper bound, so the amount is 40 to 59.
                _goldInPack = UnityEngine.Random.Range(40, 60);
                Common_Expand.setLabel(_treasureList[index], "Text_Count", "x" + _goldInPack);
                break;
            case 6:
                Common_Expand.setLabel(_treasureList[index], "Text_Name", "Unlimited Life");
                break;
        }
    }
    #endregion

    /// <summary>
    /// Hides both buttons and marks the claim, so the later TryStepToNextLevel call receives true.
    /// </summary>
    public void AdsComplete()
    {
        Button_Open.SetActive(false);
        Button_Close.SetActive(false);
        isClaimed = true;
    }

    void addListener(GameObject m_obj)
    {
        EventTriggerListener.Get(m_obj).onClick = OnButtonClick;
       
    }
    // 普通方式绑定按钮点击事件
    void OnButtonClick(GameObject go)
    {
        //FXQL-1642 领取奖励后，连续点击，会导致重复生成解锁下一关弹窗界面
        if (isEnd)
        {
            return;
        }
        Debug.Log("开礼包click@" + Time.time);
        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
        if (go == Button_Close)
        {
            // Returns without granting if the video reward already paid out.
            if (hasAwarded)
            {
                return;
            }
            if (_popPack == null)
            {
                throw new UnityException("no pop pack!");
            }
            Common_Expand.logConsole(_giftInPack.Count);
            // Each entry grants one tool, the rolled gold, or 1 * 60 * 60 = 3600 of unlimited
            // lives; codes outside 0 to 6 grant nothing.
            for (int i = 0, iMax = _giftInPack.Count; i < iMax; i++)
            {
                switch (_giftInPack[i])
                {
                    case 0://发一个锤子
                        M_GameData.AddTool(M_Tool_Type.Hammer, 1);
                        break;
                    case 1:
                        M_GameData.AddTool(M_Tool_Type.ExchangeItems, 1);
                        break;
                    case 2://发一个扫扫乐
                        M_GameData.AddTool(M_Tool_Type.FlyBroom, 1);
                        break;
                    case 3://发一个重洗
                        M_GameData.AddTool(M_Tool_Type.ResetAllItems, 1);
                        break;
                    case 4://发一个无敌
                        M_GameData.AddTool(M_Tool_Type.MagicCap, 1);
                        break;
                    case 5://发点金币
					M_GameData.AddPlayerGold(_goldInPack);
					Glb<Aux_UnityAndroid>.Inst.umengBonus_Gold(Aux_UnityAndroid.BonusID_Gold_StarPack,_goldInPack);
                        break;
                    case 6://无限体力
                        M_GameData.SetUnlimitedLivesTimeStamp(1 * 60 * 60);
                        break;
                }
            }
            // Both flags are set before the map manager and _onClose run, so clicks during the
            // outro are ignored.
            hasAwarded = true;
            isEnd = true;
		if(m_mapsManager!=null){
			m_mapsManager.TryStepToNextLevel(isClaimed,M_VungleAds.Ads_Pack_Level_109);//从地图关卡开礼包跳出来去下一关
        }
        if (_onClose != null)
        {
            _onClose();
        }
            ButtonsOut();
        }
        else if (go == Button_Open)
        {
            // In test mode the video branch runs even when no ad is available.
            if(Glb<Aux_UnityAndroid>.Inst.hasAdVideo() || M_Functions.IsTestMod)
            {
            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_GetItemReward);
                float delayTime = Vals.Inst._adsVideoAwardDelay;
                // Returns without starting a video while isTimeLock reports the "ads" key locked
                // for delayTime.
                if (Common_Expand.isTimeLock("ads", delayTime))
                {
                    return;
                }

			// Grants double: two of each tool, twice the rolled gold and 2 * 60 * 60 = 7200 of
			// unlimited lives, then takes the same exit as the close button.
			Action endFunc=()=>{
				if(hasAwarded){
					return;
				}
				if(_popPack==null){
					throw new UnityException("no pop pack!");
				}
				Common_Expand.logConsole(_giftInPack.Count);
				for(int i=0,iMax=_giftInPack.Count;i<iMax;i++){
					switch(_giftInPack[i]){
					case 0:
						M_GameData.AddTool(M_Tool_Type.Hammer,2);
						break;
					case 1:
						M_GameData.AddTool(M_Tool_Type.ExchangeItems,2);						
						break;
					case 2:
						M_GameData.AddTool(M_Tool_Type.FlyBroom,2);						
						break;
					case 3:
						M_GameData.AddTool(M_Tool_Type.ResetAllItems,2);						
						break;
					case 4:
						M_GameData.AddTool(M_Tool_Type.MagicCap,2);						
						break;
				case 5://发点金币
					M_GameData.AddPlayerGold(_goldInPack * 2);
					Glb<Aux_UnityAndroid>.Inst.umengBonus_Gold(Aux_UnityAndroid.BonusID_Gold_StarPack,_goldInPack * 2);
						break;
					case 6:
						M_GameData.SetUnlimitedLivesTimeStamp(2 * 60 * 60);						
						break;
					}
				}
				hasAwarded=true;
				isEnd=true;
			if(m_mapsManager!=null){
				m_mapsManager.TryStepToNextLevel(isClaimed,M_VungleAds.Ads_Pack_Level_109);//从地图关卡开礼包跳出来去下一关
            }
            if (_onClose != null)
            {
                _onClose();
            }
                ButtonsOut();
			};

			// startFunc defers endFunc by delayTime, and endFunc is also passed directly as the
			// second callback; the hasAwarded check turns whichever call comes second into a
			// no-op.
			Action startFunc=()=>{
				Common_Expand.delayCall(this,endFunc,delayTime);
			};
			// In the Windows editor the reward is granted at once without any video.
			if(RuntimePlatform.WindowsEditor==Application.platform){
				endFunc.Invoke();
				return;
			}
			
            Glb<Aux_UnityAndroid>.Inst.showAdVideo(startFunc, endFunc, null);
        }
        else
        {
                // With no video ready and test mode off, the VideoNotReady prefab is spawned at
                // the origin.
                Instantiate(VideoNotReady, Vector2.zero, Quaternion.identity);
        }
        }
    }
    /// <summary>
    /// Starts the TC outro, whose end destroys the popup in state_End, and fades both buttons and
    /// every treasure slot over half a second; each button gets a new CanvasGroup to fade.
    /// </summary>
    private void ButtonsOut()
    {
        m_Anim.state.SetAnimation(0, "TC", false);
        Button_Close.AddComponent<CanvasGroup>().DOFade(0, 0.5f);
        Button_Open.AddComponent<CanvasGroup>().DOFade(0, 0.5f);
        for (int i = 0, max = _treasureList.Length; i < max; i++)
        {
            _treasureList[i].GetComponent<CanvasGroup>().DOFade(0, 0.5f);
           
        }
       
    }
}
