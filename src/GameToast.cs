/*
 * Shows a text line and makes a mesh renderer's _cColor tint follow a CanvasGroup's alpha. SetText
 * hides the renderer and sets the text. It then starts a coroutine that shows the renderer a frame
 * later and copies the group's alpha into the tint every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class GameToast : MonoBehaviour {

	[SerializeField]
	private Text			m_text                = null;
	[SerializeField]
	private CanvasGroup		_chaseAlpha			  = null;
	[SerializeField]
	private MeshRenderer	_heroRender           = null;
	[SerializeField]
	private SkeletonAnimation _HeroAnim			  = null;

	public void SetText(string text) {

		_heroRender.gameObject.SetActive(false);

		m_text.text = text;

		_heroRender.material.SetColor("_cColor", Color.white);

		StartCoroutine(coHeroColor(_chaseAlpha));
	}

	IEnumerator coHeroColor(CanvasGroup graph) {

		yield return null;

		_heroRender.gameObject.SetActive(true);

		_heroRender.material.SetColor("_cColor", Color.clear);

		Color m_color = Color.white;

		while(true) {

			float val = graph.alpha;

			// All four channels take the alpha, so at 0.5 the tint is (0.5, 0.5, 0.5, 0.5) and the
			// mesh darkens as it fades.
			m_color.r = m_color.g = m_color.b = m_color.a = val;
			_heroRender.material.SetColor("_cColor", m_color);

			yield return null;

		}
        
		
	}

	public void ui_destroy() {
		Destroy(gameObject);
	}
}
