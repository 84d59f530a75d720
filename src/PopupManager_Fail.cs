/*
 * Loads build index 2 on retry, otherwise build index 1.
 */
using UnityEngine;

public class PopupManager_Fail : MonoBehaviour
{
	// 重试回到关卡，否则回到地图
	public void LoadLevelSence(bool isRetry)
	{
		Application.LoadLevel(isRetry ? 2 : 1);
	}
}
