/*
 * Shows a Spine-animated gold pack on the map, with a minutes:seconds countdown drawn in a
 * TextMesh. While isTimeOut is false and MainMapManager._inst exists, Update reads the remaining
 * seconds from M_GameData every frame. When that value reaches zero, it plays "TC2", reports the
 * timeout through GoldPackOut(true), fades the timer out and deactivates the object. GoldPackGet
 * is the collect path: it plays "TC" and reports GoldPackOut(false), and the Spine End callback
 * deactivates the object once "TC" ends. Both paths set isTimeOut to stop the per-frame countdown,
 * and the TimeLeft setter clears it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;

public class GoldPack : MonoBehaviour {
	
	[SerializeField]
	private SkeletonAnimation _ani;

	[SerializeField]
	private TextMesh m_Timer;

	private Transform _trans;
	[SerializeField]
	private MeshRenderer _render;
	[HideInInspector]public bool isTimeOut;// 角标消失与否控制

	void Awake ()
	{
		if(_ani == null)
		{
			_ani = GetComponent<SkeletonAnimation>();
		}
		_trans = transform;
		// _calFactor is static, so only the first instance to wake computes it; -1 marks it as not
		// yet set.
		if(_calFactor < 0)
		{
			_calFactor = 1f / Vals.Inst._mapImgScaleRange.Dis;// 根据地图缩放值计算修正系数
		}
	}

	public Transform rTrans
	{
		get{
			return _trans;
		}
	}

	public Spine.AnimationState rState
	{
		get{
			return _ani.state;
		}
	}

	public Map_BgCloud wLastStand{set{_lastStand = value;}}
	private Map_BgCloud _lastStand;


	

	int Minutes = 0;
	int Seconds = 0;
	int timeLeft = M_GameData.GoldPackTime - 1;
	/// <summary>
	/// Re-arms the countdown and copies the pack's sorting order to the timer text; each call moves
	/// the timer another 0.5 units along negative z.
	/// </summary>
	public int TimeLeft{set{isTimeOut = false;timeLeft = value; m_Timer.GetComponent<MeshRenderer>().sortingOrder = _render.sortingOrder; m_Timer.transform.localPosition += new Vector3(0,0,-0.5f);
			
		}}
	string timerStr = string.Empty;

	IEnumerator TimerStart()
	{
		while(timeLeft>0)
		{
			Minutes = timeLeft / 60;
			Seconds = timeLeft % 60;
			timerStr = (Minutes<10?"0":string.Empty) + Minutes.ToString() + ":" + (Seconds<10?"0":string.Empty) + Seconds.ToString();
			m_Timer.text = timerStr;
			yield return new WaitForSeconds(1);
			timeLeft --;
		}
		m_Timer.text = "00:00";
		rState.SetAnimation(0,"TC2",false);
		 M_GameData.GoldPackOut(true);
		DOTween.To(()=>m_Timer.color,x=>m_Timer.color = x,new Color(253/255f,131/255f,71/255f,0),0.34f).OnComplete(()=>
			{
				gameObject.SetActive(false);
			}
		);
	}

	void Update () {
        if (MainMapManager._inst == null)
        {
            return;
        }
		if(isTimeOut == false)
		{
			if(m_Timer.color.a == 0)
			{
				DOTween.To(()=>m_Timer.color,x=>m_Timer.color = x,new Color(253/255f,131/255f,71/255f,1),0.5f);
			}
			timeLeft = M_GameData.GetGoldPackLeftTime();
			Minutes = timeLeft / 60;
			Seconds = timeLeft % 60;
			// Both parts are zero-padded, so 125 seconds gives 2 and 5, shown as "02:05".
			timerStr = (Minutes<10?"0":string.Empty) + Minutes.ToString() + ":" + (Seconds<10?"0":string.Empty) + Seconds.ToString();
			m_Timer.text = timerStr;
			if(timeLeft == 0)
			{
				isTimeOut = true;
				m_Timer.text = "00:00";
				rState.SetAnimation(0,"TC2",false);
				 M_GameData.GoldPackOut(true);
				DOTween.To(()=>m_Timer.color,x=>m_Timer.color = x,new Color(253/255f,131/255f,71/255f,0),0.34f).OnComplete(()=>
					{
						gameObject.SetActive(false);
					}
				);
			}
		}
	}

	public void GoldPackGet()
	{
		isTimeOut = true;
		rState.SetAnimation(0,"TC",false);
		rState.End+=rState_End;
		 M_GameData.GoldPackOut(false);
		DOTween.To(()=>m_Timer.color,x=>m_Timer.color = x,new Color(253/255f,131/255f,71/255f,0),0.34f);

	}

	/// <summary>
	/// Only the end of "TC" deactivates the pack; the ends of other animations on the track are
	/// ignored.
	/// </summary>
	void rState_End (Spine.AnimationState state, int trackIndex)
	{
		if(state.GetCurrent(trackIndex).ToString() == "TC"){
			gameObject.SetActive(false);
		}
	}

	public void ShowGoldPackAgain()
	{
		rState.AddAnimation(0,"RC",false,0);
	}



  
	private static double _calFactor = -1;

	public void refreshTextLayer()
	{
		m_Timer.GetComponent<MeshRenderer>().sortingOrder = _render.sortingOrder;
	}
}
