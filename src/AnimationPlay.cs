/*
 * Forwards mouse presses and releases on a board item's clickable child to M_GamePlay, passing the
 * parent object and, for presses, the parent's local position. While LevelManager.isGuiding is
 * set, clicks outside the guide's active rectangle are ignored. Presses reach ClickItem only in
 * the playing state, while releases reach ClickUp in both the playing and useTools states.
 */
using UnityEngine;

public class AnimationPlay : MonoBehaviour
{
    Transform m_transform;
    Transform m_NormalTransform;
    LevelManager m_levelManager;

    void Start()
    {
        m_transform = transform;
        m_levelManager = LevelManager.Instance;
    }

    void OnMouseDown()
    {
        // The parent's local position is tested against the guide bounds, and every comparison is
        // strict, so a position exactly on ActivePosMin_Guide or ActivePosMax_Guide still passes.
        Vector2 m_currentColIndex = m_transform.parent.localPosition;

        if (m_levelManager.isGuiding)
        {
            if (m_currentColIndex.x < m_levelManager.ActivePosMin_Guide.x || m_currentColIndex.x > m_levelManager.ActivePosMax_Guide.x ||
                m_currentColIndex.y < m_levelManager.ActivePosMin_Guide.y || m_currentColIndex.y > m_levelManager.ActivePosMax_Guide.y)
            {
                return;
            }
        }

        if (M_GamePlay.Instance.m_gameState == M_GameState.playing)
        {
            M_GamePlay.Instance.ClickItem(transform.parent.gameObject, transform.parent.localPosition);
        }
    }

    void OnMouseUp()
    {
        // This uses the same bounds test as OnMouseDown, so during a guide a release outside the
        // rectangle never reaches ClickUp.
        Vector2 m_currentColIndex = m_transform.parent.localPosition;

        if (m_levelManager.isGuiding)
        {
            if (m_currentColIndex.x < m_levelManager.ActivePosMin_Guide.x || m_currentColIndex.x > m_levelManager.ActivePosMax_Guide.x ||
                m_currentColIndex.y < m_levelManager.ActivePosMin_Guide.y || m_currentColIndex.y > m_levelManager.ActivePosMax_Guide.y)
            {
                return;
            }
        }

        if (M_GamePlay.Instance.m_gameState == M_GameState.playing || M_GamePlay.Instance.m_gameState == M_GameState.useTools)
        {
            M_GamePlay.Instance.ClickUp(transform.parent.gameObject);
        }
    }
}
