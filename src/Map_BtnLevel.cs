/*
 * A map level button that holds its zero-based level index.
 */
using UnityEngine;

public class Map_BtnLevel : MonoBehaviour
{
	// 从0开始的关卡序号
	public int rwIndex = 0;
}
