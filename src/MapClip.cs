/*
 * Lays out one scrolling map segment that shows three consecutive level buttons. RefreshMapClip
 * works out the segment's first level from its vertical anchored position, then updates the themed
 * background, greying, buttons, end marker and the visibility of shared objects parented under its
 * buttons. Those shared objects are the player, the gift truck, the gold pack, the new-character
 * marker and the guide hand. The Player*, Truck* and ShowGoldPack methods reparent them under a
 * button slot and tween them between slots; UnlockNewMaps plays the unlock animation and clears
 * the grey state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MapClip : MonoBehaviour
{
	[SerializeField] MapClipsManager m_manager;

	[SerializeField] RectTransform m_rectTransform;
	[SerializeField] RectTransform m_TransLevelEnd;
	[SerializeField] GameObject m_LevelButtons;
	/// <summary>
	/// Decoration images indexed by theme 0 to 2; only the entry for the current theme is shown.
	/// </summary>
	[SerializeField] Image[] Image_Objs_S;
	[SerializeField] Image[] Image_Objs_B;
	[SerializeField] Image Image_Background;
	[SerializeField] Sprite[] Sprite_Backgrounds;
	[SerializeField] Transform[] Level_Trans;
	// 本地数据
	List<mapLevelInfo> Level_Infos = new List<mapLevelInfo>();
	int lastLevel = 1;
	int levelStart = 1;
	Color colorGrey = new Color( 0.34117648f, 0.3372549f, 0.3254902f );
	/// <summary>
	/// Level number given to ShowGoldPack; refresh shows the pack only while it is within 3 levels
	/// of this segment's first level.
	/// </summary>
	int levelGoldPack;// 精彩关卡所在位置
	/// <summary>
	/// Last first-level value the theme decorations were built for, so sprites are re-randomised
	/// only when the segment moves to a new range.
	/// </summary>
	int lastLevelStart = 0;
	public bool isGrey = false;
	public bool isReverse;
	public bool isPlayerStay;
	Transform m_goldPackTrans;
	Transform m_truckTrans;
	Transform PlayerPosTrans, PlayerTrans;
	/// <summary>
	/// Seconds per button step in TruckMove; path length and returned duration are multiples of it.
	/// </summary>
	float timeUnit = 0.8f;
	[SerializeField] AnimationCurve truckMoveCurve;
	[SerializeField] AnimationCurve playerMoveCurve;
	SkeletonAnimation playerAnim;
	[SerializeField] GameObject GuideHand;
	GameObject m_GuideHand;
	bool isGuide;
	bool isNewCharectorHere = false;
	SkeletonAnimation Anim_NewCharector;
	Transform Trans_newCharector;
	public void RefreshMapClip( bool isReverse, bool isMapMiddle = false )
	{
		this.isReverse = isReverse;
		// Each 1000 units of height is one segment of 3 levels; the int cast comes before the
		// division. Example: y = 1200 gives (1700 / 1000) * 3 + 1 = 4, so this segment shows
		// levels 4 to 6.
		levelStart = (int)(m_rectTransform.anchoredPosition.y + 500) / 1000 * 3 + 1;
		lastLevel = M_GameData.getLastLevel();
		// The segment that opens a 30-level block and holds the locked new character is drawn grey
		// until UnlockNewMaps finishes.
		if (isNewCharectorHere && (levelStart - 1) % 30 == 0)
		{
			isGrey = true;
			m_rectTransform.GetComponent<Image>().color = colorGrey;
		}
		else if (isGrey)
		{
			isGrey = false;
			m_rectTransform.GetComponent<Image>().color = Color.white;
		}
		// Themes rotate every 30 levels over 3 backgrounds: levelStart 31 gives 30 / 30 % 3 = 1.
		int newState = (levelStart - 1) / 30 % 3;
		if (lastLevelStart != levelStart)
		{
			lastLevelStart = levelStart;
			for (int i = 0; i < 3; i++)
			{
				if (i == newState)
				{
					Image_Background.sprite = Sprite_Backgrounds[i];
					if (Image_Objs_B[newState] != null)
					{
						Image_Objs_B[newState].gameObject.SetActive(true);
						if (isGrey)
							Image_Objs_B[newState].color = colorGrey;
						else
							Image_Objs_B[newState].color = Color.white;
						// A segment refreshed as the map's middle keeps its current sprites;
						// otherwise a random sprite and a small random nudge vary the decoration.
						if (!isMapMiddle)
						{
							Image_Objs_B[newState].sprite = m_manager.m_SpriteList_objs_B[i][M_Functions.RandomInt(m_manager.m_SpriteList_objs_B[i].Length)];
							Image_Objs_B[newState].transform.localPosition += new Vector3(M_Functions.RandomInt(100) - 50, M_Functions.RandomInt(20) - 10, 0);
							Image_Objs_B[newState].SetNativeSize();
						}
					}
					if (Image_Objs_S[newState] != null)
					{
						Image_Objs_S[newState].gameObject.SetActive(true);
						if (isGrey)
							Image_Objs_S[newState].color = colorGrey;
						else
							Image_Objs_S[newState].color = Color.white;
						if (!isMapMiddle)
						{
							Image_Objs_S[newState].sprite = m_manager.m_SpriteList_objs_S[i][M_Functions.RandomInt(m_manager.m_SpriteList_objs_S[i].Length)];
							Image_Objs_S[newState].transform.localPosition += new Vector3(M_Functions.RandomInt(80) - 40, M_Functions.RandomInt(20) - 10, 0);
							Image_Objs_S[newState].SetNativeSize();
						}
					}
				}
				else
				{
					if (Image_Objs_B[i] != null)
					{
						Image_Objs_B[i].gameObject.SetActive(false);
					}
					if (Image_Objs_S[i] != null)
					{
						Image_Objs_S[i].gameObject.SetActive(false);
					}
				}
			}
		}
		// One segment past the last level shows the end marker in place of buttons; segments
		// further past stay empty.
		if (levelStart > Glb<Vals>.Inst._totalLevelCount)
		{
			// 游戏已经结束
			m_LevelButtons.SetActive(false);
			if (levelStart == Glb<Vals>.Inst._totalLevelCount + 1)
			{
				m_TransLevelEnd.gameObject.SetActive(true);
				m_TransLevelEnd.SetParent(transform);
				// Same height formula that SetNewCharectorIn uses, so both sit at the top of the
				// segment whatever its pivot.
				m_TransLevelEnd.localPosition = Vector2.up * (1000f - 1400f * m_rectTransform.pivot.y);
			}
		}
		else
		{
			// 正常游戏
			m_LevelButtons.SetActive(true);
			// The marker is only hidden if it is still parented here, so a reused segment does not
			// hide a marker another segment now owns.
			if (m_TransLevelEnd.parent == transform)
			{
				m_TransLevelEnd.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < 3; i++)  // 中间的位置，前一个位置，后一个位置
		{
			// Button slots 0 to 2 always hold levelStart, levelStart + 1 and levelStart + 2.
			Level_Trans[i].GetComponent<LevelButton>().setLevelInMap(levelStart + i);
			if (isReverse)
			{
				Level_Trans[i].localRotation = Quaternion.Euler(0, 180, 0);
			}
			else
			{
				Level_Trans[i].localRotation = Quaternion.identity;
			}
		}
		// Player, truck and pack are parented to a button, whose parent's parent is this segment;
		// they are only toggled while they belong to this segment, and only shown within 3 levels
		// of the last reached level.
		if (isPlayerStay && PlayerTrans.parent.parent.parent == this.transform)
		{
			if (Mathf.Abs(levelStart - M_GameData.getLastLevel()) < 4)
			{
				PlayerTrans.gameObject.SetActive(true);
			}
			else
			{
				PlayerTrans.gameObject.SetActive(false);
			}
		}
		if (m_truckTrans != null && m_truckTrans.parent.parent.parent == this.transform)
		{
			if (Mathf.Abs(levelStart - M_GameData.getLastLevel()) < 4)
			{
				m_truckTrans.gameObject.SetActive(true);
			}
			else
			{
				m_truckTrans.gameObject.SetActive(false);
			}
		}
		if (m_goldPackTrans != null && m_goldPackTrans.parent.parent.parent == this.transform)
		{
			if (Mathf.Abs(levelGoldPack - levelStart) < 4)
			{
				m_goldPackTrans.gameObject.SetActive(true);
			}
			else
			{
				m_goldPackTrans.gameObject.SetActive(false);
			}
		}
		if (isNewCharectorHere && Trans_newCharector != null)
		{
			if (levelStart < Glb<Vals>.Inst._totalLevelCount)
			{
				// Shows the character on the segment opening the block after the current one. With
				// lastLevel 30 and no adjustment, (29 / 30 + 1) * 30 + 1 = 31. While a newly
				// opened level has not yet unlocked the map, 1 is subtracted, so lastLevel 31 also
				// gives 31.
				if (levelStart == 1 + ((lastLevel - 1 - M_Functions.BoolToInt(M_GameData.getIsOpenNewLevel() && !MainMapManager._inst.isNewMapunlocked)) / 30 + 1) * 30)
				{
					Trans_newCharector.gameObject.SetActive(true);
					Trans_newCharector.localRotation = Quaternion.Euler(0, 180 * M_Functions.BoolToInt(isReverse), 0);
				}
				else
				{
					Trans_newCharector.gameObject.SetActive(false);
				}
			}
			else
			{
				Trans_newCharector.gameObject.SetActive(false);
			}
		}

		// The guide hand is created once, on the first segment, while the player is still on level
		// 1; later refreshes only show or hide it.
		if (!isGuide && lastLevel == 1 && levelStart == 1)
		{
			isGuide = true;
			m_GuideHand = GameObject.Instantiate(GuideHand, Vector2.zero, Quaternion.identity);
			m_GuideHand.transform.SetParent(Level_Trans[0]);
			m_GuideHand.transform.localPosition = Vector2.up * 40;
			MainMapManager._inst.SetGuideHande(m_GuideHand);
		}
		if (isGuide)
		{
			if (levelStart == 1)
			{
				m_GuideHand.SetActive(true);
			}
			else
			{
				m_GuideHand.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 玩家停留
	/// </summary>
	public void PlayerStand(Transform player, int standIndex)
	{
		isPlayerStay = true;
		PlayerTrans = player;
		// Rotation is applied to the PlayerPos child so the outer transform only carries position
		// and parent scale.
		PlayerPosTrans = PlayerTrans.FindChild("PlayerPos");
		// 玩家的scale由父物体决定
		player.SetParent(Level_Trans[standIndex]);
		player.localPosition = Vector2.zero;
		PlayerPosTrans.localRotation = getRotation(standIndex);
	}

	/// <summary>
	/// 玩家挪动
	/// </summary>
	public void PlayerMove(Transform player, int startIndex, int stayIndex)
	{
		isPlayerStay = true;
		PlayerTrans = player;
		PlayerPosTrans = PlayerTrans.FindChild("PlayerPos");
		// Reparenting keeps the world position, so tweening the local position to zero walks the
		// player from where they stood to the new button.
		player.SetParent(Level_Trans[stayIndex]);
		playerAnim = PlayerPosTrans.FindChild("PlayerAnim").GetComponent<SkeletonAnimation>();
		playerAnim.state.SetAnimation(0, "zou", true);

		player.DOLocalMove(Vector2.zero, 1f)
			.OnComplete(() =>
			{
				playerAnim.state.SetAnimation(0, "XH", true);
			});
		PlayerPosTrans.DORotateQuaternion(getRotation(stayIndex), 1);
	}
	/// <summary>
	/// 玩家出去
	/// </summary>
	public void PlayerOut(Transform player, System.Action callBack = null)
	{
		isPlayerStay = true;
		PlayerTrans = player;
		// Leaves from the last button slot.
		player.SetParent(Level_Trans[Level_Trans.Length - 1]);
		player.localPosition = Vector2.zero;
		PlayerPosTrans = PlayerTrans.FindChild("PlayerPos");
		// 显示出玩家
		PlayerPosTrans.FindChild("PlayerAnim").GetComponent<MeshRenderer>().sortingOrder = PlayerTrans.parent.parent.parent.parent.GetComponent<Canvas>().sortingOrder + 2;
		playerAnim = PlayerPosTrans.FindChild("PlayerAnim").GetComponent<SkeletonAnimation>();
		Common_Expand.delayCall(this, () =>
		{
			playerAnim.state.SetAnimation(0, "zou", true);
			// Walks off toward whichever screen edge is nearer, to world x 1200 or -1200, and only
			// then clears isPlayerStay and calls back.
			if (player.position.x > 0)
				player.DOMoveX(1200, 0.6f)
				.OnComplete(() =>
				{
					playerAnim.state.SetAnimation(0, "XH", true);
					isPlayerStay = false;
					if (callBack != null)
						callBack();
				});
			else
				player.DOMoveX(-1200, 0.6f)
					.OnComplete(() =>
					{
						playerAnim.state.SetAnimation(0, "XH", true);
						isPlayerStay = false;
						if (callBack != null)
							callBack();
					});
			PlayerPosTrans.DORotateQuaternion(Quaternion.identity, 0.55f);
		}, 0.2f);
	}
	/// <summary>
	/// 玩家进入
	/// </summary>
	public void PlayerIn(Transform player)
	{
		isPlayerStay = true;
		PlayerTrans = player;
		// 玩家的scale由父物体决定
		player.SetParent(Level_Trans[0]);
		PlayerPosTrans = PlayerTrans.FindChild("PlayerPos");
		player.localPosition = Vector2.zero;
		PlayerPosTrans.localRotation = Quaternion.identity;
		int to = -1;
		// With From(), the tween starts 1200 units off to the player's side of the first button
		// and ends on it.
		if (player.position.x > 0)
			to = 1;
		player.DOLocalMove(new Vector2(1200 * to, 0), 0.6f)
			.From().SetEase(playerMoveCurve);
		PlayerPosTrans.DORotateQuaternion(getRotation(0), 0.6f);
	}


	/// <summary>
	/// Slope of the path at a button as a rotation. Y is 180 when the path runs right, which also
	/// flips the sign of Z. Slots 0 and 2 halve the slope; slot 1 uses the line from 0 to 2.
	/// Example: at slot 0, v = (200, 100) gives atan(100 / 400) ≈ 14°.
	/// </summary>
	Quaternion getRotation(int index)
	{
		Vector2 v = Vector2.zero;
		switch (index)
		{
			case 0:
				v = Level_Trans[1].position - Level_Trans[0].position;
				break;
			case 1:
				v = Level_Trans[2].position - Level_Trans[0].position;
				break;
			case 2:
				v = Level_Trans[1].position - Level_Trans[2].position;
				break;
		} return Quaternion.Euler(0, 180 * M_Functions.BoolToInt(Level_Trans[1].position.x > Level_Trans[0].position.x), Mathf.Atan(v.y / (v.x * (2 - index % 2))) / Mathf.PI * 180 * (1 - M_Functions.BoolToInt(Level_Trans[1].position.x > Level_Trans[0].position.x) * 2));
	}
	/// <summary>
	/// Returns Euler angles used as relative rotations by DOBlendableLocalRotateBy. Indices 0 and 3
	/// halve v.y for the entry and exit legs. Even indices also halve the slope through the
	/// divisor.
	/// </summary>
	Vector3 getTruckMoveRotation(int index)
	{
		Vector2 v = Vector2.zero;
		switch (index)
		{
			case 0:
				v = Level_Trans[1].position - Level_Trans[0].position;
				v = new Vector3(v.x, v.y * 0.5f);
				break;
			case 1:
				v = Level_Trans[1].position - Level_Trans[0].position;
				break;
			case 2:
				v = Level_Trans[2].position - Level_Trans[1].position;
				break;
			case 3:
				v = Level_Trans[2].position - Level_Trans[1].position;
				v = new Vector3(v.x, v.y * 0.5f);
				break;
		} return new Vector3(0, 180 * M_Functions.BoolToInt(Level_Trans[1].position.x > Level_Trans[0].position.x), Mathf.Atan(v.y / (v.x * (2 - index % 2))) / Mathf.PI * 180 * (1 - M_Functions.BoolToInt(Level_Trans[1].position.x > Level_Trans[0].position.x) * 2));
	}

	/// <summary>
	/// Puts the truck 160 units above the button, and one sorting step above the parent canvas.
	/// </summary>
	public void TruckStand(int index, bool isNew = false)
	{
		m_truckTrans = MainMapManager._inst._giftTruck.transform;
		m_truckTrans.SetParent(Level_Trans[index]);
		m_truckTrans.localScale = Vector2.one;
		m_truckTrans.localPosition = Vector2.up * 160;
		m_truckTrans.localRotation = getRotation(index);
		m_truckTrans.GetComponent<MeshRenderer>().sortingOrder = transform.parent.GetComponent<Canvas>().sortingOrder + 1;
	}
	/// <summary>
	/// A negative startIndex makes the truck drive in from off-screen, and a negative endIndex
	/// makes it drive out past slot 2. Returns the path duration in seconds.
	/// </summary>
	public float TruckMove(int startIndex, int endIndex, System.Action callBack = null)
	{
		Debug.Log(transform.parent.name + ":" + startIndex + "/" + endIndex);
		Map_Truck m_truck = MainMapManager._inst._giftTruck;
		m_truckTrans = m_truck.transform;
		Vector3 parentPos = Vector3.zero;
		bool directionRight = Level_Trans[1].position.x - Level_Trans[0].position.x > 0;
		if (endIndex < 0)
		{
			m_truckTrans.SetParent(Level_Trans[2]);
			parentPos = Level_Trans[2].position;
		}
		else
		{
			m_truckTrans.SetParent(Level_Trans[endIndex]);
			parentPos = Level_Trans[endIndex].position;
		}
		if (startIndex < 0)
		{
			m_truckTrans.localScale = Vector2.one;
			// The start lies 1000 screen units (scaled by this segment's x scale) behind the first
			// button, on the side opposite the travel direction.
			m_truckTrans.localPosition = Level_Trans[0].position - parentPos + (1 - 2 * M_Functions.BoolToInt(directionRight)) * Vector3.right * 1000 / this.transform.localScale.x;
			m_truckTrans.localRotation = getRotation(0);
		}
		m_truck.rState.SetAnimation(0, "T", true);

		Vector2 moveVector = Vector2.zero;
		// A negative endIndex makes the sum zero or less, so an exit is sized as 4 - startIndex:
		// start 0 gives 4 points, for buttons 0 to 2 plus the exit.
		int total = endIndex - startIndex + 1;
		if (total <= 0)
			total = 4 - startIndex;
		Vector3[] movePoints = new Vector3[total];
		int pointsBeforeExit = total;
		int firstButtonPoint = 0;
		int startSlot = startIndex;
		if (startSlot < 0)
		{
			startSlot = 0;
			firstButtonPoint = 1;
			// Entry waypoint 600 scaled units before button 0; the button points then shift by
			// one.
			movePoints[0] = new Vector3(Level_Trans[0].position.x + (1 - M_Functions.BoolToInt(directionRight) * 2) * 600 / transform.localScale.x, Level_Trans[0].position.y) - parentPos;
		}
		if (endIndex < 0)
		{
			pointsBeforeExit--;
			Debug.Log(movePoints.Length);
			movePoints[total - 1] = new Vector3(Level_Trans[2].position.x + (M_Functions.BoolToInt(directionRight) * 2 - 1) * 600 / transform.localScale.x, Level_Trans[2].position.y, Level_Trans[2].position.z) - parentPos;
			m_truckTrans.DOBlendableLocalRotateBy(getTruckMoveRotation(3), timeUnit * (total - 1), RotateMode.Fast);
		}
		// Example: start -1, end 2 gives entry point 0 and buttons 0 to 2 at points 1 to 3, over 3
		// * 0.8 = 2.4 s.
		for (int i = firstButtonPoint; i < pointsBeforeExit - startSlot; i++)
		{
			movePoints[i] = Level_Trans[i - firstButtonPoint + startSlot].position - parentPos;
			if (i > 0)
				m_truckTrans.DOBlendableLocalRotateBy(getTruckMoveRotation(i - firstButtonPoint + startSlot), timeUnit * i, RotateMode.Fast);
		}
		for (int i = 0; i < total; i++)
		{
			// The path runs 160 units above the buttons, which keeps it at the height TruckStand
			// uses.
			movePoints[i] += Vector3.up * 160;
		}
		m_truckTrans.DOLocalPath(movePoints, (total - 1) * timeUnit, PathType.CatmullRom, PathMode.Full3D, 10)
			.SetEase(playerMoveCurve)
			.OnComplete(() =>
			{
				if (callBack != null)
					callBack();
				else
				{
					m_truck.rState.SetAnimation(0, "XH", true);
					MainMapManager._inst.TruckMoveOver();
				}
			});
		// With no callback, the move ends the truck sequence: the stop sound plays 0.85 s before
		// arrival, or at once for short paths.
		if (callBack == null)
		{
			float delayTime = (total - 1) * timeUnit - 0.85f;
			if (delayTime < 0)
				delayTime = 0;
			Common_Expand.delayCall(this, () => { FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_car_stop); }, delayTime);
		}
		return (total - 1) * timeUnit;
	}
	public void ShowGoldPack(int level, bool isNew)
	{
		levelGoldPack = level;
		GoldPack m_goldPack = MainMapManager._inst.m_GoldPack;
		m_goldPackTrans = m_goldPack.transform;
		// The level's remainder by 3 selects the button slot; GetLevelPos uses the same mapping.
		m_goldPackTrans.SetParent(Level_Trans[level % 3]);
		m_goldPackTrans.localPosition = Vector2.up * 60;
		if (isNew)
		{
			// A new pack plays "RC" once, then loops "XH".
			m_goldPack.rState.SetAnimation(0, "RC", false);
			m_goldPack.rState.AddAnimation(0, "XH", true, 0);
		}
		else
			m_goldPack.rState.SetAnimation(0, "XH", true);
	}

	public Vector3 GetLevelPos(int level)
	{
		return Level_Trans[level % 3].position;
	}
	public void SetNewCharectorIn(Transform newCharector)
	{
		isNewCharectorHere = true;
		Trans_newCharector = newCharector;
		newCharector.SetParent(this.transform);
		// Marks this segment as holding the character, so refreshes grey it when it opens a
		// 30-level block.
		newCharector.localPosition = Vector2.up * (1000f - m_rectTransform.pivot.y * 1400f);
		Anim_NewCharector = newCharector.GetComponentInChildren<SkeletonAnimation>(true);
	}
	/// <summary>
	/// Callback stored until the "TC" animation ends, then called once and cleared.
	/// </summary>
	System.Action fun_unlockmap;
	public void UnlockNewMaps(System.Action callback)
	{
		if (isNewCharectorHere)
		{
			Anim_NewCharector.state.SetAnimation(1, "TC", false);
			Anim_NewCharector.state.AddAnimation(1, "XH", true, 0f);
			// The unlock finishes in state_End when "TC" ends, not when this method returns.
			Anim_NewCharector.state.End += state_End;
			fun_unlockmap = callback;
			// After 1.2 s the grey segment and its visible decorations fade to white while the
			// character image fades out.
			Common_Expand.delayCall(this, () =>
			{
				m_rectTransform.GetComponent<Image>().DOColor(Color.white, 0.5f);
				for (int i = 0; i < 3; i++)
				{
					if (Image_Objs_B[i] != null && Image_Objs_B[i].IsActive())
					{
						Image_Objs_B[i].DOColor(Color.white, 0.5f);
					}
					if (Image_Objs_S[i] != null && Image_Objs_S[i].IsActive())
					{
						Image_Objs_S[i].DOColor(Color.white, 0.5f);
					}
				}
				Trans_newCharector.GetComponent<Image>().DOFade(0, 1f);
			}, 1.2f);
		}
	}
	private void state_End(Spine.AnimationState state, int trackIndex)
	{
		// Other tracks or entries end here too; only the end of "TC" finishes the unlock.
		if (state.GetCurrent(trackIndex).ToString() == "TC")
		{
			state.End -= state_End;
			isNewCharectorHere = false;
			// Clearing the flag here and setting the manager flag stops later refreshes from
			// greying this segment.
			MainMapManager._inst.isNewMapunlocked = true;
			Trans_newCharector.DOKill(false);
			Trans_newCharector.GetComponent<Image>().color = Color.white;
			if (fun_unlockmap != null)
			{
				fun_unlockmap();
				fun_unlockmap = null;
			}
		}
	}
	
}

/// <summary>
/// Plain holder for one level button's UI parts.
/// </summary>
public class mapLevelInfo
{
	public GameObject LevelButton;
	public Image Image_LevelButton;
	public Image Image_LevelLock;
	public Text Text_Level;
	public Image[] Image_Stars = new Image[3];
}
