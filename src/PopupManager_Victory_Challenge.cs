/*
 * Loads the scene at build index 1 from the challenge victory popup.
 */
using UnityEngine;

public class PopupManager_Victory_Challenge : MonoBehaviour
{
	public void LoadLevelSence()
	{
		Application.LoadLevel(1);
	}
}
