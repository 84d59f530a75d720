/*
 * Plays the board by tapping cells of the opened level. It checks which piece sits in each cell,
 * by the name of the cell's first child, and reads the step counter text. Two taps swap the pieces
 * and cost one step, while the guide rectangle and the game state decide which touches count. A
 * spine-animated march item is also checked for its take-off sequence.
 */
using UnityEngine;
using Xunit;
using Example;

namespace Tests
{
	public class BoardTests : World
	{
		/// <summary>
		/// Pieces are told apart by object name, so a swap shows up as two names trading cells.
		/// </summary>
		string Piece(int c, int r) { return level.Cell(c, r).GetChild(0).name; }

		[Fact]
		public void TappingTwoCellsSwapsThemAndUsesAStep()
		{
			OpenLevel();
			string a = Piece(2, 2), b = Piece(2, 3);
			level.Tap(2, 2);
			// Selecting the first cell costs nothing; the counter falls from 20 to 19 only once
			// the swap happens.
			Assert.Equal("20", level.StepText);
			level.Tap(2, 3);
			Assert.Equal(b, Piece(2, 2));
			Assert.Equal(a, Piece(2, 3));
			Assert.Equal("19", level.StepText);
			NoErrors();
		}

		[Fact]
		public void GuideIgnoresCellsOutsideItsRectangle()
		{
			OpenLevel();
			level.level.isGuiding = true;
			level.level.ActivePosMin_Guide = new Vector2(0, 0);
			level.level.ActivePosMax_Guide = new Vector2(1, 0);
			string a = Piece(0, 0), b = Piece(0, 1);
			level.Tap(0, 0);
			// (0,1) lies outside the rectangle (0,0)–(1,0), so this tap is dropped and (0,0) stays
			// selected; the later tap on (1,0), inside it, completes the swap.
			level.Tap(0, 1);
			Assert.Equal(a, Piece(0, 0));
			Assert.Equal(b, Piece(0, 1));
			Assert.Equal("20", level.StepText);
			level.Tap(1, 0);
			Assert.Equal(a, Piece(1, 0));
		}

		[Fact]
		public void ReleaseCountsWhileToolsAreInUseButPressDoesNot()
		{
			OpenLevel();
			GameObject first = level.Cell(0, 0).GetChild(0).gameObject, second = level.Cell(1, 0).GetChild(0).gameObject;
			string a = first.name;
			first.SendMessage("OnMouseDown");
			// The press on the first piece is made while playing, and the releases and the second
			// press while tools are in use; no swap results. Back in playing, one tap on (1,0)
			// swaps it with (0,0).
			M_GamePlay.Instance.m_gameState = M_GameState.useTools;
			first.SendMessage("OnMouseUp");
			second.SendMessage("OnMouseDown");
			second.SendMessage("OnMouseUp");
			Assert.Equal(a, Piece(0, 0));
			M_GamePlay.Instance.m_gameState = M_GameState.playing;
			level.Tap(1, 0);
			Assert.Equal(a, Piece(1, 0));
		}

		[Fact]
		public void MarchItemFliesOnlyAfterStartFly()
		{
			OpenLevel();
			GameObject item = Build.Go("March", level.Cell(3, 3));
			var anim = Build.Spine(item, MapScene.Data(("B_qilai_1", 0.5f), ("B_feixing_1", 1f)));
			var march = item.AddComponent<Item_SquareMarchManager>();
			Engine.RunFrames(1);
			march.setAnimation("B_qilai_1");
			Engine.RunSeconds(1);
			Assert.Equal("B_qilai_1", anim.state.GetCurrent(1).ToString());
			Assert.Null(anim.state.GetCurrent(2));
			march.StartFly();
			// StartFly raises the sorting order to 200 at once, but the looping B_feixing_1 clip
			// appears on track 2 only 0.6 s later.
			Assert.Equal(200, item.GetComponent<MeshRenderer>().sortingOrder);
			Engine.RunSeconds(0.6f);
			Assert.Equal("B_feixing_1", anim.state.GetCurrent(2).ToString());
			Assert.True(anim.state.GetCurrent(2).loop);
			NoErrors();
		}
	}
}
