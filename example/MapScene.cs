/*
 * Builds the level map scene by hand and returns the objects needed to scroll, tap and read it.
 * Create makes the camera, the map source with its loading canvas, a scroll view with three
 * stacked sections of three level buttons, the player, the truck and the gold pack, wires them
 * into MapClipsManager and MainMapManager by field name with Build.Set, then builds the head bar
 * and calls Build.Wake once. Popups, the shop, the guide hand and flying gold come from
 * Build.Prefab, so they stay inactive until cloned. Data is the helper both scenes use to make
 * animation data from name and length pairs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Scene 1, the level map: three map sections with three level buttons each, the player, the
	/// gift truck, the gold pack, the head bar, and the popups it opens as prefabs.
	/// </summary>
	public class MapScene
	{
		public MainMapManager main;
		public MapClipsManager clips;
		public HeadInMap head;
		public ScrollRect scroll;
		public RectTransform content;
		public Transform player;
		public Map_Truck truck;
		public GoldPack goldPack;
		public MapClip[] mapClips = new MapClip[3];
		public GameObject popupPrefab, specialOfferPrefab, shopPrefab, getMorePrefab, giftPackPrefab;

		/// <summary>
		/// Each pair is a clip name and its float length, added in order to a new asset.
		/// </summary>
		public static SkeletonDataAsset Data(params (string, float)[] animations)
		{
			var d = new SkeletonDataAsset();
			foreach (var a in animations) d.Add(a.Item1, a.Item2);
			return d;
		}

		public static MapScene Create()
		{
			var s = new MapScene();
			Build.Go<Camera>("Main Camera");

			var source = Build.Go<MapSource>("MapSource");
			// The loading canvas is a prefab, so the source holds an inactive template rather than
			// a live overlay.
			source.m_LoadingCanvas = LoadingCanvas();

			var mapRoot = Build.Go("Map", null, true);
			var glbScale = Build.Go("GlobalScale", mapRoot.transform, true).transform;
			// ScrollView sits under GlobalScale, and Content below it is the scroll's content: the
			// rect that scrolling moves, holding every section, the player and the level end.
			s.scroll = Build.Go<ScrollRect>("ScrollView", glbScale, true);
			s.content = Build.Go("Content", s.scroll.transform, true).GetComponent<RectTransform>();
			s.scroll.content = s.content;

			s.clips = Build.Go<MapClipsManager>("MapClips", mapRoot.transform);
			s.main = Build.Go<MainMapManager>("MainMap", mapRoot.transform);
			var clipSprites = new[] { "B1", "B2", "B3", "S1", "S2", "S3" };
			// Six fields, sprite_objs_B1 through sprite_objs_S3, each get two sprites, such as
			// obj_B1_0 and obj_B1_1.
			foreach (var n in clipSprites) Build.Set(s.clips, "sprite_objs_" + n, Build.Sprites("obj_" + n + "_", 2));

			var containers = new Transform[3];
			var clipRects = new RectTransform[3];
			// One linear curve from (0,0) to (1,1) is shared by the truck and player moves of all
			// three sections.
			var truckCurve = AnimationCurve.Linear(0, 0, 1, 1);
			var guideHand = Build.Prefab("GuideHand");
			Build.Spine(guideHand, Data(("XH2", 1f), ("XH2_TC", 0.5f)), "XH2", true);
			// A single level-end marker under the content, inactive at start and handed to every
			// section.
			var levelEnd = Build.Go("LevelEnd", s.content, true).GetComponent<RectTransform>();
			levelEnd.gameObject.SetActive(false);
			for (int i = 0; i < 3; i++)
			{
				var container = Build.Go<Canvas>("Container" + i, s.content, true);
				// Sorting orders 10, 20 and 30, so a higher section draws over a lower one.
				container.sortingOrder = 10 * (i + 1);
				containers[i] = container.transform;
				var clipGo = Build.Go("Clip" + i, container.transform, true);
				clipRects[i] = clipGo.GetComponent<RectTransform>();
				clipRects[i].pivot = new Vector2(0.5f, 0);
				// With the pivot on the bottom edge the sections start at y -500, 500 and 1500,
				// one per 1000 units; Program divides the content position by 1000 for the same
				// reason.
				clipRects[i].anchoredPosition = new Vector2(0, 1000 * i - 500);
				clipGo.AddComponent<Image>();
				var clip = s.mapClips[i] = clipGo.AddComponent<MapClip>();
				Build.Set(clip, "m_manager", s.clips);
				Build.Set(clip, "m_rectTransform", clipRects[i]);
				Build.Set(clip, "m_TransLevelEnd", levelEnd);
				Build.Set(clip, "Image_Background", Build.Image("Background", clipGo.transform));
				Build.Set(clip, "Sprite_Backgrounds", Build.Sprites("clip_bg", 3));
				var objsB = new Image[3];
				var objsS = new Image[3];
				for (int k = 0; k < 3; k++)
				{
					objsB[k] = Build.Image("ObjB" + k, clipGo.transform);
					objsS[k] = Build.Image("ObjS" + k, clipGo.transform);
				}
				Build.Set(clip, "Image_Objs_B", objsB);
				Build.Set(clip, "Image_Objs_S", objsS);
				var buttons = Build.Go("LevelButtons", clipGo.transform, true);
				Build.Set(clip, "m_LevelButtons", buttons);
				var levelTrans = new Transform[3];
				for (int k = 0; k < 3; k++)
				{
					var btn = Build.Go<LevelButton>("Level" + k, buttons.transform, true);
					// Buttons zigzag upward: Level0 at (-250, 200), Level1 at (250, 500), Level2
					// at (-250, 800).
					btn.transform.localPosition = new Vector3(k == 1 ? 250 : -250, 200 + 300 * k, 0);
					var art = Build.Go("Button", btn.transform, true);
					Build.Set(btn, "m_LevelButton", art);
					Build.Set(btn, "Image_LevelButton", Build.Image("Image", art.transform));
					// The lock is a child of the button itself, not of its art, so it sits beside
					// the art rather than inside it.
					Build.Set(btn, "Image_LevelLock", Build.Image("Lock", btn.transform, Build.Sprite("lock")));
					Build.Set(btn, "Text_Level", Build.Text("Text", art.transform));
					Build.Set(btn, "Image_Stars", new[] { Build.Image("Star0", art.transform), Build.Image("Star1", art.transform), Build.Image("Star2", art.transform) });
					// Two-entry arrays: done then current for the level art, off then on for the
					// stars.
					Build.Set(btn, "Sprite_levels", new[] { Build.Sprite("level_done"), Build.Sprite("level_current") });
					Build.Set(btn, "Sprite_stars", new[] { Build.Sprite("star_off"), Build.Sprite("star_on") });
					levelTrans[k] = btn.transform;
				}
				Build.Set(clip, "Level_Trans", levelTrans);
				Build.Set(clip, "truckMoveCurve", truckCurve);
				Build.Set(clip, "playerMoveCurve", truckCurve);
				Build.Set(clip, "GuideHand", guideHand);
			}

			// The player is a child of the content, so it scrolls with the map.
			s.player = Build.Go("Player", s.content).transform;
			var playerPos = Build.Go("PlayerPos", s.player);
			Build.Spine(Build.Go("PlayerAnim", playerPos.transform), Data(("zou", 1f), ("XH", 1f)), "XH", true);

			var newChar = Build.Go<Image>("NewCharector", s.content, true);
			Build.Spine(Build.Go("Anim", newChar.transform), Data(("TC", 1.5f), ("XH", 1f)), "XH", true);

			// The truck and the gold pack start on the first level button, as the scene places them.
			Transform firstButton = s.mapClips[0].transform.FindChild("LevelButtons").FindChild("Level0");
			// Children of the first button get a zero local position on it and move with it.
			s.truck = Build.Go<Map_Truck>("Truck", firstButton);
			// Build.Spine adds the MeshRenderer and animation on the truck's own object, and that
			// animation is stored as _ani.
			Build.Set(s.truck, "_ani", Build.Spine(s.truck.gameObject, TruckData()));
			s.goldPack = Build.Go<GoldPack>("GoldPack", firstButton);
			Build.Set(s.goldPack, "_ani", Build.Spine(s.goldPack.gameObject, Data(("RC", 0.5f), ("XH", 1f), ("TC", 0.5f), ("TC2", 0.5f))));
			Build.Set(s.goldPack, "_render", s.goldPack.GetComponent<MeshRenderer>());
			var timer = Build.Go<TextMesh>("Timer", s.goldPack.transform);
			timer.gameObject.AddComponent<MeshRenderer>();
			timer.color = new Color(1, 0.5f, 0.3f, 1);
			Build.Set(s.goldPack, "m_Timer", timer);

			// The containers and clip rects go in section order, index 0 being the lowest.
			Build.Set(s.clips, "mapContainers", containers);
			Build.Set(s.clips, "mapClips", clipRects);
			Build.Set(s.clips, "m_mapRectTrans", s.content);
			Build.Set(s.clips, "m_ScrollRect", s.scroll);
			Build.Set(s.clips, "m_mainMapManager", s.main);
			Build.Set(s.clips, "Trans_NewCharector", newChar.transform);
			// Cloud, sun, moon and the cloud clips hang under GlobalScale, outside the scrolled
			// content.
			Build.Set(s.clips, "CloudTrans", Build.Go("Cloud", glbScale).transform);
			Build.Set(s.clips, "SunTrans", Build.Go("Sun", glbScale).transform);
			Build.Set(s.clips, "MoonTrans", Build.Go("Moon", glbScale).transform);
			Build.Set(s.clips, "PlayerTrans", s.player);
			Build.Set(s.clips, "cloudClips", new[] { Build.Go("CloudClip0", glbScale, true).GetComponent<RectTransform>(), Build.Go("CloudClip1", glbScale, true).GetComponent<RectTransform>() });
			Build.Set(s.clips, "map_bg_down", Build.Image("BgDown", glbScale));
			Build.Set(s.clips, "map_bg_up", Build.Image("BgUp", glbScale));
			Build.Set(s.clips, "Sprite_bgs", Build.Sprites("map_bg", 3));
			Build.Set(s.clips, "group_stars", Build.Go<CanvasGroup>("Stars", glbScale, true));
			// Both sprite renderers sit on the player and move with it.
			Build.Set(s.clips, "m_fbHeadBg", Build.Go<SpriteRenderer>("FbHeadBg", s.player));
			Build.Set(s.clips, "m_fbHeadSprite", Build.Go<SpriteRenderer>("FbHead", s.player));

			// Flying gold is a prefab with only a SpriteRenderer; the main map keeps it with its
			// own linear curve and a 100-unit upward offset.
			var flyGold = Build.Prefab("FlyGold");
			flyGold.AddComponent<SpriteRenderer>();
			s.popupPrefab = PopupPrefab();
			// Program finds this offer's clone by name and clicks Scaler/Button_Close, so these
			// names must stay.
			s.specialOfferPrefab = Build.Prefab("SpecialOffer");
			s.specialOfferPrefab.AddComponent<SpecialOfferManager>();
			var offerScaler = Build.Go("Scaler", s.specialOfferPrefab.transform, true);
			Build.Go("Button_Close", offerScaler.transform, true);
			Build.Go("Button_Buy", offerScaler.transform, true);
			var test = Build.Go("TestLevel", mapRoot.transform);
			var shot = Build.Go("ScreenShot", mapRoot.transform);
			Build.Set(s.main, "m_PopupCanvas", s.popupPrefab);
			Build.Set(s.main, "m_Popup_Fabulous", Build.Prefab("Fabulous"));
			Build.Set(s.main, "SpecialOffer", s.specialOfferPrefab);
			Build.Set(s.main, "TestLevel", test);
			Build.Set(s.main, "ScreenShot", shot);
			Build.Set(s.main, "_glbScaleTrans", glbScale);
			Build.Set(s.main, "_viewRootTrans", s.content);
			Build.Set(s.main, "_scrollRect", s.scroll);
			// The clouds root is the same GlobalScale transform given as _glbScaleTrans.
			Build.Set(s.main, "_cloudsRootTrans", glbScale);
			Build.Set(s.main, "_giftTruck", s.truck);
			Build.Set(s.main, "_cloudEnd", levelEnd);
			Build.Set(s.main, "_giftFlyGold", flyGold);
			Build.Set(s.main, "_giftFlyGoldCurve", AnimationCurve.Linear(0, 0, 1, 1));
			Build.Set(s.main, "_giftFlyGoldOffset", new Vector3(0, 100, 0));
			Build.Set(s.main, "_mapStyles", MapStyles(glbScale));
			Build.Set(s.main, "DailyBonus", Build.Prefab("DailyBonus"));
			Build.Set(s.main, "m_GoldPack", s.goldPack);
			Build.Set(s.main, "m_clipManager", s.clips);

			// HeadBar also fills the scene's shop and get-more prefab fields, so it runs before
			// Wake and before the instance is returned.
			s.head = HeadBar(s);
			Build.Wake();
			return s;
		}

		public static SkeletonDataAsset TruckData()
		{
			// Four plain clips, plus CF, which carries one inner pair also named CF at 0.5.
			return Data(("RC", 0.5f), ("XH", 1f), ("T", 0.8f), ("TC", 0.5f)).Add("CF", 1f, ("CF", 0.5f));
		}

		// Two background styles, each fading in over the first half of the change distance.
		static MapStyle[] MapStyles(Transform parent)
		{
			var styles = new MapStyle[2];
			for (int i = 0; i < 2; i++)
				styles[i] = new MapStyle { _bg = Build.Image("StyleBg" + i, parent), _curtain = Build.Image("StyleCurtain" + i, parent), _from = 1000 + 3000 * i, _to = 4000 + 3000 * i };
			return styles;
		}

		public static GameObject PopupPrefab()
		{
			var popup = Build.Prefab("PopupCanvas");
			popup.AddComponent<PopupManager>();
			// Program presses Scaler/Button_Play on this popup's clone, so the path must keep
			// these names.
			var scaler = Build.Go("Scaler", popup.transform, true);
			Build.Text("Text_Level", scaler.transform);
			Build.Go("Button_Play", scaler.transform, true);
			return popup;
		}

		public static GameObject LoadingCanvas()
		{
			// Returned inactive under the prefab holder; MapSource keeps it as m_LoadingCanvas.
			var canvas = Build.Prefab("LoadingCanvas");
			var loading = canvas.AddComponent<LoadingManager>();
			var scaler = Build.Go("Scaler", canvas.transform, true);
			Build.Spine(Build.Go("Loading", scaler.transform), Data(("RC", 1f), ("XH", 1f), ("TC", 1f)));
			Build.Set(loading, "m_LoadText", Build.Text("Text_Loading", scaler.transform, "Loading"));
			Build.Text("Text_Guide", scaler.transform);
			Build.Set(loading, "_imgLoading", Build.Image("Image_Loading", scaler.transform));
			Build.Set(loading, "_imgLoadingShadow", Build.Image("Image_Shadow", scaler.transform));
			return canvas;
		}

		static HeadInMap HeadBar(MapScene s)
		{
			// The head bar is one more parentless root, woken with the rest.
			var canvas = Build.Go("HeadCanvas", null, true);
			var scaler = Build.Go("Scaler", canvas.transform, true);
			var headT = Build.Go("Head", scaler.transform, true);
			var golds = Build.Go<RectTransform>("Golds", headT.transform, true);
			golds.sizeDelta = new Vector2(400, 200);
			// Golds and Heart sit at the same height, 800, on either side of the centre.
			golds.localPosition = new Vector3(-300, 800, 0);
			Build.Text("Gold_Text", golds.transform);
			var goldImg = Build.Go<CommonCode.Tween>("Gold_Image", golds.transform, true);
			var heart = Build.Go<RectTransform>("Heart", headT.transform, true);
			heart.localPosition = new Vector3(200, 800, 0);
			var timerT = Build.Go("timer", heart.transform, true);
			Build.Text("Heart_Text", timerT.transform);
			Build.Go("Heart_Image", heart.transform, true);
			var hearts = Build.Go("hearts", heart.transform, true);
			// Five heart images, Image0 to Image4, under the one hearts object that HeadInMap
			// keeps.
			for (int i = 0; i < 5; i++) Build.Image("Image" + i, hearts.transform);
			var full = Build.Go("Heart_Full", heart.transform, true);
			var offer = Build.Go("SpecialOfferButton", scaler.transform, true);
			var clear = Build.Go("Button_ClearData", scaler.transform, true);
			var message = Build.Go("Message", scaler.transform, true).transform;
			// All three message parts start inactive; FindChild on the next line still finds the
			// inactive Panels.
			foreach (var n in new[] { "Curtain", "Shadow", "Panels" }) Build.Go(n, message, true).SetActive(false);
			var panels = message.FindChild("Panels");
			Build.Text("Title", panels);
			Build.Go("Panel_College", panels, true);
			var panel = Build.Go("Panel_Message", panels, true).transform;
			Build.Text("Text", Build.Image("Msg_Count", panel).transform);
			Build.Text("Text_Locked", Build.Go("LockedButton", panel, true).transform);
			Build.Text("Text_LockedDiscribe", panel);

			var head = canvas.AddComponent<HeadInMap>();
			// The shop is built here with its remove-ads prefab, and the same object is stored on
			// the scene and on the head.
			s.shopPrefab = ShopPrefab();
			s.getMorePrefab = Build.Prefab("GetMore");
			head.GetMore = s.getMorePrefab;
			head.m_SpecialOffer = s.specialOfferPrefab;
			head.Shop = s.shopPrefab;
			head._heartTrans = heart;
			head._goldTrans = golds;
			head._goldImgTrans = goldImg.GetComponent<RectTransform>();
			Build.Set(head, "Button_ClearData", clear);
			Build.Set(head, "hearts", hearts);
			Build.Set(head, "Heart_Timer", timerT);
			Build.Set(head, "Heart_Full", full);
			Build.Set(head, "sprite_hearts", new[] { Build.Sprite("heart_full"), Build.Sprite("heart_empty") });
			return head;
		}

		// The gift pack popup: its clip reveals up to three rewards at DJRC1..3 while it comes in.
		public static GameObject GiftPackPrefab()
		{
			var popup = Build.Prefab("PopupPackInMap");
			var pack = popup.AddComponent<PopupPackInMap>();
			// Two nested objects are both named Scaler; the background, animation and treasures
			// sit under the inner one.
			var inner = Build.Go("Scaler", Build.Go("Scaler", popup.transform, true).transform, true).transform;
			var bg = Build.Go("Background_Level", inner, true).transform;
			Build.Image("Button_Close", bg).gameObject.SetActive(false);
			Build.Go("Open", bg, true).SetActive(false);
			// RC carries DJRC1, DJRC2 and DJRC3 at 0.4, 0.6 and 0.8.
			var data = Data(("XH", 1f), ("TC", 0.5f)).Add("RC", 1f, ("DJRC1", 0.4f), ("DJRC2", 0.6f), ("DJRC3", 0.8f));
			// The animation starts on RC without looping; the prefab is inactive, so Build.Spine
			// skips Reset.
			Build.Set(pack, "m_Anim", Build.Spine(Build.Go("Anim", inner), data, "RC"));
			var treasures = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// Three treasure slots, each with an image and two texts, start inactive.
				treasures[i] = Build.Go<CanvasGroup>("Treasure" + i, inner, true).gameObject;
				Build.Image("Image", treasures[i].transform);
				Build.Text("Text_Name", treasures[i].transform);
				Build.Text("Text_Count", treasures[i].transform);
				treasures[i].SetActive(false);
			}
			Build.Set(pack, "_treasureList", treasures);
			Build.Set(pack, "m_ButtonSpr", Build.Sprite("button_wide"));
			pack.m_tools = Build.Sprites("tool", 7);
			pack.VideoNotReady = Build.Prefab("VideoNotReady");
			return popup;
		}

		public static GameObject ShopPrefab()
		{
			var shop = Build.Prefab("Shop");
			var manager = shop.AddComponent<ShopManager>();
			var scaler = Build.Go("Scaler", shop.transform, true);
			Build.Go("Button_RemoveAds", scaler.transform, true);
			// RemoveAds is a separate prefab with the same nested Scaler pattern, held by the shop
			// manager rather than placed under the shop.
			var removeAds = Build.Prefab("RemoveAds");
			removeAds.AddComponent<RemoveAds>();
			var inner = Build.Go("Scaler", Build.Go("Scaler", removeAds.transform, true).transform, true);
			Build.Go("Button_Close", inner.transform, true);
			Build.Go("Buy", Build.Go("Background_Level", inner.transform, true).transform, true);
			Build.Set(manager, "m_RemoveAds", removeAds);
			return shop;
		}
	}
}
