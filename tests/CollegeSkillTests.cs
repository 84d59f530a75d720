/*
 * Exercises the level's college skill: the skill panel in the head bar, the skill man's spine
 * clips and skin, charging through AddCollegeCollection, launching, swapping skills and the
 * harvest ending. Waits of several seconds let the skill man finish his entrance before charge
 * changes are checked. Each launch needs isCollegeSkillLaunching set to true beforehand, and
 * firing the skill clears it again. The properties below read the panel's texts, fill image and
 * current clip afresh on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class CollegeSkillTests : World
	{
		Transform Skill { get { return Build.Find(level.head.transform, "Scaler/Head/CollegeSkill"); } }
		string Left { get { return Skill.FindChild("Collections").GetComponent<Text>().text; } }
		SkeletonAnimation Man { get { return Build.Get<SkeletonAnimation>(level.skill, "m_Anim_SkillMan"); } }
		/// <summary>
		/// Name of the clip the skill man is playing, as reported by the level helper.
		/// </summary>
		string Playing { get { return level.SkillManClip(); } }
		Image Fill { get { return Build.Get<Image>(level.skill, "Image_CollectFill"); } }
		string Bar { get { return Build.Get<Text>(level.skill, "Text_CollectCount").text; } }

		[Fact]
		public void ChargedSkillLaunchesAndSpendsItsCharge()
		{
			OpenLevel();
			Assert.Equal("hong", Man.skeleton.Skin);
			Assert.Equal("skill_type12", Build.Find(Skill, "SkillType/SkillType_Image").GetComponent<Image>().sprite.name);
			Assert.Equal("need5", Skill.FindChild("Image_Collection").GetComponent<Image>().sprite.name);
			Engine.RunSeconds(4);
			Assert.Equal("XH", Playing);

			level.head.AddCollegeCollection(5);
			Engine.RunSeconds(1);
			// Left is what is still missing and Bar is the charge over the need, so charging 5
			// toward a need of 10 gives "5" and "5/10".
			Assert.Equal("5", Left);
			Assert.Equal("5/10", Bar);
			// The fill is not the plain ratio: 5 of 10 shows 0.49, and a full charge shows 0.7.
			Assert.Equal(0.49f, Fill.fillAmount, 2);
			Assert.False(level.head.isSkillReady());
			level.head.AddCollegeCollection(5);
			Engine.RunSeconds(1);
			Assert.True(level.head.isSkillReady());
			Assert.Equal(0.7f, Fill.fillAmount, 2);

			// Charged, the man waits in TZ_XH; a launch plays CF, whose QQ event fires the skill.
			Assert.Equal("TZ_XH", Playing);
			level.level.isCollegeSkillLaunching = true;
			level.head.StartLaunchSkill();
			GameObject shadow = level.head.transform.FindChild("Scaler").FindChild("Head").FindChild("SkillShadow").gameObject;
			Assert.True(shadow.activeSelf);
			Assert.Equal("CF", Playing);
			Engine.RunSeconds(0.5f);
			// Firing resets the charge, so Left returns to the full need of 10.
			Assert.Equal("10", Left);
			Assert.False(level.level.isCollegeSkillLaunching);
			Engine.RunSeconds(0.6f);
			Assert.False(shadow.activeSelf);
			NoErrors();
		}

		[Fact]
		public void TappingTheSkillSwapsSkillsEachKeepingItsCharge()
		{
			OpenLevel();
			Engine.RunSeconds(4);
			level.head.AddCollegeCollection(2);
			Engine.RunSeconds(1);
			// Tapping the panel swaps to the other skill, which has a need of 8 and its own charge
			// starting at 0/8; the first skill keeps its 2.
			Build.Click(Skill.gameObject);
			Assert.Equal("huang", Man.skeleton.Skin);
			Assert.Equal(M_CollegeSkillIndex.Skill_3_CreateFourMarch_C, level.level.m_CollegeSkills[0].Index);
			Assert.Equal("0/8", Bar);
			level.head.AddCollegeCollection(5);
			// 8 − 5 = 3 left on the second skill.
			Assert.Equal("3", Left);
			Assert.Equal("5/8", Bar);

			Build.Click(Skill.gameObject);
			Assert.Equal("hong", Man.skeleton.Skin);
			// Back on the first skill, its stored 2 of 10 leaves 8.
			Assert.Equal("8", Left);
			Assert.Equal("2/10", Bar);
			Engine.RunFrames(1);
			// Swapping back also spawns a MultyExplosionEffect on the next frame.
			Assert.NotNull(GameObject.Find("MultyExplosionEffect(Clone)"));

			// After the skill man's new entrance, a full charge launches as before.
			Engine.RunSeconds(5);
			level.head.AddCollegeCollection(8);
			Engine.RunSeconds(2);
			Assert.True(level.head.isSkillReady());
			Assert.Equal("TZ_XH", Playing);
			level.level.isCollegeSkillLaunching = true;
			level.head.StartLaunchSkill();
			Engine.RunSeconds(1.5f);
			Assert.Equal("10", Left);
			Assert.False(level.level.isCollegeSkillLaunching);
			NoErrors();
		}

		[Fact]
		public void HarvestEndOpensVictoryWhicheverEndsFirst()
		{
			OpenLevel();
			Engine.RunSeconds(4);
			level.head.StartHarvest();
			Engine.RunSeconds(1.2f);
			Assert.Equal("xunhuan", Playing);
			Assert.Null(GameObject.Find("PopupVictory(Clone)"));
			level.head.SetHarvestEnd();
			// SetHarvestEnd switches to tuichang at once, and the victory popup appears one frame
			// later.
			Assert.Equal("tuichang", Playing);
			Engine.RunFrames(1);
			Assert.NotNull(GameObject.Find("PopupVictory(Clone)"));
			NoErrors();
		}
	}
}
