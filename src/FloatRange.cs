/// <summary>
/// A range of floats: its smallest value and its span.
/// </summary>
public struct FloatRange
{
	public float _min;
	public float _max;

	public FloatRange(float min, float max)
	{
		_min = min;
		_max = max;
	}

	public float Dis
	{
		get { return _max - _min; }
	}
}
