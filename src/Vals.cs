/*
 * Holds default tuning values for the map and levels in public instance fields, beside one static
 * counter.
 */
using UnityEngine;

/// <summary>
/// Tuning values of the map and the levels.
/// </summary>
public class Vals : Glb<Vals>
{
	/// <summary>
	/// Static, so one count is shared by all instances rather than stored per object.
	/// </summary>
	public static int _menuClickTimes = 0;

	public int _totalLevelCount = 390;

	// 卡车停靠的关卡：礼物、金币、特惠
	public int _giftStartLevel = 4;
	public int _giftGoldLevel = 8;
	public int _spOfferLevel = 12;

	public float _changeSceneAniScale = 0.7f;
	public float _mapScrollSpeed = 1f;
	public float _adsVideoAwardDelay = 1f;
	public bool _clearSave = false;

	public FloatRange _mapImgScale = new FloatRange(0.6f, 1f);
	public FloatRange _mapImgScaleRange = new FloatRange(0.6f, 1f);

	public Rect _adIconRect = new Rect(20, 300, 180, 180);
}
