using UnityEngine;

/// <summary>
/// A gift pack standing on the map.
/// </summary>
public class PackInMap : MonoBehaviour
{
	public void ClosePack()
	{
		gameObject.SetActive(false);
	}
}
