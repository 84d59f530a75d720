/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
public class Glb<T> where T : new()
{
	static T _inst;

	public static T Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new T();
			}
			return _inst;
		}
	}
}
