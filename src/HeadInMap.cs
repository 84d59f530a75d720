/*
 * Drives the map screen header: the gold count, the hearts or the unlimited-life countdown, the
 * special-offer button and a message panel. Awake publishes the instance and collects the heart
 * images. Start finds the rest of the UI by child name, wires click handlers and calls checkTime,
 * which shows either the unlimited-life timer or ShowHeart. Update counts m_time down and calls
 * checkTime each time it expires, and checkTime also runs on resume from pause. Every wired click
 * goes to OnButtonClick, which compares the clicked object with the stored references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HeadInMap : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds the most recently awakened header.
	/// </summary>
	public static HeadInMap Instance                            = null;

    public static Vector2 _goldSize = new Vector2(400, 200);
    /// <summary>
    /// Fallback values read Screen when the class initializes. On a 1080x1920 screen the aspect
    /// factor is 1, so the vertical offset is 1024. The first Update replaces these statics with
    /// the real transform values.
    /// </summary>
    public static Vector2 _goldPos  = new Vector2(318, -333) + new Vector2(-768, 1024 * (1.0f * Screen.height / Screen.width / 1920.0f * 1080.0f));
    public static Vector2 _goldUpPos = new Vector2(318, -109) + new Vector2(-768, 1024 * (1.0f * Screen.height / Screen.width / 1920.0f * 1080.0f));

    public GameObject GetMore;
    public GameObject m_SpecialOffer;
    public GameObject Shop;

    private Transform m_head;

    private Transform m_transform;
    private Text m_Gold;
    private Text m_Timer;
    private float m_timeStamp;
    /// <summary>
    /// Seconds left until the next checkTime. It starts at HeartTime and is mostly overwritten by
    /// checkTime or ShowHeart.
    /// </summary>
    private float m_time = M_GameData.HeartTime;
    /// <summary>
    /// 0 means the countdown shows minutes:seconds, 1 means under a day and 2 means a day or more.
    /// It is set in checkTime and ShowHeart.
    /// </summary>
    private int TimeUnit;

    /// <summary>
    /// False while hearts are full, which freezes the countdown in Update.
    /// </summary>
    private bool isTimerStart = true;

    private GameObject SpecialOfferButton;
    private GameObject LifeUnlimitedImage;

    private GameObject AddGold;
    private GameObject AddHeart;
    [HideInInspector]
    public Vector2 m_HeartPos;

    private Image m_Message_Img;
    private Image m_Message_Img_Button;
    private Color m_Message_Background = new Color(174.0f / 255, 135.0f / 255, 219.0f / 255);
    private Color m_Message_N_Mix = new Color(137.0f / 255, 126.0f / 255, 145.0f / 255);

    private Transform m_MessageItems;
    private Transform m_HideButton;
    private Transform m_ShowButton;
    private Transform m_lockedInfo;

    private Transform m_Panel_Message;
    private Transform m_Panel_College;
    private GameObject m_Msg_Count;

    private GameObject m_LockedButton;
    private GameObject m_MessageButton;
    private GameObject m_NoMsgText;
    private GameObject m_Curtain;
    private GameObject m_Shadow;
    private GameObject m_Panels;

    private Color m_Color_Msg_Count_P = new Color(208.0f / 255.0f, 248.0f / 255.0f, 253.0f / 255.0f);
    private Color m_Color_Msg_Count_N = new Color(147.0f / 255.0f, 140.0f / 255.0f, 164.0f / 255.0f);
    private Color m_Color_Msg_Table_P = new Color(1, 38.0f / 255.0f, 153.0f / 255.0f);
    private Color m_Color_Msg_Table_N = new Color(123.0f / 255.0f, 43.0f / 255.0f, 120.0f / 255.0f);
    private Color m_Color_Button_P = new Color(92.0f / 255.0f, 54.0f / 255.0f, 180.0f / 255.0f);
    private Color m_Color_Button_N = new Color(52.0f / 255.0f, 47.0f / 255.0f, 105.0f / 255.0f);
    private bool isMessageButtonActive = true;
    private Vector2 m_origMsgButtonPos;
    private Vector2 m_origClgButtonPos;


    private Text m_Text_Locked;
    private Text m_Text_LockedDescribe;
    private Text m_Text_Msg_Count;
    private Text m_TitleName;
    private int LockState;

    private ArrayList m_MessagesManagers = new ArrayList();

    private Image[] image_hearts = new Image[M_GameData.MaxHeart];

    private float Scale;
    private int Index_Anim;

    public RectTransform _heartTrans;
    public RectTransform _goldTrans;
    public RectTransform _goldImgTrans;

    /// <summary>
    /// Static, so the layout capture in Update happens once per process and later instances reuse
    /// the first one's values.
    /// </summary>
    private static bool _init = false;

     [SerializeField]
  	 private GameObject Button_ClearData = null;

    void Awake()
    {
        Instance = this;

        ///////////////////////
        /// Hearts UI 
        ///////////////////////
        for (int i = 0; i < M_GameData.MaxHeart; i++) {
            // Children must be named Image0 up to Image(MaxHeart-1). A missing one makes
            // GetComponent run on null and throw here.
            image_hearts[i] = hearts.transform.FindChild("Image" + i).GetComponent<Image>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // The clear-data button stays visible only in test mode.
        if (!M_Functions.IsTestMod) {
        	Button_ClearData.SetActive(false);
        }

        m_transform = transform.FindChild("Scaler");
        // With a 1080x2340 screen this gives 2340/1080/1920*1080 = 1.21875, and with 1080x1920 it
        // gives exactly 1.
        this.Scale = 1.0f * Screen.height / Screen.width / 1920 * 1080;

        m_head = m_transform.FindChild("Head");
        m_Gold = m_head.FindChild("Golds").FindChild("Gold_Text").GetComponent<Text>();
        m_Gold.text = M_GameData.GetPlayerGold().ToString();

        m_Timer = m_head.FindChild("Heart").FindChild("timer").FindChild("Heart_Text").GetComponent<Text>();
        LifeUnlimitedImage = m_head.FindChild("Heart").Find("Heart_Image").gameObject;

        m_HeartPos = m_head.transform.position + Vector3.down * 50;
        // Defaults to 0 when the key has never been saved.
        m_timeStamp = PlayerPrefs.GetFloat("TimeStamp", 0);

        SpecialOfferButton = m_transform.FindChild("SpecialOfferButton").gameObject;


        AddGold = m_head.FindChild("Golds").gameObject;
        AddHeart = m_head.FindChild("Heart").gameObject;


        // Both the gold and heart areas route clicks to OnButtonClick, which opens the shop or the
        // get-more popup.
        addListener(AddGold);
        addListener(AddHeart);

        Transform m_message = m_transform.FindChild("Message");
        m_Curtain = m_message.FindChild("Curtain").gameObject;
        m_Shadow = m_message.FindChild("Shadow").gameObject;
        m_Panels = m_message.FindChild("Panels").gameObject;
        m_TitleName = m_Panels.transform.FindChild("Title").GetComponent<Text>();
        m_Panel_Message = m_Panels.transform.FindChild("Panel_Message");
        m_Panel_College = m_Panels.transform.FindChild("Panel_College");
        m_Msg_Count = m_Panel_Message.FindChild("Msg_Count").gameObject;
        m_Text_Msg_Count = m_Msg_Count.transform.FindChild("Text").GetComponent<Text>();
        m_LockedButton = m_Panel_Message.FindChild("LockedButton").gameObject;
        m_Text_Locked = m_LockedButton.transform.FindChild("Text_Locked").GetComponent<Text>();
        m_Text_LockedDescribe = m_Panel_Message.FindChild("Text_LockedDiscribe").GetComponent<Text>();
        addListener(m_Curtain);
        // Must follow the lookups above, since checkTime writes m_Timer and toggles
        // LifeUnlimitedImage.
        checkTime();
        RefreshSpecialOffer();
    }

    // Update is called once per frame
    void Update()
    {
        // Swaps the static fallbacks for the gold box size, the gold world position and the heart
        // world position.
        if (!_init) {
            _goldSize = _goldTrans.sizeDelta;
            _goldPos = _goldTrans.position;
            _goldUpPos = _heartTrans.position;
            _init = true;
        }
        if (isTimerStart) {
            m_time -= Time.deltaTime;
            // The reset to HeartTime is what remains when hearts are full, because ShowHeart does
            // not set m_time in that case.
            if (m_time < 0) {
                m_time = M_GameData.HeartTime;
                checkTime();
            }

            // Only TimeUnit 0 (under an hour) shows a minutes:seconds countdown. For longer spans
            // the text from GetLifeUnlimitedTime stays up until the next checkTime. Seconds are
            // zero-padded, so 65 s reads "1:05".
            if (TimeUnit == 0 && isTimerStart) {
                m_Timer.text = ((int)m_time / 60).ToString() + ":" + ((int)m_time % 60).ToString("00");
            }
        }
    }

    void OnApplicationPause(bool PauseState)
    {
        // Runs only on resume (PauseState false), and any exception from checkTime is swallowed.
        if (!PauseState) {
            try {
                checkTime();
            } catch {
            }
        }
    }

    public void checkTime()
    {
        if (M_GameData.IsLifeUnlimited()) {
            hearts.SetActive(false);
            LifeUnlimitedImage.SetActive(true);

            string txt = M_GameData.GetLifeUnlimitedTime();

            m_Timer.text = txt;
            isTimerStart = true;
            int timeLeft = M_GameData.GetLifeUnlimitedTimeLeft();
            // Under an hour m_time is the full remainder, ticked as minutes:seconds. Longer spans
            // keep the text from GetLifeUnlimitedTime and only set m_time to the wait until the
            // next boundary.
            if (timeLeft < 3600) {
                m_time = timeLeft;
                TimeUnit = 0;
            } else if (timeLeft < 3600 * 24) {
                // With 5430 s left, m_time is 5430 % 60 = 30, so the text refreshes at the next
                // whole minute. In the branch below, 90000 % 3600 = 0 triggers a refresh on the
                // next frame.
                m_time = timeLeft % 60;
                TimeUnit = 1;
            } else {
                m_time = timeLeft % 3600;
                TimeUnit = 2;
            }
        } else {
            // Without unlimited life the regular heart display takes over.
            ShowHeart();
        }
    }

    [SerializeField]
    private GameObject hearts = null;

    [SerializeField]
    private GameObject Heart_Timer = null;

    [SerializeField]
    private GameObject Heart_Full = null;

    [SerializeField]
    private Sprite[] sprite_hearts = null;

    /// <summary>
    /// Set by PanelMoveIn and cleared only when hidePanel finishes, so onBtnMsg can toggle the
    /// panel.
    /// </summary>
    private bool _isPanelIn = false;

    private void ShowHeart()
    {
        hearts.SetActive(true);
        LifeUnlimitedImage.SetActive(false);
        M_GameData.UpdateHeart();
        int ShowHeartNum = M_GameData.getHeart();

        // Full hearts show the full badge and stop the countdown. Otherwise the timer counts down
        // from getTimer, so 125 s prints "2:05".
        if (ShowHeartNum == M_GameData.MaxHeart) {
            Heart_Timer.SetActive(false);
            Heart_Full.SetActive(true);
            isTimerStart = false;
        } else {

            Heart_Full.SetActive(false);
            Heart_Timer.SetActive(true);
            isTimerStart = true;
            TimeUnit = 0;
            m_time = M_GameData.getTimer();
            m_Timer.text = ((int)m_time / 60).ToString() + ":" + ((int)m_time % 60).ToString("00");
        }

        for (int i = 0; i < M_GameData.MaxHeart; i++) {
            // Each slot's sprite depends on whether i >= ShowHeartNum. With 3 hearts, slots 0 to 2
            // share one sprite and later slots use the other.
            image_hearts[i].sprite = sprite_hearts[M_Functions.BoolToInt(i >= ShowHeartNum)];
            image_hearts[i].SetNativeSize();
        }
    }

    public void refreshGold()
    {
        m_Gold.text = M_GameData.GetPlayerGold().ToString();
    }

    public void RefreshSpecialOffer()
    {
        // Hidden first so it stays hidden unless test mode or the cheap offer applies. Re-adding
        // the listener is harmless because onClick is assigned, not appended.
        SpecialOfferButton.SetActive(false);

        if (M_Functions.IsTestMod || M_GameData.rwHasCheapOffer) {
            SpecialOfferButton.SetActive(true);
            addListener(SpecialOfferButton);
        }
    }

    private void addListener(GameObject m_obj)
    {
        // Assignment replaces any earlier handler on this object.
        EventTriggerListener.Get(m_obj).onClick = OnButtonClick;
    }

    private void OnButtonClick(GameObject go)
    {
        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);

        // The click sound plays first, so a heart click during unlimited life plays it and then
        // returns.
        if (go == AddGold) {
            Instantiate(Shop, Vector2.zero, Quaternion.identity);
        } else if (go == AddHeart) {
			if (M_GameData.IsLifeUnlimited())
			{
				return;
			}
            Instantiate(GetMore, Vector2.zero, Quaternion.identity);
        } else if (go == m_Curtain) {
            PanelMoveOut();
        } else if (go == m_LockedButton) {
			switch(LockState){
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                default:
                    break;
                }
        } else if (go == SpecialOfferButton) {
            Instantiate(m_SpecialOffer, Vector2.zero, Quaternion.identity);
        }
    }

    public void onBtnMsg()
    {
        // Toggles the panel: out if it is in, otherwise load and show it.
        if (_isPanelIn) {
            PanelMoveOut();

        } else {
            LoadMessagePopup();
        }
    }

    private void FbLoginCallBack(string result)
    {
        // Reopens the message panel only after a successful login while LockState is 0.
        if (result == M_Functions.Success) {
            if (LockState == 0) {
                LoadMessagePopup();
            }
        }
    }

    private void LoadMessagePopup()
    {
        PanelMoveIn();
        m_Panel_College.gameObject.SetActive(false);
        m_TitleName.text = "MESSAGE";
        // Does nothing while the flag is already true, which is also its starting value.
        setMessageButtonActive(true);
        m_Msg_Count.GetComponent<Image>().color = m_Color_Msg_Table_P;
        m_Text_Msg_Count.color = m_Color_Msg_Count_P;
        m_Text_Locked.text = M_Functions.Text_ConnectFacebook;
        m_LockedButton.SetActive(true);
        m_Text_LockedDescribe.gameObject.SetActive(false);
    }

    private void PanelMoveIn()
    {
        m_Curtain.SetActive(true);
        m_Shadow.SetActive(true);
        m_Panels.SetActive(true);
        _isPanelIn = true;
    }

    private void PanelMoveOut()
    {
        // hidePanel waits 0.5 * 0.8 = 0.4 s before hiding the curtain, shadow and panels.
        StartCoroutine(hidePanel(0.5f));
    }

    private IEnumerator hidePanel(float time)
    {
        yield return new WaitForSeconds(time * 0.8f);
        m_Curtain.SetActive(false);
        m_Shadow.SetActive(false);
        m_Panels.SetActive(false);
        setMessageButtonActive(true);
        _isPanelIn = false;
    }

    private void setMessageButtonActive(bool TorF)
    {
        // The guard keeps repeated calls from moving the button more than once. Each real change
        // shifts it 50 units, left when activating and right when deactivating.
        if (isMessageButtonActive == TorF) {
            return;
        }

        isMessageButtonActive = TorF;

        if (TorF) {

            m_Message_Img.color = Color.white;
            m_Message_Img_Button.color = m_Color_Button_P;

            m_MessageButton.transform.localPosition += Vector3.left * 50;
        } else {

            m_Message_Img.color = m_Message_N_Mix;
            m_Message_Img_Button.color = m_Color_Button_N;
            m_MessageButton.transform.localPosition += Vector3.right * 50;
        }

     }

    public void ClearData()
    {
        // Removes every PlayerPrefs key, including TimeStamp, then loads scene index 1.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(1);
    }
}
