using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level popup of the map: it shows the level, and Play opens the loading overlay, which
/// calls LoadLevelSence back to load the level scene.
/// </summary>
public class PopupManager : MonoBehaviour
{
	GameObject Button_Play;

	public void InitLevel(int level)
	{
		M_GameData.setMapLevel(level);
		Transform m_transform = transform.FindChild("Scaler");
		m_transform.FindChild("Text_Level").GetComponent<Text>().text = "Level " + level;
		Button_Play = m_transform.FindChild("Button_Play").gameObject;
		EventTriggerListener.Get(Button_Play).onClick = OnButtonClick;
	}

	void OnButtonClick(GameObject go)
	{
		if (go == Button_Play)
		{
			FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_UI_PushButton);
			GameObject m_loading = Instantiate(MapSource.Instance.m_LoadingCanvas, Vector2.zero, Quaternion.identity);
			LoadingManager m_loadingManager = m_loading.GetComponent<LoadingManager>();
			m_loadingManager.m_popupManager = this;
			m_loadingManager.startLoading(M_LoadingSence.LoadingFromMap, -1);
		}
	}

	public void LoadLevelSence()
	{
		Application.LoadLevel(2);
	}
}
