/*
 * Shows frames per second on a Text on the same object, averaged over windows of f_UpdateInterval
 * real seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPS : MonoBehaviour {
	public  float f_UpdateInterval = 0.5f;
	private float f_LastInterval;
	private int i_Frames = 0;
	private float f_Fps;
	Text m_text;
	void Start() 
	{
		f_LastInterval = Time.realtimeSinceStartup;
		i_Frames = 0;
		m_text = GetComponent<Text> ();
	}
	void Update() 
	{
		i_Frames++;
		if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval) 
		{
			// Example: 31 frames over 0.52 s gives 59.62; the text shows 0.00 until the first
			// window closes.
			f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
			i_Frames = 0;
			f_LastInterval = Time.realtimeSinceStartup;
		}
		m_text.text = "FPS:"+ f_Fps.ToString("f2");
	}
}
