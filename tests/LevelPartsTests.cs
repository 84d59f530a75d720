/*
 * Builds single level parts by hand inside an opened level: a boss, lightning strikes, a corner
 * badge, floating scores, a toast, a hero, and a dragon with its egg. It also checks the
 * screen-fitting and FPS components. Time is stepped to check the spine clips on each track, the
 * effects and the self-removal. Build.Spine gives each clip a length in seconds, and optionally
 * events at set times. The waits are therefore chosen to fall just before or just after a clip's
 * end.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class BossTests : World
	{
		/// <summary>
		/// Set by AddBoss so Track can read the boss's spine state.
		/// </summary>
		SkeletonAnimation boss;

		// A boss placed in the level, with the fog its skill spawns on map 8.
		BossManager AddBoss(int mapLevel, bool bossEvent = false)
		{
			M_GameData.setMapLevel(mapLevel);
			OpenLevel();
			var data = MapScene.Data(("boss_xunhuan", 1f), ("boss_beigongji", 0.5f), ("boss_fangyu", 0.5f), ("boss_jineng", 1f), ("boss_suiji", 0.5f),
				("boss_suiji2", 0.5f), ("boss_siwang", 1f), ("boss_tuichang", 1f), ("boss_siwang_xunhuan", 1f));
			// Only with bossEvent does the entrance clip carry a BOSS event at 0.5 s.
			data.Add("boss_ruchang", 1f, bossEvent ? new[] { ("BOSS", 0.5f) } : new (string, float)[0]);
			GameObject go = Build.Go("Boss", level.board.parent);
			boss = Build.Spine(go, data, "boss_ruchang");
			var fog = Build.Prefab("Fog");
			Build.Spine(fog, MapScene.Data(("wu", 1f)), "wu");
			var m = go.AddComponent<BossManager>();
			m.m_BossFog = fog;
			Engine.RunFrames(1);
			return m;
		}

		/// <summary>
		/// Name of the clip on the given track, or null when the track is empty.
		/// </summary>
		string Track(int i) { var e = boss.state.GetCurrent(i); return e == null ? null : e.ToString(); }

		[Fact]
		public void BossEntersIsHurtBlocksAndLeaves()
		{
			BossManager m = AddBoss(121);
			Assert.Equal("ZJ_6", boss.skeleton.Skin);
			Assert.Same(m, level.level.m_bossManager);
			Engine.RunSeconds(1.1f);
			Assert.Equal("boss_xunhuan", Track(1));
			m.BeHurt();
			m.BlockHurt();
			Assert.Equal("boss_beigongji", Track(2));
			// BlockHurt during the 0.5 s hurt clip plays nothing; 0.6 s later it plays boss_fangyu
			// on track 8.
			Assert.Null(Track(8));
			Engine.RunSeconds(0.6f);
			m.BlockHurt();
			Assert.Equal("boss_fangyu", Track(8));

			m.BeKilled(false);
			// BeKilled(false) plays boss_tuichang on track 4. The level sees the boss dead between
			// 0.5 and 0.7 s later and drops its reference by 1.2 s, leaving boss_siwang_xunhuan on
			// track 5.
			Assert.Equal("boss_tuichang", Track(4));
			Engine.RunSeconds(0.5f);
			Assert.False(level.level.IsBossDead);
			Engine.RunSeconds(0.2f);
			Assert.True(level.level.IsBossDead);
			Engine.RunSeconds(0.5f);
			Assert.Null(level.level.m_bossManager);
			Assert.Equal("boss_siwang_xunhuan", Track(5));
			NoErrors();
		}

		[Fact]
		public void MapEightBossChangesSkinSpawnsFogAndDiesLast()
		{
			BossManager m = AddBoss(211, true);
			// Map level 211 starts on skin ZJ_1 and switches to ZJ_8 when the entrance's BOSS
			// event fires at 0.5 s.
			Assert.Equal("ZJ_1", boss.skeleton.Skin);
			Engine.RunSeconds(0.6f);
			Assert.Equal("ZJ_8", boss.skeleton.Skin);
			m.LaunchSkill();
			Assert.Equal("boss_jineng", Track(3));
			// The skill spawns the fog, which removes itself after its 1 s clip.
			Assert.NotNull(GameObject.Find("Fog(Clone)"));
			Engine.RunSeconds(1.1f);
			Assert.Null(GameObject.Find("Fog(Clone)"));
			m.BeKilled(true);
			Engine.RunSeconds(1.1f);
			// Unity's overloaded == reports a destroyed component as null.
			Assert.True(m == null);
			NoErrors();
		}
	}

	public class LevelEffectTests : World
	{
		[Fact]
		public void LightningClearsItsTargetAtLaunchThenLeaves()
		{
			OpenLevel();
			var prefab = Build.Prefab("Lightning");
			Build.Spine(prefab, new SkeletonDataAsset().Add("shandian", 1f, ("launch", 0.5f)).Add("jiesuan_shandian", 1f, ("launch", 0.5f)));
			prefab.AddComponent<LightManager>();
			var plain = ((GameObject)Object.Instantiate(prefab, Vector2.zero, Quaternion.identity)).GetComponent<LightManager>();
			var harvest = ((GameObject)Object.Instantiate(prefab, Vector2.zero, Quaternion.identity)).GetComponent<LightManager>();
			plain.setAnimation(5, new Vector2(2, 2));
			// Both strikes use the same prefab; the second is given the extra true flag.
			harvest.setAnimation(5, new Vector2(4, 4), true);
			Engine.RunSeconds(1.5f);
			Assert.Equal(0, level.Cell(2, 2).childCount);
			Assert.Equal(0, level.Cell(4, 4).childCount);
			// Both targets, (2,2) and (4,4), are emptied, while the untouched cell (3,3) keeps its
			// piece, and the Explosion_Five_ER one-shot is logged.
			Assert.Equal(1, level.Cell(3, 3).childCount);
			Assert.Contains("oneshot " + FmodAudioManager.Audio_Explosion_Five_ER, FMODUnity.RuntimeManager.Log);
			Engine.RunSeconds(1);
			// Both strikes destroy themselves once their 1 s clips end.
			Assert.True(plain == null && harvest == null);
			NoErrors();
		}

		[Fact]
		public void CornerBadgeAddsPowerAndGoesAtOne()
		{
			OpenLevel();
			GameObject item = level.Cell(1, 1).GetChild(0).gameObject;
			Build.Go("Item", item.transform);
			var corner = Build.Go<SpriteRenderer>("Corner", level.board);
			corner.sortingOrder = 7;
			var text = Build.Go<TextMesh>("CornerText", corner.transform);
			text.gameObject.AddComponent<MeshRenderer>();
			var m = corner.gameObject.AddComponent<CornerManager>();
			Engine.RunFrames(1);
			// On start, the badge's text takes the badge's sorting order of 7.
			Assert.Equal(7, text.GetComponent<MeshRenderer>().sortingOrder);
			m.setCorner(item, 3);
			m.setCorner(item, 9);
			// Two setCorner calls on one item add up: 3 + 9 = 12 power, shown as "12" at character
			// size 5.
			Assert.Equal(12, item.GetComponent<ItemManager>().m_Power);
			Assert.Equal("12", text.text);
			Assert.Equal(5, text.characterSize);
			// The badge is moved under the item's "Item" child.
			Assert.Same(item.transform.FindChild("Item"), corner.transform.parent);
			m.changePower(4);
			// changePower(4) changes the character size to 7.
			Assert.Equal(7, text.characterSize);
			m.changePower(1);
			Engine.RunFrames(1);
			// changePower(1) removes the badge within a frame.
			Assert.True(m == null);
		}

		/// <summary>
		/// A score prefab with a Text child, whose two colour tweens are handed to the manager as
		/// _tween and _tweenOut.
		/// </summary>
		static GameObject ScoreShow(string name)
		{
			var go = Build.Prefab(name);
			go.AddComponent<ScoreShowManager>();
			var score = Build.Text("Score", go.transform);
			Build.Set(go.GetComponent<ScoreShowManager>(), "_tween", score.gameObject.AddComponent<CommonCode.TweenColor_uGui>());
			Build.Set(go.GetComponent<ScoreShowManager>(), "_tweenOut", score.gameObject.AddComponent<CommonCode.TweenColor_uGui>());
			return go;
		}

		[Fact]
		public void FloatingScorePopsRisesAndReturnsToThePool()
		{
			OpenLevel();
			var show = (GameObject)Object.Instantiate(ScoreShow("ScoreShow"), Vector2.zero, Quaternion.identity);
			Engine.RunSeconds(0.1f);
			// 0.1 s in, the score is part-way through its scale pop.
			Assert.InRange(show.transform.localScale.x, 0.2f, 1.6f);
			Engine.RunSeconds(0.5f);
			// By 0.6 s it has risen to y = 20.
			Assert.Equal(20f, show.transform.localPosition.y, 1);
			Engine.RunSeconds(0.25f);
			Assert.True(show.activeSelf);
			Engine.RunSeconds(0.2f);
			Assert.False(show.activeSelf);
			// Between 0.85 and 1.05 s it is deactivated rather than destroyed, left at y 300 to
			// 320.
			Assert.InRange(show.transform.localPosition.y, 300f, 320f);
			NoErrors();
		}

		[Fact]
		public void ScoreLabelTakesTheColourButKeepsItsAlpha()
		{
			OpenLevel();
			var label = (GameObject)Object.Instantiate(ScoreShow("Label"), Vector2.zero, Quaternion.identity);
			label.name = "Label";
			var tween = label.transform.FindChild("Score").GetComponent<CommonCode.TweenColor_uGui>();
			tween.rwTo = new Color(1, 1, 1, 0.4f);
			Engine.RunFrames(1);
			label.GetComponent<ScoreShowManager>().setScore(30, new Color(1, 0, 0, 1));
			// setScore takes red's RGB but keeps the target's alpha of 0.4, and writes the score
			// as text.
			Assert.Equal(new Color(1, 0, 0, 0.4f).ToString(), tween.rwTo.ToString());
			Assert.Equal("30", label.transform.FindChild("Score").GetComponent<Text>().text);
		}

		[Fact]
		public void ToastShowsItsTextAndTheHeroFadesWithIt()
		{
			OpenLevel();
			var toast = Build.Go<GameToast>("Toast", level.board.parent);
			var text = Build.Text("Text", toast.transform);
			var group = toast.gameObject.AddComponent<CanvasGroup>();
			var hero = Build.Spine(Build.Go("Hero", toast.transform), MapScene.Data());
			Build.Set(toast, "m_text", text);
			Build.Set(toast, "_chaseAlpha", group);
			Build.Set(toast, "_heroRender", hero.GetComponent<MeshRenderer>());
			Build.Set(toast, "_HeroAnim", hero);
			toast.SetText("Great!");
			Assert.Equal("Great!", text.text);
			// SetText sets the text and keeps the hero hidden.
			Assert.False(hero.gameObject.activeSelf);
			group.alpha = 0.5f;
			Engine.RunFrames(2);
			Assert.True(hero.gameObject.activeSelf);
			// After two frames the hero is shown, and its material's _cColor takes the group's
			// alpha of 0.5 in every channel.
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f).ToString(), hero.GetComponent<MeshRenderer>().material.GetColor("_cColor").ToString());
			toast.ui_destroy();
			Engine.RunFrames(1);
			// ui_destroy removes the toast within a frame.
			Assert.True(toast == null);
			NoErrors();
		}

		[Fact]
		public void HeroGivesItsBonePositionAndLeavesAfterFiveMoves()
		{
			OpenLevel();
			var hero = Build.Go("Hero", level.board.parent);
			hero.transform.position = new Vector3(100, 50, 0);
			Build.Go("Bone", hero.transform).transform.localPosition = new Vector3(10, 20, 0);
			Build.Spine(hero, MapScene.Data(("5moves", 1f)), "5moves");
			var m = hero.AddComponent<HeroManager>();
			Engine.RunFrames(1);
			m.UpdatePos();
			// The position comes from the Bone child: (100, 50) + (10, 20) = (110, 70), stored on
			// the level.
			Assert.Equal(new Vector3(110, 70, 0).ToString(), level.level.m_HeroCollectPos.ToString());
			Engine.RunSeconds(1);
			// The hero removes itself once its 1 s 5moves clip ends.
			Assert.True(m == null);
		}

		[Fact]
		public void DragonCollectsThenFliesAndItsEggBreaks()
		{
			OpenLevel();
			var go = Build.Go("Dragon", level.board.parent);
			var anim = Build.Spine(go, MapScene.Data(("LD_XH", 1f), ("baoza_2", 0.5f), ("LD_fei", 1f)));
			var egg = Build.Prefab("Egg");
			Build.Spine(egg, MapScene.Data(("posui", 0.5f)), "posui");
			egg.AddComponent<DragonEggEffect>();
			var dragon = go.AddComponent<DragonManager>();
			dragon.DragonEggBreakEffect = egg;
			Engine.RunFrames(1);
			dragon.ShowDragon();
			// ShowDragon loops its clip on track 0.
			Assert.True(anim.state.GetCurrent(0).loop);
			dragon.DragonCollect();
			// DragonCollect plays baoza_2 on track 1. 0.6 s later, past its 0.5 s length, LD_fei
			// is on track 2 and the sorting order is 150.
			Assert.Equal("baoza_2", anim.state.GetCurrent(1).ToString());
			Engine.RunSeconds(0.6f);
			Assert.Equal("LD_fei", anim.state.GetCurrent(2).ToString());
			Assert.Equal(150, go.GetComponent<MeshRenderer>().sortingOrder);

			dragon.EggBreak(new Vector3(5, 5, 0));
			// EggBreak spawns the egg effect at the given point, and it is gone after its 0.5 s
			// posui clip.
			Assert.Equal(new Vector3(5, 5, 0).ToString(), GameObject.Find("Egg(Clone)").transform.position.ToString());
			Engine.RunSeconds(0.6f);
			Assert.Null(GameObject.Find("Egg(Clone)"));
			NoErrors();
		}
	}

	public class ScreenTests : World
	{
		[Theory]
		[InlineData(1080, 1920, 5f, 1f, 2730f, 1f, 1f)]
		[InlineData(1536, 2048, 4.5363f, 0.75f, 2047.5f, 1.1022f, 1.3333f)]
		public void ScreenFitFollowsTheAspect(int w, int h, float size, float scale, float height, float curtainX, float curtainY)
		{
			// The two resolutions, 1080 × 1920 and 1536 × 2048, each give their own expected
			// camera size, scaler sizes and curtain scale.
			Screen.SetResolution(w, h, true);
			var camera = Build.Go<Camera>("Main Camera");
			camera.gameObject.AddComponent<CameraAdjust>();
			var c1 = Build.Go<Canvas>("Canvas1");
			c1.gameObject.AddComponent<CanvasAdjust>();
			var s1 = Build.Go("Scaler", c1.transform).transform;
			var c2 = Build.Go<Canvas>("Canvas2");
			c2.gameObject.AddComponent<CanvasAdjust2>();
			var s2 = Build.Go("Scaler", c2.transform, true).GetComponent<RectTransform>();
			var c3 = Build.Go<Canvas>("Canvas3");
			c3.gameObject.AddComponent<CanvasAdjust3>();
			var curtain = Build.Go<Curtain>("Curtain");
			Build.Wake();
			Engine.RunFrames(1);

			Assert.Equal(size, camera.orthographicSize, 3);
			// The adjusters set up the canvases: the first to screen-space camera, the second to
			// use the main camera, and the third to world space with that camera.
			Assert.Equal(RenderMode.ScreenSpaceCamera, c1.renderMode);
			Assert.Same(camera, c2.worldCamera);
			Assert.Equal(RenderMode.WorldSpace, c3.renderMode);
			Assert.Same(camera, c3.worldCamera);
			Assert.Equal(scale, s1.localScale.x, 3);
			// The second scaler keeps a width of 1536 for both aspects; only its height changes.
			Assert.Equal(1536f, s2.sizeDelta.x);
			Assert.Equal(height, s2.sizeDelta.y, 1);
			Assert.Equal(curtainX, curtain.transform.localScale.x, 3);
			Assert.Equal(curtainY, curtain.transform.localScale.y, 3);
		}

		[Fact]
		public void FpsAveragesOverItsIntervalAndTheSpinnerTurns()
		{
			var fps = Build.Go<Text>("Fps");
			fps.gameObject.AddComponent<FPS>();
			var spinner = Build.Go<LoadingImg>("Spinner");
			Build.Wake();
			// The first interval also counts the frame it started in; the second is exact.
			Engine.RunSeconds(1.2f);
			Assert.StartsWith("FPS:", fps.text);
			// The average read after "FPS:" is 30.
			Assert.Equal(30f, float.Parse(fps.text.Substring(4), System.Globalization.CultureInfo.InvariantCulture), 1);
			// The spinner turns −270 degrees per second of game time.
			Assert.Equal(Quaternion.Euler(0, 0, -270 * Time.time).eulerAngles.z, spinner.transform.localRotation.eulerAngles.z, 2);
		}
	}
}
