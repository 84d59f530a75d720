/*
 * Plays a lightning bolt and triggers an explosion at the bolt's launch event. setAnimation stores
 * the target index and position, sets the lighting_5 or harvestLightning action on track 1 and
 * slows playback. On launch, M_GamePlay.resetFiveMarchExplosionItems runs as a coroutine on this
 * component, and the bolt destroys itself when its track ends.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {

    SkeletonAnimation m_animation;
    Vector2 m_LightingTargetPos;
    int index;

    void Start () {
        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.End += state_End;
        m_animation.state.Event += state_Event;
	}

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "launch")
        {
            // Both the harvest variant and the plain bolt run the explosion as a coroutine.
            if (state.GetCurrent(trackIndex).ToString() == M_Functions.AniamtionAction.harvestLightning)
            {
                // The extra true argument is passed only when the harvest action is playing.
                // Because the coroutine belongs to this component, Unity stops it when the bolt's
                // GameObject is destroyed.
                StartCoroutine(M_GamePlay.Instance.resetFiveMarchExplosionItems(index, m_LightingTargetPos, true));
            }
            else
            {
                StartCoroutine(M_GamePlay.Instance.resetFiveMarchExplosionItems(index, m_LightingTargetPos));
            }

            FmodAudioManager.Instance.PlayAudio(FmodAudioManager.Audio_Explosion_Five_ER);
        }
    }

    public void setAnimation(int n, Vector2 m_targetPos)
    {
        setAnimation(n, m_targetPos, false);
    }

    public void setAnimation(int n, Vector2 m_targetPos, bool isHarvest)
    {
        index = n;
        m_LightingTargetPos = m_targetPos;
        // The component is looked up again because setAnimation can run before Start.
        m_animation = GetComponent<SkeletonAnimation>();
        string ActionName = M_Functions.AniamtionAction.lighting_5;
        if (isHarvest)
        {
            ActionName = M_Functions.AniamtionAction.harvestLightning;
        }
        m_animation.state.SetAnimation(1, ActionName, false);
        m_animation.state.End += state_End;
        // A random factor from 0.9 to 1.1, halved, gives a time scale between 0.45 and 0.55 for
        // each bolt.
        m_animation.timeScale = Random.Range(0.9f, 1.1f) * 0.5f;
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        Destroy(gameObject);
    }
}
