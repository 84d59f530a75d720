using UnityEngine;

/// <summary>
/// A piece on the board.
/// </summary>
public class ItemManager : MonoBehaviour
{
	public int m_Power = 0;
}
