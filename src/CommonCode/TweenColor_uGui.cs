using UnityEngine;
using UnityEngine.UI;

namespace CommonCode
{
	/// <summary>
	/// Tweens a uGUI graphic's colour from rwFrom to rwTo.
	/// </summary>
	public class TweenColor_uGui : Tween
	{
		[SerializeField]
		Color _from = Color.white;
		[SerializeField]
		Color _to = Color.white;

		public Color rwFrom
		{
			get { return _from; }
			set { _from = value; }
		}

		public Color rwTo
		{
			get { return _to; }
			set { _to = value; }
		}

		protected override void apply(float t)
		{
			GetComponent<Graphic>().color = _from + (_to - _from) * t;
		}
	}
}
