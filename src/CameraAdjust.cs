/*
 * Divides the main camera's orthographic size by aspect/0.5625, then grows it by aspect/0.62 when
 * aspect exceeds 0.62.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour {
	void Awake () {		
		float m_ratio = Screen.width * 1.0f / Screen.height;
		Camera.main.orthographicSize /= m_ratio / 0.5625f;
		if(m_ratio>0.62f)
			Camera.main.orthographicSize*=m_ratio/0.62f;
	}
}
