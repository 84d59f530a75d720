/*
 * Loads the scene at build index 2 when LoadLevelSence is called.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
	public void LoadLevelSence()
	{
		Application.LoadLevel(2);
	}
}
