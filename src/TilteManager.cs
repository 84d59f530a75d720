/*
 * Loads the scene with build index 1 when LoadLevelSence is called.
 */
using UnityEngine;

public class TilteManager : MonoBehaviour
{
	public void LoadLevelSence()
	{
		Application.LoadLevel(1);
	}
}
