using System.Collections;
using UnityEngine;

/// <summary>
/// The board's input: a pressed and released cell is selected, and a second one swaps with it,
/// using a step.
/// </summary>
public class M_GamePlay : MonoBehaviour
{
	public static M_GamePlay Instance;

	public M_GameState m_gameState = M_GameState.playing;
	public bool isHarvest;

	// 棋盘，子物体为格子
	[SerializeField]
	Transform m_Board;
	[SerializeField]
	GameObject m_PopupVictory;

	GameObject m_pressedItem;
	GameObject m_selectedItem;

	void Awake()
	{
		Instance = this;
	}

	public void ClickItem(GameObject item, Vector3 localPos)
	{
		m_pressedItem = item;
	}

	public void ClickUp(GameObject item)
	{
		if (item != m_pressedItem)
		{
			m_pressedItem = null;
			return;
		}
		m_pressedItem = null;
		if (m_selectedItem == null || m_selectedItem == item)
		{
			m_selectedItem = item;
			return;
		}
		Swap(m_selectedItem.transform, item.transform);
		m_selectedItem = null;
		LevelManager m_levelManager = LevelManager.Instance;
		m_levelManager.m_Steps--;
		m_levelManager.m_UIHeadManager.changeStep(m_levelManager.m_Steps);
	}

	void Swap(Transform a, Transform b)
	{
		Transform itemA = a.childCount > 0 ? a.GetChild(0) : null;
		Transform itemB = b.childCount > 0 ? b.GetChild(0) : null;
		if (itemA != null)
		{
			itemA.SetParent(b);
			itemA.localPosition = Vector3.zero;
		}
		if (itemB != null)
		{
			itemB.SetParent(a);
			itemB.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// The five-match bolt has hit: the piece in the target cell is removed.
	/// </summary>
	public IEnumerator resetFiveMarchExplosionItems(int index, Vector2 targetPos, bool isHarvest = false)
	{
		for (int i = 0; i < m_Board.childCount; i++)
		{
			Transform cell = m_Board.GetChild(i);
			Vector2 d = (Vector2)cell.localPosition - targetPos;
			if (d.x * d.x + d.y * d.y < 1f)
			{
				for (int j = 0; j < cell.childCount; j++)
				{
					Destroy(cell.GetChild(j).gameObject);
				}
			}
		}
		yield return null;
	}

	public void StartPopupVictory()
	{
		Instantiate(m_PopupVictory, Vector2.zero, Quaternion.identity);
	}
}
