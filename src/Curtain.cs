/*
 * Rescales this object once at start to fit the screen's aspect ratio, measured against a 1080 by
 * 1920 portrait layout.
 */
using UnityEngine;

public class Curtain : MonoBehaviour {

	void Start () {
		Vector2 tempLocalScale = transform.localScale;
		float factor = Screen.width * 1.0f / Screen.height;
		tempLocalScale.x *=factor / 0.5625f;
		if(factor > 0.62f)
		{
			tempLocalScale.x /= (factor / 0.62f);
		}
		tempLocalScale.y = tempLocalScale.y / (Screen.height/1920f / (Screen.width / 1080f));

		transform.localScale = tempLocalScale;

	}

}
