/*
 * Builds the level scene by hand, in the shape a scene file would give it, and reads back what the
 * head UI shows. Create makes each root with Build.Go so it starts inactive, fills component
 * fields by name with Build.Set, keeps effects and the victory popup as inactive prefabs, and
 * calls Build.Wake only after the game root, the skill man and the head bar are complete. SetGoals
 * pushes goals, star thresholds and skills into the head. StepText, Goals, Stars, Cell and
 * CellReport find children by the exact names Create gives them, so renaming an object here breaks
 * those readers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Scene 2, a level: the level manager, a 5x5 board of pieces, the head UI with goals, score
	/// and the college skill, and the effects it spawns as prefabs.
	/// </summary>
	public class LevelScene
	{
		public LevelManager level;
		public M_GamePlay play;
		public UIHeadManager head;
		public SkillManManager skill;
		public Transform board;
		/// <summary>
		/// The same array goes to the level manager in Create and to the head in SetGoals; the
		/// first entry's NeedCount of 10 is the count Program collects to ready the skill.
		/// </summary>
		public M_CollegeSkill[] skills =
		{
			new M_CollegeSkill { Index = M_CollegeSkillIndex.Skill_12_CreateCrossMarch, NeedCount = 10, Collections = Collections.Item_R },
			new M_CollegeSkill { Index = M_CollegeSkillIndex.Skill_3_CreateFourMarch_C, NeedCount = 8, Collections = Collections.Item_Y },
		};
		/// <summary>
		/// A piece is named "Item_" plus one of these codes, chosen per cell by (c * 2 + r * 3) %
		/// 6; cell (0,0) gives B, (1,0) gives O and (0,1) gives R.
		/// </summary>
		static readonly string[] Colours = { "B", "G", "O", "R", "V", "Y" };

		public static SkeletonDataAsset SkillManData()
		{
			return MapScene.Data(("RC", 1f), ("XH", 1f), ("TZ", 0.5f), ("TZ_XH", 1f), ("XH_SJ", 0.3f), ("TZ_SJ", 0.3f), ("xunhuan", 1f))
				.Add("CF", 0.8f, ("QQ", 0.4f))
				.Add("ruchang", 1f, ("qitiao_RC", 0.2f), ("yuanjian", 0.5f), ("luodi_RC", 0.6f))
				.Add("tuichang", 1f, ("qitiao_TC", 0.2f), ("luodi_TC", 0.8f));
		}

		public static LevelScene Create()
		{
			var s = new LevelScene();
			Build.Go<Camera>("Main Camera");
			// Parentless, so it is created inactive and held for Build.Wake; everything built
			// under it stays asleep until then.
			var game = Build.Go("Game");

			s.level = Build.Go<LevelManager>("LevelManager", game.transform);
			// Build.Set reaches non-public fields by reflection and throws MissingFieldException
			// when no field of the class or its bases has that name.
			Build.Set(s.level, "_glbScaleTrans", game.transform);
			s.level.m_Collections = new[] { Collections.Item_B, Collections.Item_G, Collections.Item_O };
			s.level.m_Needs = Build.Sprites("need", 13);
			s.level.m_CollegeSkills = s.skills;

			s.play = Build.Go<M_GamePlay>("GamePlay", game.transform);
			s.board = Build.Go("Board", game.transform).transform;
			for (int c = 0; c < 5; c++)
				for (int r = 0; r < 5; r++)
				{
					// Cells are named column then row and placed one unit apart, column on x and
					// row on y; Cell(c, r) finds them by this name.
					var cell = Build.Go("Cell_" + c + "_" + r, s.board);
					cell.transform.localPosition = new Vector3(c, r, 0);
					// The piece is the cell's only child, which Tap and CellReport read as child
					// 0.
					var item = Build.Go("Item_" + Colours[(c * 2 + r * 3) % 6], cell.transform);
					item.AddComponent<AnimationPlay>();
					item.AddComponent<ItemManager>();
				}
			// Under the inactive prefab holder it never wakes itself; Instantiate names a clone
			// with a "(Clone)" suffix, which is the name Program searches for.
			var victory = Build.Prefab("PopupVictory");
			victory.AddComponent<PopupManager_Victory>();
			Build.Set(s.play, "m_Board", s.board);
			Build.Set(s.play, "m_PopupVictory", victory);

			var score = Build.Go<ScoreManager>("ScoreManager", game.transform);
			var star = Build.Prefab("StarLight");
			star.AddComponent<EvaluateAnim>();
			Build.Spine(star, MapScene.Data(("shining", 0.5f)));
			Build.Set(score, "m_StarLight", star);

			var pool = Build.Go<PoolMaster>("PoolMaster", game.transform);
			var burst = Build.Prefab("MultyExplosionEffect");
			Build.Spine(burst, MapScene.Data(("MB", 0.5f), ("JN_DJ", 0.5f)));
			burst.AddComponent<MultyExPlosionEffect>();
			Build.Set(pool, "_prefabs", new[] { burst });

			// SkillMan comes first because Head stores the manager it returns; Wake runs last so
			// no component wakes before its fields are set.
			s.skill = SkillMan();
			s.head = Head(s.skill);
			Build.Wake();
			return s;
		}

		static SkillManManager SkillMan()
		{
			var skill = Build.Go<SkillManManager>("SkillMan", null, true);
			var scaler = Build.Go("Scaler", skill.transform, true);
			Build.Set(skill, "m_scaler", scaler.transform);
			Build.Set(skill, "m_Anim_SkillMan", Build.Spine(Build.Go("SkillManAnim", scaler.transform), SkillManData(), "XH", true));
			var bar = Build.Go<CanvasGroup>("Bar", scaler.transform, true);
			bar.alpha = 0;
			Build.Set(skill, "m_BarGroup", bar);
			Build.Set(skill, "Text_CollectCount", Build.Text("Text_CollectCount", bar.transform));
			Build.Set(skill, "Image_CollectBar", Build.Image("Image_CollectBar", bar.transform));
			Build.Set(skill, "Image_CollectOrig", Build.Image("Image_CollectOrig", bar.transform));
			Build.Set(skill, "Image_CollectFinal", Build.Image("Image_CollectFinal", bar.transform));
			Build.Set(skill, "Image_CollectFill", Build.Image("Image_CollectFill", bar.transform));
			Build.Set(skill, "m_iconList", Build.Sprites("skill_icon", 6));
			Build.Set(skill, "m_barList", Build.Sprites("skill_bar", 3));
			return skill;
		}

		static UIHeadManager Head(SkillManManager skill)
		{
			var ui = Build.Go("UIHead", null, true);
			var head = Build.Go<Image>("Head", Build.Go("Scaler", ui.transform, true).transform, true).transform;
			Build.Text("Step_Text", head);
			Build.Image("Bar_Gray", Build.Go("ProgressBar", head, true).transform);
			foreach (var part in new[] { "CollegeSkill", "CollegeSkill_N" })
			{
				var p = Build.Go(part, head, true).transform;
				Build.Image("HeadImg", p);
				Build.Image("Image_Collection", p);
				Build.Image("SkillType_Image", Build.Go("SkillType", p, true).transform);
				if (part == "CollegeSkill") Build.Text("Collections", p);
			}
			var conditions = Build.Go<HorizontalLayoutGroup>("Conditions", head, true);
			for (int i = 1; i <= 3; i++)
			{
				// Named Condition1 to Condition3, matching the path Goals builds as
				// "Conditions/Condition" + i.
				var c = Build.Go("Condition" + i, conditions.transform, true).transform;
				Build.Image("Full", c).enabled = false;
				Build.Text("NeedCount", c);
				Build.Image("NeedItem", c).gameObject.AddComponent<Animation>();
			}
			var stars = new GameObject[3];
			// Each star starts with the off sprite; Stars counts only those whose sprite is later
			// named bar_star_on.
			for (int i = 0; i < 3; i++) stars[i] = Build.Image("Star" + i, head, Build.Sprite("bar_star_off")).gameObject;
			var joker = Build.Spine(Build.Go("Joker", head), MapScene.Data(("5moves", 1f)));
			var shadow = Build.Image("SkillShadow", head);
			shadow.gameObject.SetActive(false);

			var m = ui.AddComponent<UIHeadManager>();
			m.m_Stars = new[] { Build.Sprite("bar_star_off"), Build.Sprite("bar_star_on") };
			m.m_SkillIcons = Build.Sprites("skill_type", 13);
			m.m_StarGos = stars;
			Build.Set(m, "_jokerAni", joker);
			Build.Set(m, "m_collectionGroup", conditions);
			Build.Set(m, "ConditionTrans", conditions.transform);
			Build.Set(m, "m_skillManager", skill);
			Build.Set(m, "skillShadowImage", shadow);
			return m;
		}

		// What the board does when the level starts: the goals, the star thresholds and the skills.
		public void SetGoals()
		{
			// Goal i takes collection i - 1 and asks for 10 + 5 * i pieces, so 15, 20 and 25; its
			// need sprite sits at one more than the collection's value.
			for (int i = 1; i <= 3; i++)
				head.ResetCondition(i, level.m_Needs[1 + (int)level.m_Collections[i - 1]], Vector2.one, Quaternion.identity, 10 + 5 * i, 0);
			head.setStars(new[] { 0.3f, 0.6f, 0.9f });
			head.SetCollegeSkillCount(2);
			head.SetCollegeSkill(skills[0], skills[1]);
		}

		Transform Head() { return head.transform.FindChild("Scaler").FindChild("Head"); }

		public string StepText { get { return Head().FindChild("Step_Text").GetComponent<Text>().text; } }

		public string Goals()
		{
			var parts = new string[3];
			for (int i = 1; i <= 3; i++)
			{
				Transform c = Build.Find(Head(), "Conditions/Condition" + i);
				parts[i - 1] = c.FindChild("NeedCount").GetComponent<Text>().text + " x " + c.FindChild("NeedItem").GetComponent<Image>().sprite.name;
			}
			return string.Join(", ", parts);
		}

		public int Stars()
		{
			int n = 0;
			for (int i = 0; i < 3; i++) if (Head().FindChild("Star" + i).GetComponent<Image>().sprite.name == "bar_star_on") n++;
			return n;
		}

		// The clip on the skill man's newest track.
		public string SkillManClip()
		{
			var man = Build.Get<SkeletonAnimation>(skill, "m_Anim_SkillMan");
			// Both the animation and the track index are private fields of the skill man, read by
			// name with Build.Get; the result is the track entry's ToString.
			return man.state.GetCurrent(Build.Get<int>(skill, "Anim_Index")).ToString();
		}

		public Transform Cell(int c, int r) { return board.FindChild("Cell_" + c + "_" + r); }

		// A finger pressed and lifted on the piece in a cell.
		public void Tap(int c, int r)
		{
			// SendMessage calls the named method on the piece's components, so a press and a
			// release land in the same frame on whatever object is child 0 now.
			GameObject item = Cell(c, r).GetChild(0).gameObject;
			item.SendMessage("OnMouseDown");
			item.SendMessage("OnMouseUp");
		}

		public string CellReport(int c, int r)
		{
			// Only the child's name is reported, so a swap shows as a different colour code after
			// "Item_".
			return "cell (" + c + "," + r + ") now holds " + Cell(c, r).GetChild(0).name;
		}
	}
}
