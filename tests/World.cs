using System.Linq;
using UnityEngine;
using Xunit;
using Example;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test starts from a fresh world: the engine reset, the game's cross-scene flags cleared
	/// and the example's scene builders registered as the scene loader.
	/// </summary>
	public abstract class World
	{
		protected MapScene map;
		protected LevelScene level;

		protected World()
		{
			Engine.Reset();
			M_Functions.IsTestMod = false;
			M_Functions.IsScreenshotMod = false;
			M_GameData.isChallengeMod = false;
			Engine.SceneLoader = n => { if (n == 1) map = MapScene.Create(); else level = LevelScene.Create(); };
		}

		protected void OpenMap(float seconds = 3)
		{
			Engine.LoadScene(1);
			Engine.RunSeconds(seconds);
		}

		protected void OpenLevel()
		{
			Engine.LoadScene(2);
			Engine.RunFrames(1);
			level.SetGoals();
			Engine.RunSeconds(0.6f);
		}

		protected void NoErrors()
		{
			Assert.Empty(Engine.Errors.Select(e => e.ToString()));
		}
	}
}
