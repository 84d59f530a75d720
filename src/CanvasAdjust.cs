/*
 * Sets the canvas to camera space on the main camera and scales an optional "Scaler" child by
 * (height/width)/(1920/1080); for example, 1080x2400 gives 1.25.
 */
using UnityEngine;

public class CanvasAdjust : MonoBehaviour {

	private Canvas m_canvas;
	private Transform m_Scaler2;
	private Transform m_Scaler;
	void Start () {
		m_canvas = GetComponent<Canvas>();
		m_canvas.renderMode = RenderMode.ScreenSpaceCamera ;
		m_canvas.worldCamera = Camera.main;
		try {

			m_Scaler = transform.FindChild ("Scaler");
		} catch {
				
		}
		if(m_Scaler!=null)
			m_Scaler.localScale = Vector3.one*(Screen.height*1f/Screen.width/1920f*1080);
		
	}
}
