using UnityEngine;

/// <summary>
/// Special-offer purchase pop-up, opened at the truck's offer stop and from the head bar.
/// </summary>
public class SpecialOfferManager : MonoBehaviour
{
    private GameObject Button_Close;
    private GameObject Button_Buy;
    private Transform m_transform;
    private bool isEnd;
    void Start()
    {
        // The map hides the Scaler when it opens the offer; it is shown here and moved in.
        m_transform = transform.FindChild("Scaler");
        m_transform.gameObject.SetActive(true);
        Button_Close = m_transform.FindChild("Button_Close").gameObject;
        Button_Buy = m_transform.FindChild("Button_Buy").gameObject;

        addListener(Button_Close);
        addListener(Button_Buy);

        UIMovement.GetInstance().UI_MoveIn(m_transform.gameObject);
    }

    void addListener(GameObject m_obj)
    {
        EventTriggerListener.Get(m_obj).onClick = OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        // Once closing or bought, further taps are ignored while the move-out runs.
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
            if (Common_Expand.isTimeLock("specialOffer", 3f))
            {
                return;
            }
            Glb<Aux_UnityAndroid>.Inst.iapBuy(Aux_UnityAndroid.product_specialoffer
            , () =>
            {
                // Runs on purchase success: reports the payment and flies the offer's gold from
                // the buy button to the head bar.
                Glb<Aux_UnityAndroid>.Inst.umengPay(Aux_UnityAndroid.product_specialoffer);
                MainMapManager._inst.AddFlyGold(Button_Buy.transform.position, GoldFlyType.Buy_SpecialOffer);
                isEnd = true;
                UIMovement.GetInstance().UI_MoveOut(m_transform.gameObject);
            });
        }
    }
}
