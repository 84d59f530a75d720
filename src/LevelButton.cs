/*
 * Shows one level's map button in one of three states, decided against M_GameData's last unlocked
 * level: the current level with no stars, an earlier level with its earned stars, or locked.
 * Clicks pass the level number to MainMapManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

	[SerializeField]
	private GameObject m_LevelButton;
	[SerializeField]
	private Image[] Image_Stars;
	[SerializeField]
	private Sprite[] Sprite_levels;
	[SerializeField]
	private Sprite[] Sprite_stars;
	[SerializeField]
	private Image Image_LevelButton;
	[SerializeField]
	private Image Image_LevelLock;
	[SerializeField]
	private Text Text_Level;

	private int level = 1;

	public void setLevelInMap(int level)//传入多少关卡的信息
	{
		this.level = level;
		StartCoroutine(refreshLevel());
	}

	private System.Collections.IEnumerator refreshLevel()
	{
		// The refresh runs one frame after setLevelInMap is called, not at once.
		yield return 0;
		if(level == M_GameData.getLastLevel())//判断关卡是否为最后解锁的关卡
		{
			Image_LevelLock.enabled = false;
			m_LevelButton.SetActive(true);
			Image_LevelButton.sprite = Sprite_levels[1];//设置关卡按钮背景图片
			for(int i = 0;i < 3;i++)
			{
                Image_Stars[i].enabled = false;
			}
			Text_Level.text = level.ToString();
		}
		else if(level < M_GameData.getLastLevel() || M_Functions.IsTestMod)//判断是否小于最后解锁的关卡  或者直接自动解锁
		{
			Image_LevelLock.enabled = false;
			m_LevelButton.SetActive(true);
			Image_LevelButton.sprite = Sprite_levels[0];
			// Test mode takes this branch even for levels past the last unlocked one, so they show
			// as unlocked with their stars.
			int n_star = M_GameData.getLevelStar(level);
			for(int i = 0;i < 3;i++)
			{
				Image_Stars[i].enabled = true;
				// Slots below the earned count get the filled sprite: with 2 stars, slots 0 and 1
				// use Sprite_stars[1] and slot 2 uses Sprite_stars[0].
				if(i < n_star)
				{
					Image_Stars[i].sprite = Sprite_stars[1];
				}
				else
				{
					Image_Stars[i].sprite = Sprite_stars[0];
				}
			}
			Text_Level.text = level.ToString();
		}
		else
		{
			Image_LevelLock.enabled = true;
			m_LevelButton.SetActive(false);
		}
	}

	public void LevelButtonClick()//防止连续快速跳入几个关卡内部，进行不正常操作
	{
		// Returns early while the "LevelButtonClick" time lock reports a click within the
		// 0.2-second window.
		if(Common_Expand.isTimeLock("LevelButtonClick",0.2f)) return;
		MainMapManager._inst.LevelButtonClick(level);
	}
}
