/*
 * Shows a remove-ads purchase panel that slides in on Start and slides out on close or after a
 * successful purchase. Buy starts the no-ads in-app purchase, whose success callback turns ads
 * off, cancels the home interstitial and refreshes any open shop's ads button.
 */
using UnityEngine;

public class RemoveAds : MonoBehaviour
{
    private GameObject Button_Close;
    private GameObject Button_Buy;
    private Transform m_transform;
    private ShopManager m_shopManager;
    /// <summary>
    /// Set when the panel starts moving out; every later click is then ignored.
    /// </summary>
    private bool isEnd;
    void Start()
    {
        m_transform = transform.FindChild("Scaler").FindChild("Scaler");
        Button_Close = m_transform.FindChild("Button_Close").gameObject;
        Button_Buy = m_transform.FindChild("Background_Level").FindChild("Buy").gameObject;

        addListener(Button_Close);
        addListener(Button_Buy);

        UIMovement.GetInstance().UI_MoveIn(m_transform.gameObject);
    }
    public void SetShopManager(ShopManager shop)
    {
        m_shopManager = shop;
    }

    void addListener(GameObject m_obj)
    {
        EventTriggerListener.Get(m_obj).onClick = OnButtonClick;

    }
    // 普通方式绑定按钮点击事件
    void OnButtonClick(GameObject go)
    {
        if (isEnd)
        {
            return;
        }
        FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
        if (go == Button_Close)
        {
            isEnd = true;
            UIMovement.GetInstance().UI_MoveOut(m_transform.gameObject);
        }
        else if (go == Button_Buy)
        {
            // 给个阀值，不然效果不CQ爽
            if (Common_Expand.isTimeLock("ads", 3f))
            {
                return;
            }
            // The callback runs only on purchase success, and isEnd is set there rather than
            // before the call, so Buy stays clickable until then.
            Glb<Aux_UnityAndroid>.Inst.iapBuy(Aux_UnityAndroid.product_noads
            , () =>
            {
                M_GameData.SetIsPlayAds(false);
                Glb<Aux_UnityAndroid>.Inst.cancelAdInterHome();
                Glb<Aux_UnityAndroid>.Inst.umengPay(Aux_UnityAndroid.product_noads);
                //花钱了赶紧刷新shop界面
                GameObject ObjShop = GameObject.Find("Shop(Clone)");
                if (ObjShop != null)
                {
                    ObjShop.GetComponent<ShopManager>().refreshAdsBtn();
                }
                isEnd = true;
                UIMovement.GetInstance().UI_MoveOut(m_transform.gameObject);

            });
        }
    }
}
