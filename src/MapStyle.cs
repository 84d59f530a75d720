using System;
using UnityEngine.UI;

/// <summary>
/// A background style of the map, shown between two scroll distances.
/// </summary>
[Serializable]
public class MapStyle
{
	public Graphic _bg;
	public Graphic _curtain;
	public float _from;
	public float _to;
}
