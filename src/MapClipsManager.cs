/*
 * Scrolls a long level map using only three recycled 1000-high sections under one scroll content
 * rect, sized from saved progress. Start places the sections, the player, backgrounds and clouds.
 * Each frame, Update moves a section from one end to the other when the view passes it, shifts the
 * top and bottom pivots, snaps the view to a section edge when idle, and fades backgrounds and
 * turns clouds, sun and moon by scroll height. Level lookups treat each section as three levels.
 * Sorting orders are reapplied whenever sections change parent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening.Core;
using System;

public class MapClipsManager : MonoBehaviour
{

	[SerializeField]
	Transform[] mapContainers;
	[SerializeField]
	RectTransform[] mapClips;

	[SerializeField]
	RectTransform m_mapRectTrans;
	[SerializeField]
	ScrollRect m_ScrollRect;
	/// <summary>
	/// Main管理器
	/// </summary>
	[SerializeField]
	MainMapManager m_mainMapManager;
	[SerializeField]
	Transform Trans_NewCharector;

	[SerializeField]
	Transform CloudTrans;
	[SerializeField]
	Transform SunTrans;
	[SerializeField]
	Transform MoonTrans;
	[SerializeField]
	Transform PlayerTrans;
	[SerializeField]
	RectTransform[] cloudClips;

	//修饰云层随机角度
	float cloudOffsetAngleZ;

	/// <summary>
	/// Slots 0 to 2 hold the sections from bottom to top. Start adds a fourth key, clipCount, set
	/// to null, and Update uses it as a scratch slot while shifting the others. Section k of the
	/// map is always shown by mapClips[k % clipCount], because sections only ever move by 3000,
	/// which is three sections.
	/// </summary>
	Dictionary<int, RectTransform> m_mapClipLists = new Dictionary<int, RectTransform>();
	MeshRenderer GoldPackMesh;
	MeshRenderer TruckMesh;
	MeshRenderer PlayerMesh;

	/// <summary>
	/// Level that MoveTruck measures sections from. It moves on by one section, clipCount levels,
	/// each time the truck reaches the top slot.
	/// </summary>
	int truckStartLevel = 1;
	/// <summary>
	/// Zero-based level the player is drawn at on load. It is one less than stayLevel when a new
	/// level has just been opened, so PlayerMove can walk from it to stayLevel.
	/// </summary>
	int startLevel = 1;
	/// <summary>
	/// Zero-based saved progress, clamped to the level count.
	/// </summary>
	int stayLevel = 1;

	/// <summary>
	/// Number of recycled sections and also the number of levels per section.
	/// </summary>
	int clipCount = 3;

	bool isUp = false;
	bool isExchange = false;

	float pivotY = 0;
	float currentMapPosY = 0;

	[Header("左侧图片")]
	//普通
	[SerializeField]
	Sprite[] sprite_objs_B3;
	//山洞
	[SerializeField]
	Sprite[] sprite_objs_S3;
	//普通
	[SerializeField]
	Sprite[] sprite_objs_B2;
	//山洞
	[SerializeField]
	Sprite[] sprite_objs_S2;
	//普通
	[SerializeField]
	Sprite[] sprite_objs_B1;
	//山洞
	[SerializeField]
	Sprite[] sprite_objs_S1;
	public List<Sprite[]> m_SpriteList_objs_S = new List<Sprite[]>();
	public List<Sprite[]> m_SpriteList_objs_B = new List<Sprite[]>();

	[Header("背景底色")]
	[SerializeField]
	UnityEngine.UI.Image map_bg_down;
	[SerializeField]
	UnityEngine.UI.Image map_bg_up;
	[SerializeField]
	Sprite[] Sprite_bgs;

	[SerializeField]
	CanvasGroup group_stars;

	[SerializeField]
	SpriteRenderer m_fbHeadBg;

	[SerializeField]
	SpriteRenderer m_fbHeadSprite;

	int posOffset = 0;
	int posY = 0;
	int mapIndex = 0;
	int mapGroupIndex = 0;

	bool isChange = false;
	/// <summary>
	/// Set while a scripted tween of the map content runs; it blocks the idle snap in Update.
	/// </summary>
	bool isMapMoving = false;
	bool isDraging = false;

	Color tempColor = Color.white;

	/// <summary>
	/// Index 0 of each list holds area 1 (B1, S1) and index 2 holds area 3.
	/// </summary>
	void Awake()
	{
		m_SpriteList_objs_B.Add(sprite_objs_B1);
		m_SpriteList_objs_B.Add(sprite_objs_B2);
		m_SpriteList_objs_B.Add(sprite_objs_B3);
		m_SpriteList_objs_S.Add(sprite_objs_S1);
		m_SpriteList_objs_S.Add(sprite_objs_S2);
		m_SpriteList_objs_S.Add(sprite_objs_S3);
	}

	void Start()
	{
		// The handlers forward drags to the ScrollRect and track isDraging, so the snap in Update
		// waits until the drag ends.
		m_ScrollRect.gameObject.onGui().dragStart += onScrollDragStart;
		m_ScrollRect.gameObject.onGui().dragEnd += onScrollDragEnd;

		//P整体关卡数量
		int levelTotal = Vals.Inst._totalLevelCount - 1;

		//关卡当前进度存储
		stayLevel = M_GameData.getLastLevel() - 1;
		if (stayLevel > levelTotal) stayLevel = levelTotal;
		if (stayLevel < 0) stayLevel = 0;

		//计算关卡area个数
		int areaLength = 10;
		if (M_Functions.IsTestMod)
		{
			areaLength = (levelTotal / 30 + 1) * 10;
		}
		else
		{
			// There are ten sections per 30 levels. The new-level flag is taken off so that a
			// just-opened level starting a new area does not lengthen the map yet. Example:
			// stayLevel 45 with no new level gives (45 / 30 + 1) * 10 = 20 sections and a content
			// height of (20 + 2) * 1000 = 22000.
			areaLength = ((stayLevel - M_Functions.BoolToInt(M_GameData.getIsOpenNewLevel())) / 30 + 1) * 10;
		}
		//设置线路长度以及结尾
		m_mapRectTrans.sizeDelta = new Vector2(0, (areaLength + 2) * 1000);
		//设置新人出场形象
		refreshNewCharectorAnim();
		//启动新人出场动画
		mapClips[(((stayLevel - M_Functions.BoolToInt(M_GameData.getIsOpenNewLevel())) / 30) + 1) * 10 % clipCount].GetComponent<MapClip>().SetNewCharectorIn(Trans_NewCharector);

		//设置关卡游标索引
		startLevel = stayLevel;
		if (M_GameData.getIsOpenNewLevel()) startLevel--;
		truckStartLevel = startLevel;
		// Section holding startLevel and the place inside it; startLevel 7 gives section 2 and
		// place 1.
		int clipIndex = startLevel / clipCount;
		int levelIndex = startLevel % clipCount;
		//计算关卡资源区间
		int translateIndex = clipIndex % clipCount;
		//设置关卡顺序
		for (int i = 0; i < clipCount; i++)
		{
			// Rotates the list so that slot 0 gets mapClips[clipIndex % 3]. For clipIndex 4, slots
			// 0, 1 and 2 get mapClips 1, 2 and 0, which matches the section-to-clip rule.
			int index = (i + translateIndex) % clipCount;
			m_mapClipLists.Add(i, mapClips[index]);
			m_mapClipLists[i].SetParent(mapContainers[i]);
		}
		//设置关卡位置以及方向
		m_mapClipLists.Add(clipCount, null);
		if (clipIndex > 0)
		{
			// The content moves down as the map scrolls up, so section clipIndex comes into view
			// at -clipIndex * 1000.
			m_mapRectTrans.anchoredPosition = new Vector2(0, -clipIndex * 1000);
			currentMapPosY = -clipIndex * 1000;
			//偏移关卡到观察位置
			for (int i = 0; i < clipCount; i++)
			{
				var clip = m_mapClipLists[i];
				// Section k sits at k * 1000 - 500, the same spacing Update keeps when it moves
				// sections by 3000.
				clip.anchoredPosition = Vector2.up * ((clipIndex + i) * 1000 - 500);
				// Sections face one way for three sections and turn 180 degrees for the next
				// three. (y + 500) % 6000 / 3000 is 0 for y = -500, 500 and 1500, and 1 for 2500,
				// 3500 and 4500.
				bool _isUp = (((int)clip.anchoredPosition.y + 500) % 6000 / 3000).IntToBool();
				clip.localRotation = Quaternion.Euler(0, 180 * _isUp.BoolToInt(), 0);
				clip.GetComponent<MapClip>().RefreshMapClip(_isUp);
			}
		}
		else
		{//重设为初始状态
			// Section 0 is in view, so the sections keep the positions they have in the scene.
			m_mapRectTrans.anchoredPosition = new Vector2(0, 0);
			for (int i = 0; i < clipCount; i++)
			{
				m_mapClipLists[i].GetComponent<MapClip>().RefreshMapClip(false);
			}
		}

		// These lookups must run before refreshAnimationLayer, which writes PlayerMesh without a
		// null check.
		PlayerMesh = PlayerTrans.FindChild("PlayerPos").FindChild("PlayerAnim").GetComponent<MeshRenderer>();
		TruckMesh = m_mainMapManager._giftTruck.GetComponent<MeshRenderer>();
		GoldPackMesh = m_mainMapManager.m_GoldPack.GetComponent<MeshRenderer>();

		// Slot 0 holds the player's section here because the list was rotated to start at
		// clipIndex.
		m_mapClipLists[0].GetComponent<MapClip>().PlayerStand(PlayerTrans, startLevel % clipCount);
		refreshAnimationLayer();

		#region 更新背景
		// mapIndex counts 1000-high steps, and each ten steps form a group that picks one of three
		// sprites. The lower image shows the current group in steps 0 to 4 and the next group from
		// step 5 on; the upper image always shows the current group. Example: posY 8300 gives
		// mapIndex 9, group 0, lower Sprite_bgs[1] and upper Sprite_bgs[0].
		posY = Mathf.RoundToInt(-currentMapPosY);
		mapIndex = (posY / 1000) + 1;
		mapGroupIndex = mapIndex / 10;

		map_bg_down.sprite = Sprite_bgs[(mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3];
		map_bg_up.sprite = Sprite_bgs[(mapGroupIndex) % 3];

		posOffset = 0;
		// In the last step of a group the upper image fades out as the view climbs. posY 8300
		// gives posOffset 700 and alpha 0.7, which falls toward 0 at 9000, where the group
		// changes.
		if (mapIndex % 10 == 9)
		{
			posOffset = 1000 - (posY % 1000);

			tempColor = map_bg_up.color;
			tempColor.a = 1f * posOffset / 1000f;
			map_bg_up.color = tempColor;

			// Stars go with the third background. They fade out with the upper image when leaving
			// it, and fade in when it is the lower image coming next.
			if (mapGroupIndex % 3 == 2)
			{
				group_stars.alpha = 1f * posOffset / 1000f;
			}
			else if ((mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3 == 2)
			{
				group_stars.alpha = 1f - 1f * posOffset / 1000f;
			}
		}
		else
		{
			map_bg_up.color = Color.white;
		}


		// Stars stay active only while either image uses the third background.
		if (mapGroupIndex % 3 == 2 || (mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3 == 2)
		{
			group_stars.gameObject.SetActive(true);
		}
		else
		{
			group_stars.gameObject.SetActive(false);
		}
		#endregion

		#region 震动云层
		Vector3 rotate = Vector3.zero;
		// This is the integer Random.Range, so the offset lies between -15 and 14 degrees. Update
		// adds it to the cloud ring's rotation every frame.
		cloudOffsetAngleZ = UnityEngine.Random.Range(-15, 15);
		for (int i = 0, length = cloudClips.Length; i < length; i++)
		{
			// Some clouds are hidden at random. The rest get a pivot about nine rect heights below
			// them, so their small random tilt swings them along a wide arc.
			if (100.RandomInt() < 30)
			{
				cloudClips[i].gameObject.SetActive(false);
			}
			else
			{
				cloudClips[i].pivot = new Vector2(0.5f, -9 * UnityEngine.Random.Range(0.95f, 1.02f));

				rotate = cloudClips[i].localRotation.eulerAngles;
				rotate.z += UnityEngine.Random.Range(-5, 5);
				cloudClips[i].localRotation = Quaternion.Euler(rotate);
			}
		}

		for (int i = 0; i < clipCount; i++)
		{
			// Sections shrink with height on screen. With a section's position plus the map offset
			// at -500 the scale is 1.1, at 500 it is 0.85, and at 1500 it is 0.6.
			m_mapClipLists[i].DOScale(Vector3.one * (1.1f - ((m_mapClipLists[i].anchoredPosition.y + currentMapPosY + 500) / 1000) * 0.25f), 0.1f);
		}
		#endregion


		// A profile picture, when one is returned, replaces the default head sprite.
		Sprite tempSprite = Glb<Aux_UnityAndroid>.Inst.GetPlayerFacebookPic();
		if (tempSprite != null)
		{
			Debug.Log("<<<<<<<<< 有facebook图片资源：" + tempSprite);
			m_fbHeadSprite.sprite = tempSprite;
			m_fbHeadSprite.transform.localScale = Vector2.one * 93f;
		}
	}

	void Update()
	{
		// isChange marks a frame in which sections were moved, so the star toggle below runs only
		// in such frames.
		isChange = false;

		currentMapPosY = m_mapRectTrans.anchoredPosition.y;

		// Moves the bottom section to the top once it is more than 1500 below the view. Example: a
		// section at 4500 with the map at -6100 gives -1600, so it moves to 7500 and the others
		// shift down one slot.
		if (m_mapClipLists[0].anchoredPosition.y + currentMapPosY < -1500)
		{
			m_mapClipLists[clipCount] = m_mapClipLists[0];
			m_mapClipLists[clipCount].anchoredPosition += Vector2.up * 3000;
			for (int i = 0; i < clipCount; i++)
			{
				m_mapClipLists[i] = m_mapClipLists[i + 1];
				m_mapClipLists[i].SetParent(mapContainers[i]);
			}
			for (int i = 0; i < clipCount; i++)
			{
				RectTransform clip = this.m_mapClipLists[i];
				// Scale and pivot tweens still running are killed so that none keeps acting on a
				// section after it changes place. The second RefreshMapClip argument is true only
				// for the new middle slot.
				clip.DOKill(false);
				bool _isUp = (((int)clip.anchoredPosition.y + 500) % 6000 / 3000).IntToBool();
				clip.localRotation = Quaternion.Euler(0, 180 * _isUp.BoolToInt(), 0);
				clip.GetComponent<MapClip>().RefreshMapClip(_isUp, i == 1);
			}
			// The new middle section eases its pivot back to zero because it may still carry the
			// bend that was set while it was the top. The tween starts after the kills above.
			m_mapClipLists[1].DOPivotY(0, 0.1f);

			refreshAnimationLayer();

			isChange = true;
		}
		else if (currentMapPosY < 0)
		{
			// This runs only when the view is above the start of the map. If the middle section is
			// more than 500 above the view, the view has moved down, so the top section is moved
			// to the bottom.
			if (m_mapClipLists[1].anchoredPosition.y + currentMapPosY > 500)
			{
				// Shifts slots up by one from the top and parks the old top section in the scratch
				// slot. The scratch slot itself is not reparented.
				for (int i = clipCount; i > 0; i--)
				{
					m_mapClipLists[i] = m_mapClipLists[i - 1];
					if (i < clipCount)
						m_mapClipLists[i].SetParent(mapContainers[i]);
				}
				m_mapClipLists[0] = m_mapClipLists[clipCount];
				m_mapClipLists[0].SetParent(mapContainers[0]);
				m_mapClipLists[0].anchoredPosition -= Vector2.up * 3000;
				// The new bottom section drops at once any pivot bend it carried as the top
				// section. The code below then sets slot 0's pivot from its world height.
				m_mapClipLists[0].pivot = new Vector2(0.5f, 0);
				for (int i = 0; i < clipCount; i++)
				{
					RectTransform clip = this.m_mapClipLists[i];
					clip.DOKill(false);
					bool _isUp = (((int)clip.anchoredPosition.y + 500) % 6000 / 3000).IntToBool();
					clip.localRotation = Quaternion.Euler(0, 180 * _isUp.BoolToInt(), 0);
					clip.GetComponent<MapClip>().RefreshMapClip(_isUp, i == 1);
				}

				refreshAnimationLayer();

				isChange = true;
			}
		}

		#region 旋转控制

		// Bends the top section by moving its pivot with its height d above the view. pivot = (d -
		// 1000) / 500, scaled by 0.3 when below zero and folded back past -0.15, plus (d - 500) /
		// 1000. Example: d 1500 gives 2, d 1000 gives 0.5, d 900 gives 0.34, and d 500 gives 0.
		pivotY = (m_mapClipLists[2].anchoredPosition.y + currentMapPosY - 1000) / 1000 * 2;
		if (pivotY < 0) pivotY = pivotY * 0.3f;
		if (pivotY < -0.15f) pivotY = -(pivotY + 0.3f);
		pivotY += (m_mapClipLists[2].anchoredPosition.y + currentMapPosY - 500) / 1000;
		m_mapClipLists[2].pivot = new Vector2(0.5f, pivotY);

		// The bottom section's pivot rises from 0 by 0.5 for every 1000 units its world y falls
		// below -1910.
		pivotY = -(m_mapClipLists[0].position.y + 1910) / 1000 * 0.5f;
		if (pivotY < 0) pivotY = 0;
		m_mapClipLists[0].pivot = new Vector2(0.5f, pivotY);

		#region 线路归正
		// The snap also needs the truck to be idle and the content height plus its offset to be at
		// least 2500, so it never acts among the last sections of the map.
		if (!isDraging && !isMapMoving && !m_mainMapManager.IfIsTruckMoving()
			//判读是否线路需要归正
			&& (m_mapRectTrans.anchoredPosition.y + m_mapRectTrans.sizeDelta.y) >= 2500
			// The map only snaps when the middle section is within 450 of the view; it then tweens
			// to the nearer edge of that section, 500 above or below. Otherwise the rest of Update
			// still runs.
			&& (m_mapRectTrans.anchoredPosition.y + m_mapClipLists[1].anchoredPosition.y) >= -450 && (m_mapRectTrans.anchoredPosition.y + m_mapClipLists[1].anchoredPosition.y) <= 450)
		{
			isMapMoving = true;
			// Both targets, ±500, lie outside the ±450 window, so the snap does not trigger again
			// once the tween ends.
			if (m_mapRectTrans.anchoredPosition.y > -m_mapClipLists[1].anchoredPosition.y)
			{
				m_mapRectTrans.DOKill(false);
				m_mapRectTrans.DOAnchorPosY(-m_mapClipLists[1].anchoredPosition.y + 500, 1, false).OnComplete(() =>
				{
					isMapMoving = false;
				});
			}
			else
			{
				m_mapRectTrans.DOKill(false);
				m_mapRectTrans.DOAnchorPosY(-m_mapClipLists[1].anchoredPosition.y - 500, 1, false).OnComplete(() =>
				{
					isMapMoving = false;
				});
			}
		}
		#endregion
		#endregion

		#region 背景旋转过渡
		// Same background logic as in Start, run every frame; only star activation waits for
		// isChange.
		posY = Mathf.RoundToInt(-currentMapPosY);
		mapIndex = (posY / 1000) + 1;
		mapGroupIndex = mapIndex / 10;

		map_bg_down.sprite = Sprite_bgs[(mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3];
		map_bg_up.sprite = Sprite_bgs[(mapGroupIndex) % 3];

		posOffset = 0;
		if (mapIndex % 10 == 9)
		{
			posOffset = 1000 - (posY % 1000);

			tempColor = map_bg_up.color;
			tempColor.a = 1f * posOffset / 1000f;
			map_bg_up.color = tempColor;

			if (mapGroupIndex % 3 == 2)
			{
				group_stars.alpha = 1f * posOffset / 1000f;
			}
			else if ((mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3 == 2)
			{
				group_stars.alpha = 1f - 1f * posOffset / 1000f;
			}
		}
		else
		{
			map_bg_up.color = Color.white;
		}

		if (isChange)
		{
			if (mapGroupIndex % 3 == 2 || (mapGroupIndex + 1 - (mapIndex % 10 < 5).BoolToInt()) % 3 == 2)
			{
				group_stars.gameObject.SetActive(true);
			}
			else
			{
				group_stars.gameObject.SetActive(false);
			}
		}

		#endregion

		#region 云层旋转控制
		// Clouds turn one degree per 30 units scrolled, using integer division. The sun turns
		// 0.012 degrees per unit and the moon 0.006.
		CloudTrans.localRotation = Quaternion.Euler(0, 0, -posY / 30 + cloudOffsetAngleZ);
		SunTrans.localRotation = Quaternion.Euler(0, 0, -posY * 0.012f + 160);
		MoonTrans.localRotation = Quaternion.Euler(0, 0, -posY * 0.006f);

		for (int i = 0; i < clipCount; i++)
		{
			m_mapClipLists[i].DOScale(Vector3.one * (1.1f - ((m_mapClipLists[i].anchoredPosition.y + currentMapPosY + 500) / 1000) * 0.25f), 0.1f);
		}
		#endregion

	}


	void onScrollDragStart(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (m_ScrollRect == null) return;

		m_ScrollRect.OnBeginDrag(eventData);

		// Stops any scripted move so the finger takes over. A killed DOTween tween does not fire
		// OnComplete, so isMapMoving is cleared here to let the snap run after release.
		m_mapRectTrans.DOKill(false);
		isMapMoving = false;
		isDraging = true;
	}

	void onScrollDragEnd(GameObject sender, UnityEngine.EventSystems.PointerEventData eventData)
	{
		// An end with no matching start is ignored.
		if (m_ScrollRect == null || !isDraging) return;

		m_ScrollRect.OnEndDrag(eventData);

		isDraging = false;
	}



	/// <summary>
	/// Advances the player from startLevel to stayLevel. The section holding the player is the one
	/// flagged isPlayerStay; if none is flagged, slots 0 and 1 are used.
	/// </summary>
	public void PlayerMove()
	{
		var clip = m_mapClipLists[0].GetComponent<MapClip>();
		var m_clipNext = m_mapClipLists[1].GetComponent<MapClip>();
		for (int i = 0; i < clipCount; i++)
		{
			if (m_mapClipLists[i].GetComponent<MapClip>().isPlayerStay)
			{
				clip = m_mapClipLists[i].GetComponent<MapClip>();
				m_clipNext = m_mapClipLists[(i + 1) % clipCount].GetComponent<MapClip>();
				break;
			}
		}

		// If the new level lies in another section, the player walks out into the next section
		// while the map scrolls up. Otherwise the player moves between places in the current
		// section, for example from 7 % 3 = 1 to 8 % 3 = 2.
		if ((stayLevel / clipCount) != (startLevel / clipCount))
		{
			clip.PlayerOut(PlayerTrans, () =>
			{
				m_clipNext.PlayerIn(PlayerTrans);
				refreshAnimationLayer();
			});
			isMapMoving = true;
			m_mapRectTrans.DOKill(false);
			// The target brings the next section into view; for startLevel 7 it is -(2 * 1000) -
			// 1001 = -3001.
			m_mapRectTrans.DOAnchorPosY(-(startLevel / clipCount) * 1000 - 1001, 1.5f, false).SetEase(Ease.OutSine).OnComplete(() =>
			{
				isMapMoving = false;
			});
		}
		else
		{
			clip.PlayerMove(PlayerTrans, startLevel % clipCount, stayLevel % clipCount);
		}
	}

	public void ShowTruck(int level)
	{
		// The level's section offset from the player's section picks the list slot. Level 10 with
		// startLevel 6 gives 9 / 3 - 6 / 3 = 1, so slot 1, place 9 % 3 = 0.
		int moveClipIndex = ((level - 1) / clipCount) - (startLevel / clipCount);
		m_mapClipLists[(moveClipIndex) % clipCount].GetComponent<MapClip>().TruckStand((level - 1) % clipCount);
	}

	public void MoveTruck(int level, int StartIndex, int EndIndex, System.Action callBack)
	{
		// The offset is measured from truckStartLevel, and the map follows the truck over its move
		// time. Example: truckStartLevel 6 and level 13 give 12 / 3 - 6 / 3 = 2, the top slot, so
		// the map tweens to -3001 and truckStartLevel becomes 9.
		int moveClipIndex = ((level - 1) / clipCount) - (truckStartLevel / clipCount);
		float moveTime = m_mapClipLists[(moveClipIndex) % clipCount].GetComponent<MapClip>().TruckMove(StartIndex, EndIndex, callBack);
		if (moveClipIndex % clipCount > 1)
		{
			m_mapRectTrans.DOKill(false);
			m_mapRectTrans.DOAnchorPosY(-(truckStartLevel / clipCount) * 1000 - 1001, moveTime, false).SetEase(Ease.OutSine);
			truckStartLevel += clipCount;
		}
	}

	int GoldPackLevel;
	public void ShowGoldPack(int level, bool isNew)
	{
		GoldPackLevel = level;
		int moveClipIndex = ((level - 1) / clipCount) - (startLevel / clipCount);
		m_mapClipLists[(moveClipIndex) % clipCount].GetComponent<MapClip>().ShowGoldPack(level - 1, isNew);
		refreshAnimationLayer();
	}

	/// <summary>
	/// Sorting orders are set relative to a Canvas found higher up each mesh's parent chain.
	/// Sections change containers when reordered, so this runs again after each reorder and after
	/// the player changes section. Offsets: player +2, profile frame +3, picture +4, truck +1, gold
	/// pack +4.
	/// </summary>
	void refreshAnimationLayer()
	{
		PlayerMesh.sortingOrder = PlayerTrans.parent.parent.parent.parent.GetComponent<Canvas>().sortingOrder + 2;

		//facebook头像层级
		m_fbHeadBg.sortingOrder = PlayerMesh.sortingOrder + 1;
		m_fbHeadSprite.sortingOrder = PlayerMesh.sortingOrder + 2;

		if (TruckMesh != null)
		{
			TruckMesh.sortingOrder = TruckMesh.transform.parent.parent.parent.parent.GetComponent<Canvas>().sortingOrder + 1;
		}

		if (GoldPackMesh != null)
		{
			GoldPackMesh.sortingOrder = GoldPackMesh.transform.parent.parent.parent.parent.GetComponent<Canvas>().sortingOrder + 4;
			m_mainMapManager.m_GoldPack.refreshTextLayer();
		}

		if (Trans_NewCharector != null)
		{
			Trans_NewCharector.GetComponentInChildren<MeshRenderer>(true).sortingOrder = Trans_NewCharector.parent.parent.GetComponent<Canvas>().sortingOrder + 1;
		}

	}

	public float ReBackToPlayerPos()
	{
		// Number of whole sections between the view and the player's section, above or below it;
		// each one adds 1.2 s to the return tween, and that duration is also what the method
		// returns.
		int moveCount = Mathf.Abs(Mathf.RoundToInt(m_mapRectTrans.anchoredPosition.y / 1000 + (startLevel / clipCount)));
		Debug.Log(moveCount + "/" + (startLevel / clipCount));
		if (moveCount != 0)
		{
			isMapMoving = true;
			m_mapRectTrans.DOKill(false);
			// The view lands 600 below the start of the player's section. Example: startLevel 6
			// with the view at -5200 gives 3 sections, a 3.6 s tween to -2600.
			m_mapRectTrans.DOAnchorPosY(-(startLevel / clipCount) * 1000 - 600, moveCount * 1.2f, false).SetEase(Ease.InSine).OnComplete(() =>
			{
				isMapMoving = false;
			});
		}
		return (moveCount * 1.2f);
	}

	public Vector3 GetLevelPos(int level)
	{
		// Same section-to-slot mapping as ShowTruck.
		int moveClipIndex = ((level - 1) / clipCount) - (startLevel / clipCount);
		return m_mapClipLists[(moveClipIndex) % clipCount].GetComponent<MapClip>().GetLevelPos(level - 1);
	}

	public void UnlockNewMaps()
	{

		// Callback given to each section's unlock. It rereads saved progress and rebuilds the map
		// length, the new-character placement and each section's orientation. Unlike Start, it
		// does not subtract the new-level flag.
		System.Action _action = () =>
		{
			//更新当前等级状态
			//关卡当前进度存储
			int levelTotal = Vals.Inst._totalLevelCount - 1;
			stayLevel = M_GameData.getLastLevel() - 1;
			if (stayLevel > levelTotal) stayLevel = levelTotal;
			if (stayLevel < 0) stayLevel = 0;

			int areaLength = 10;
			//测试代码 Test
			if (M_Functions.IsTestMod)
			{
				areaLength = (levelTotal / 30 + 1) * 10;
			}
			else
			{
				areaLength = (stayLevel / 30 + 1) * 10;
			}
			refreshNewCharectorAnim();
			m_mapRectTrans.sizeDelta = new Vector2(0, (areaLength + 2) * 1000);

			mapClips[((stayLevel / 30) + 1) * 10 % clipCount].GetComponent<MapClip>().SetNewCharectorIn(Trans_NewCharector);

			for (int i = 0; i < clipCount; i++)
			{
				var clip = m_mapClipLists[i];
				bool _isUp = (((int)clip.anchoredPosition.y + 500) % 6000 / 3000).IntToBool();
				clip.localRotation = Quaternion.Euler(0, 180 * _isUp.BoolToInt(), 0);
				clip.GetComponent<MapClip>().RefreshMapClip(_isUp);
			}
			refreshAnimationLayer();
		};
		// All three clips receive the same callback.
		for (int i = 0; i < clipCount; i++)
		{
			mapClips[i].GetComponent<MapClip>().UnlockNewMaps(_action);
		}
	}

	void refreshNewCharectorAnim()
	{
		// The skin is chosen by 30-level area. The new-level flag counts only while the new map is
		// not yet unlocked. Example: lastLevel 61 with no pending level gives 60 / 30 + 2 = 4,
		// which is "CD". Values outside 2 to 14 keep "BBT".
		string AniName = "BBT";
		switch ((M_GameData.getLastLevel() - 1 - M_Functions.BoolToInt(M_GameData.getIsOpenNewLevel()&&!MainMapManager._inst.isNewMapunlocked)) / 30 + 2)
		{
			case 2: AniName = "BBT"; break;
			case 3: AniName = "GZ"; break;
			case 4: AniName = "CD"; break;
			case 5: AniName = "BG"; break;
			case 6: AniName = "ZD"; break;
			case 7: AniName = "ND"; break;
			case 8: AniName = "BK"; break;
			case 9: AniName = "FC"; break;
			case 10: AniName = "DG"; break;
			case 11: AniName = "BG"; break;
			case 12: AniName = "CD"; break;
			case 13: AniName = "BBT"; break;
			case 14: AniName = "GZ"; break;
			default: break;
		}
		// Reset is called after setting initialSkinName so that the new skin is applied.
		Trans_NewCharector.GetComponentInChildren<SkeletonAnimation>(true).initialSkinName = AniName;
		Trans_NewCharector.GetComponentInChildren<SkeletonAnimation>(true).Reset();
	}
}
