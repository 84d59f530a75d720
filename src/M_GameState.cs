/// <summary>
/// States of M_GamePlay.m_gameState, which starts as playing.
/// </summary>
public enum M_GameState
{
	playing,
	useTools,
}
