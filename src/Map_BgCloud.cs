using UnityEngine;

/// <summary>
/// A cloud of the map's background, shown only while it is near the screen.
/// </summary>
public class Map_BgCloud : MonoBehaviour
{
	public void CheckActive()
	{
		gameObject.SetActive(Mathf.Abs((int)transform.position.y) < Screen.height);
	}
}
