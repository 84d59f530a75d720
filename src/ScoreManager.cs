/*
 * Keeps the scene's score manager in Instance and spawns copies of the star-light prefab when
 * asked.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public static ScoreManager Instance;

	[SerializeField]
	GameObject m_StarLight;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Spawns the star-lighting effect.
	/// </summary>
	public GameObject LightingAUIStar(Vector3 pos, Quaternion rot)
	{
		return Instantiate(m_StarLight, pos, rot);
	}
}
