/*
 * Fades a map background and its curtain in and out as the map scrolls through a range [from, to).
 * Over the first half change distance both fade in together and are moved to the front. In the
 * middle both are opaque. Over the last half distance the background stays opaque while the
 * curtain fades out.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

[Serializable]
public class MapStyle_Fade
{
	Graphic _bg;
	Graphic _curtain;
	float _from;
	float _to;

	float _fadeInEnd;
	float _fadeOutStart;

	Color _rColor = new Color(1, 1, 1, 1);
	Color _rColor1 = new Color(1, 1, 1, 1);

	public MapStyle_Fade( Graphic bg , Graphic curtain , float from , float to )
	{
		_bg = bg;
		_curtain = curtain;
		_from = from;
		_to = to;

		_fadeInEnd = _from + MainMapManager.rChangeDis*0.5f;
		_fadeOutStart = _to - MainMapManager.rChangeDis*0.5f;
	}

	public float rBorder
	{
		get{ return _fadeOutStart;}
	}

	public bool isActive( float scrollY )
	{
		if (scrollY<_from || scrollY >= _to)
			return false;

		return true;
	}

	public Graphic rBg
	{
		get{ return _bg; }
	}
	public Graphic rCurtain
	{
		get{ return _curtain; }
	}

	public void update ( float scrollY ) 
	{
		if (!isActive( scrollY ))
			return;

		float value = 0;

		if (scrollY < _fadeInEnd)
		{
			// Example: from 0, rChangeDis 1000, scrollY 250 gives alpha 250 / 500 = 0.5.
			value = (scrollY - _from) / ( MainMapManager.rChangeDis*0.5f );

			_bg.transform.SetAsLastSibling();
			_curtain.transform.SetAsLastSibling();

			_rColor.a = value;
			_rColor1.a = value;
			_bg.color = _rColor;
			_curtain.color = _rColor1;
		}
		else if (scrollY > _fadeOutStart)
		{
			_rColor.a = 1;
			_rColor1.a = 1-(scrollY-_fadeOutStart) / ( MainMapManager.rChangeDis*0.5f );
			_bg.color = _rColor;
			_curtain.color = _rColor1;
		}
		else
		{
			_rColor.a = 1;
			_rColor1.a = 1;
			_bg.color = _rColor;
			_curtain.color = _rColor1;
		}
	}
}
