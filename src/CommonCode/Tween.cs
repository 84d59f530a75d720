using UnityEngine;

namespace CommonCode
{
	/// <summary>
	/// The game's own tween component: it plays once over _duration from its Start or when it is
	/// replayed. This one bounces the object's scale.
	/// </summary>
	public class Tween : MonoBehaviour
	{
		[SerializeField]
		protected float _duration = 0.3f;
		[SerializeField]
		float _punch = 0.2f;

		float _time;
		bool _playing;
		Vector3 _scale;

		void Start()
		{
			replay();
		}

		public void replay()
		{
			if (!_playing)
			{
				_scale = transform.localScale;
			}
			_time = 0;
			_playing = true;
			apply(0);
		}

		void Update()
		{
			if (!_playing)
			{
				return;
			}
			_time += Time.deltaTime;
			float t = _duration > 0 ? System.Math.Min(1, _time / _duration) : 1;
			apply(t);
			_playing = t < 1;
		}

		protected virtual void apply(float t)
		{
			transform.localScale = _scale * (1 + _punch * (float)System.Math.Sin(t * Mathf.PI));
		}
	}
}
