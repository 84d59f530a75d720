/*
 * Controls a board item's Spine skeleton. setAnimation sets a one-shot on track 1 with time scale
 * 0, so it stays frozen until StartFly restores speed 1 and lifts the sorting order to 200. Clicks
 * on the item are forwarded to M_GamePlay with the parent object.
 */
using UnityEngine;
using System;
using Spine;

public class Item_SquareMarchManager : MonoBehaviour
{

    SkeletonAnimation m_animation;

    void Start()
    {
        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.TimeScale = 0;
        m_animation.state.End += state_End;
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        string PopName = state.GetCurrent(trackIndex).ToString();
        // The animation name is split on underscores; for example, when a name of the form
        // a_qilai_b ends, the handler loops a_feixing_b on track 2.
        string[] splitString = PopName.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);

        if (splitString[1] == "qilai")
        {
            m_animation.state.SetAnimation(2, splitString[0] + "_feixing_" + splitString[2], true);
        }
    }

    void Update()
    {

    }

    public void StartFly()
    {
        m_animation.state.TimeScale = 1;
        GetComponent<MeshRenderer>().sortingOrder = 200;
    }

    public void setAnimation(string m_action)
    {
        // The component is fetched again here so the method works even when it is called before
        // Start.
        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.SetAnimation(1, m_action, false);
        m_animation.state.TimeScale = 0;
    }

    void OnMouseDown()
    {
        M_GamePlay.Instance.ClickItem(transform.parent.gameObject, transform.parent.localPosition);
    }

    void OnMouseUp()
    {
        M_GamePlay.Instance.ClickUp(transform.parent.gameObject);
    }
}
