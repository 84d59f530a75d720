/*
 * Loads the scene at build index 1 when LoadLevelSence is called.
 */
using UnityEngine;

public class ExitLevelManager : MonoBehaviour
{
	public void LoadLevelSence()
	{
		Application.LoadLevel(1);
	}
}
