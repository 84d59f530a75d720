/*
 * Drives a dragon's Spine animations. ShowDragon loops LD_XH, DragonCollect plays baoza_2 once,
 * and when baoza_2 ends the handler loops LD_fei and raises the sorting order to 150. EggBreak
 * spawns the break-effect prefab at a given position.
 */
using UnityEngine;

public class DragonManager : MonoBehaviour
{
    SkeletonAnimation m_Animation;
    Transform m_transform;

    /// <summary>
    /// Each SetAnimation call uses this index and then advances it, so every new animation goes to
    /// the next Spine track.
    /// </summary>
    int AnimIndex = 0;
    public GameObject DragonEggBreakEffect;

    void Start()
    {
        m_transform = transform;
        m_Animation = m_transform.GetComponent<SkeletonAnimation>();
        m_Animation.state.End += state_End;
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex).ToString() == "baoza_2")
        {
            state.SetAnimation(AnimIndex++, "LD_fei", true);
            m_transform.GetComponent<MeshRenderer>().sortingOrder = 150;
        }
    }

    public void ShowDragon()
    {
        m_Animation.state.SetAnimation(AnimIndex++, "LD_XH", true);
    }

    public void DragonCollect()
    {
        m_Animation.state.SetAnimation(AnimIndex++, "baoza_2", false);
    }

    public void EggBreak(Vector3 m_pos)
    {
        Instantiate(DragonEggBreakEffect, m_pos, Quaternion.identity);
    }
}
