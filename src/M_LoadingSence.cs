/// <summary>
/// The screen that started the loading overlay.
/// </summary>
public enum M_LoadingSence
{
	LoadingFromMap,
	LoadingFromVictory,
	LoadingFromVictory_Challenge,
	LoadingFromFail,
	LoadingTitle,
	LoadingExitLevel,
	LoadingChallenge,
	LoadingFromVictory_Replay,
}
