/*
 * Tests of the map's vertical scroll: sections recycling and snapping, the return to the player,
 * the bend of a section near the top, and the sun, backgrounds, stars and style layers that follow
 * the scroll distance. ScrollTo holds the map at a distance y by starting a drag and setting the
 * content's anchoredPosition.y to -y.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class MapScrollTests : World
	{
		[Fact]
		public void DragUpMovesBottomSectionToTopAndBackRestoresIt()
		{
			OpenMap();
			Assert.Equal("1-3 | 4-6 | 7-9", Report.Sections(map));
			// A drag of -1100 shifts the visible sections by one group of three.
			Build.Drag(map.scroll.gameObject, map.scroll, -1100);
			Assert.Equal("4-6 | 7-9 | 10-12", Report.Sections(map));
			// Released 100 past the section edge, the map snaps back onto it.
			Engine.RunSeconds(1.5f);
			Assert.Equal(-1000, map.content.anchoredPosition.y, 1);
			Build.Drag(map.scroll.gameObject, map.scroll, 1000);
			Assert.Equal("1-3 | 4-6 | 7-9", Report.Sections(map));
			NoErrors();
		}

		[Fact]
		public void MapSentBackUpToThePlayerFromBelowTakesItsTime()
		{
			// With LastLevel 4 the map returns to the player at a position below the top, so a
			// drag back to 0 starts a timed return.
			PlayerPrefs.SetInt("LastLevel", 4);
			OpenMap(0.1f);
			Build.Drag(map.scroll.gameObject, map.scroll, 1000);
			Assert.Equal(0, map.content.anchoredPosition.y, 1);
			// The return lasts 1.2 s, so after 0.6 s the content lies strictly between the top and
			// -1600.
			Assert.Equal(1.2f, map.clips.ReBackToPlayerPos(), 3);
			Engine.RunSeconds(0.6f);
			Assert.InRange(map.content.anchoredPosition.y, -1599, -1);
			NoErrors();
		}

		Image Image(string name) { return map.main.transform.parent.FindChild("GlobalScale").FindChild(name).GetComponent<Image>(); }

		// The finger holds the map at a scroll distance.
		void ScrollTo(float y)
		{
			// The drag is begun first so the map treats the move as held by a finger and does not
			// snap; one frame then applies the scroll effects.
			map.scroll.GetComponent<EventTriggerListener>().OnBeginDrag(new UnityEngine.EventSystems.PointerEventData());
			map.content.anchoredPosition = new Vector2(0, -y);
			Engine.RunFrames(1);
		}

		[Fact]
		public void FlungPastASectionTheNewMiddleLosesTheBendItHadAtTheTop()
		{
			OpenMap();
			// This reads the map's private dictionary of section slots, so that the same
			// RectTransform can be followed between slots.
			var sections = Build.Get<System.Collections.Generic.Dictionary<int, RectTransform>>(map.clips, "m_mapClipLists");
			ScrollTo(500);
			RectTransform top = sections[2];
			Assert.NotEqual(0f, top.pivot.y, 2);
			// At 1600 the section that was bent in slot 2 has moved into slot 1, and within 0.2 s
			// its pivot eases back to 0.
			ScrollTo(1600);
			Assert.Same(top, sections[1]);
			Engine.RunSeconds(0.2f);
			Assert.Equal(0f, top.pivot.y, 3);
			NoErrors();
		}

		[Fact]
		public void SkyFollowsTheMapWhileItRestsOffTheSnap()
		{
			PlayerPrefs.SetInt("LastLevel", 7);
			OpenMap(0.5f);
			// LastLevel 7 rests the content at -2000, so the sun is at 160 - 0.012 × 2000 = 136.
			Assert.Equal(-2000, map.content.anchoredPosition.y, 1);
			// The sun turns 0.012 degrees a unit of scroll from 160.
			Assert.Equal(136f, Build.Get<Transform>(map.clips, "SunTrans").localRotation.eulerAngles.z, 1);
			NoErrors();
		}

		[Fact]
		public void BackgroundsStarsAndStylesFollowTheScroll()
		{
			OpenMap();
			// In the last section of group 2 the upper background and the stars fade together.
			ScrollTo(28500);
			Assert.Equal(0.5f, Image("BgUp").color.a, 2);
			Assert.Equal("map_bg2", Image("BgUp").sprite.name);
			Assert.Equal("map_bg0", Image("BgDown").sprite.name);
			Assert.Equal(0.5f, Build.Get<CanvasGroup>(map.clips, "group_stars").alpha, 2);

			// Style 0 spans 1000..4000 and fades over half of the 256 change distance at each end.
			ScrollTo(1064);
			// 1064 is 64 units into the 128-unit fade at the start, which gives alpha 0.5; 3936 is
			// 64 units before the end, where only the curtain fades and the background stays at 1.
			Assert.Equal(0.5f, Image("StyleBg0").color.a, 2);
			Assert.Equal(0.5f, Image("StyleCurtain0").color.a, 2);
			ScrollTo(2000);
			Assert.Equal(1f, Image("StyleCurtain0").color.a, 2);
			ScrollTo(3936);
			Assert.Equal(1f, Image("StyleBg0").color.a, 2);
			Assert.Equal(0.5f, Image("StyleCurtain0").color.a, 2);
			NoErrors();
		}
	}
}
