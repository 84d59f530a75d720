using UnityEngine;

/// <summary>
/// The shop popup; its remove-ads button opens the remove-ads popup while ads are on.
/// </summary>
public class ShopManager : MonoBehaviour
{
	[SerializeField]
	GameObject m_RemoveAds;
	GameObject Button_RemoveAds;

	void Start()
	{
		Button_RemoveAds = transform.FindChild("Scaler").FindChild("Button_RemoveAds").gameObject;
		EventTriggerListener.Get(Button_RemoveAds).onClick = OnButtonClick;
		refreshAdsBtn();
	}

	void OnButtonClick(GameObject go)
	{
		if (go == Button_RemoveAds)
		{
			GameObject m_popup = Instantiate(m_RemoveAds, Vector2.zero, Quaternion.identity);
			m_popup.GetComponent<RemoveAds>().SetShopManager(this);
		}
	}

	public void refreshAdsBtn()
	{
		Button_RemoveAds.SetActive(M_GameData.GetIsPlayAds());
	}
}
