using UnityEngine;

/// <summary>
/// The victory popup; _inst is set while it is open.
/// </summary>
public class PopupManager_Victory : MonoBehaviour
{
	public static PopupManager_Victory _inst;

	void Awake()
	{
		_inst = this;
	}

	// 重玩回到关卡，否则回到地图
	public void LoadLevelSence(bool isReplay)
	{
		Application.LoadLevel(isReplay ? 2 : 1);
	}
}
