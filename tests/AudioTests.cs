/*
 * Drives the FmodAudioManager singleton through one-shots, loops and music, and checks what
 * reached RuntimeManager.Log. The log is a list of "oneshot", "start", "stop", "pause" and
 * "resume" entries, each followed by an event name. The exact counts and the positional Skip(3)
 * only hold if each test starts with an empty log. The PlayerPrefs keys AudioOpen and MusicOpen
 * switch sound and music off.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using FMODUnity;

namespace Tests
{
	public class AudioTests : World
	{
		static FmodAudioManager Audio { get { return FmodAudioManager.Instance; } }
		/// <summary>
		/// Counts exact matches only, so a "start X" entry never counts toward "oneshot X".
		/// </summary>
		static int Count(string entry) { return RuntimeManager.Log.Count(l => l == entry); }

		[Fact]
		public void OneShotPlaysOncePer015SecondsPerEvent()
		{
			Audio.PlayAudio(FmodAudioManager.Audio_Item1);
			Audio.PlayAudio(FmodAudioManager.Audio_Item1);
			Audio.PlayAudio(FmodAudioManager.Audio_Item4);
			Assert.Equal(1, Count("oneshot " + FmodAudioManager.Audio_Item1));
			Assert.Equal(1, Count("oneshot " + FmodAudioManager.Audio_Item4));
			// 0.2 s is past the 0.15 s window, so the next Item1 call logs a second one-shot.
			Engine.RunSeconds(0.2f);
			Audio.PlayAudio(FmodAudioManager.Audio_Item1);
			Assert.Equal(2, Count("oneshot " + FmodAudioManager.Audio_Item1));
		}

		[Fact]
		public void SoundOffPlaysNothing()
		{
			PlayerPrefs.SetInt("AudioOpen", 0);
			Engine.RunSeconds(0.2f);
			Audio.PlayAudio(FmodAudioManager.Audio_Item5);
			Audio.PlayAudio(FmodAudioManager.Audio_car_idle_loop, true);
			Audio.PlayAudio(FmodAudioManager.Audio_big_bomb, "Power", 2);
			// With sound off, none of the three call forms (one-shot, looped, or with the "Power"
			// value 2) adds an entry.
			Assert.Empty(RuntimeManager.Log);
		}

		[Fact]
		public void LoopStartsOnceUntilStopped()
		{
			string loop = "start " + FmodAudioManager.Audio_car_idle_loop;
			Audio.PlayAudio(FmodAudioManager.Audio_car_idle_loop, true);
			Audio.PlayAudio(FmodAudioManager.Audio_car_idle_loop, true);
			Assert.Equal(1, Count(loop));
			Audio.StopAudio(FmodAudioManager.Audio_car_idle_loop);
			Assert.Equal(1, Count("stop " + FmodAudioManager.Audio_car_idle_loop));
			Audio.PlayAudio(FmodAudioManager.Audio_car_idle_loop, true);
			Audio.PlayAudio(FmodAudioManager.Audio_Cover_in, true);
			Audio.StopAllAudios();
			Assert.Equal(2, Count("stop " + FmodAudioManager.Audio_car_idle_loop));
			Assert.Equal(1, Count("stop " + FmodAudioManager.Audio_Cover_in));
		}

		[Fact]
		public void MusicSwitchesResumesAndPauses()
		{
			Audio.PlayMusic(FmodAudioManager.Music_Map);
			Audio.PlayMusic(FmodAudioManager.Music_Fight);
			// Switching tracks stops the old music before the new one starts.
			Assert.Equal(new[] { "start " + FmodAudioManager.Music_Map, "stop " + FmodAudioManager.Music_Map, "start " + FmodAudioManager.Music_Fight }, RuntimeManager.Log);
			Audio.StopMusic();
			Audio.PlayMusic(FmodAudioManager.Music_Fight);
			// StopMusic pauses rather than stops, so playing the same track again logs a resume
			// instead of a second start.
			Assert.Equal(new[] { "pause " + FmodAudioManager.Music_Fight, "resume " + FmodAudioManager.Music_Fight }, RuntimeManager.Log.Skip(3));

			PlayerPrefs.SetInt("MusicOpen", 0);
			Audio.PlayMusic(FmodAudioManager.Music_Map);
			// Three switch entries plus pause and resume make five, and with MusicOpen at 0
			// nothing more is logged.
			Assert.Equal(5, RuntimeManager.Log.Count);
		}
	}
}
