/*
 * Animates a floating score number that pops in, punches, rises and then returns itself to the
 * PoolMaster pool. Start caches the score object and plays the animation. setScore tints two color
 * tweens with a base color and writes the number. An object named "ScoreShow(Clone)" is its own
 * score object and ignores setScore; any other object uses its child "Score".
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using CommonCode;

public class ScoreShowManager : MonoBehaviour {

	private GameObject m_go;
	private GameObject m_goP;
	private Transform m_transform;
	[SerializeField]
	private TweenColor_uGui _tween;
	[SerializeField]
	private TweenColor_uGui _tweenOut;

	void Start () {
		m_goP = gameObject;
		if (gameObject.name == "ScoreShow(Clone)") {
			m_go = gameObject;
		} else {
			m_go = transform.FindChild ("Score").gameObject;
		}
		m_transform = transform;
		ShowScore();
	}

	public void setScore(int Count,Color baseColor = default(Color)){
		if (gameObject.name == "ScoreShow(Clone)") {
		} else {
			Color from = _tween.rwFrom;
			Color to = _tween.rwTo;
			Common_Expand.parseWithoutA(baseColor,ref from);
			Common_Expand.parseWithoutA(baseColor,ref to);

			_tween.rwFrom = from;
			_tween.rwTo = to;
			_tween.replay();

			Color from_= _tweenOut.rwFrom;
			Color to_= _tweenOut.rwTo;
			Common_Expand.parseWithoutA(baseColor,ref from_);
			Common_Expand.parseWithoutA(baseColor,ref to_);

			_tweenOut.rwFrom = from_;
			_tweenOut.rwTo = to_;
			_tweenOut.replay();

			transform.FindChild("Score").GetComponent<Text>().text = Count.ToString();
		}
	}

	public void ShowScore () {
		float Timer_ = 0f;
		// When called before Start has set m_go, ShowScore looks up the child "Score" itself.
		if (m_go == null) {
			m_go = transform.FindChild ("Score").gameObject;
			transform.FindChild ("Score").localPosition = Vector2.zero;
			m_transform = transform;
		} 
		m_go.transform.localPosition = Vector2.zero;
		m_go.transform.localScale = Vector2.one * 1.6f;

		// Scales in from 0.2 up to the 1.6 just set, while rising to y 20 over 0.2 s.
		m_go.transform.DOScale(0.2f,0.2f).From().SetEase(Ease.OutExpo);
		m_go.transform.DOLocalMoveY(20f,0.2f).SetEase(Ease.OutExpo);

		// Timer_ tweens act only as delays: the punch starts after 0.22 s, and the rise to y 320
		// starts 0.35 s later.
		DOTween.To(()=>Timer_,x=>Timer_=x,1,0.22f).OnComplete(()=>
			{
				m_go.transform.DOPunchScale(new Vector3(1.3f,0.8f,1f),0.3f,10,1).SetEase(Ease.OutExpo);
				Timer_ = 0f;
				DOTween.To(()=>Timer_,x=>Timer_=x,1,0.35f).OnComplete(()=>
					{
						m_go.transform.DOLocalMoveY(320f,0.5f).SetEase(Ease.OutExpo);
						Timer_ = 0f;
						DOTween.To(()=>Timer_,x=>Timer_=x,1,0.35f).OnComplete(()=>
							{
								// The object goes back to the pool about 0.92 seconds after the
								// start, while its rise still runs, so that tween is killed first.
								m_go.transform.DOKill();
								PoolMaster.GetInstance().DespawnItem(m_transform);
							}
						);
					}
				);
			}
		);
	}
}
