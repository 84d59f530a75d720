/*
 * Like CanvasAdjust, but resizes the "Scaler" child instead: width 1536, height 2730 times
 * (height/width)/(1920/1080), so 1080x1920 gives 2730 and 1080x2400 gives 3412.5.
 */
using UnityEngine;

public class CanvasAdjust2 : MonoBehaviour {

	private Canvas m_canvas;
	private Transform m_Scaler;
	void Start () {
		m_canvas = GetComponent<Canvas>();
		m_canvas.renderMode = RenderMode.ScreenSpaceCamera ;
		m_canvas.worldCamera = Camera.main;
		try {
			m_Scaler = transform.FindChild ("Scaler");
		} catch {
				
		}
		if (m_Scaler != null) {
			RectTransform m_rect = m_Scaler.GetComponent<RectTransform> ();
			m_rect.sizeDelta = new Vector2 (1536, Screen.height * 1f / Screen.width / 1920f * 1080*2730);
		}
	}
}
