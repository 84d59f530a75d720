/*
 * Shares map sprites, head images and the loading canvas through a static Instance set in Awake.
 */
using UnityEngine;

public class MapSource : MonoBehaviour
{

    public Sprite[] m_collections;
    [HideInInspector]
    public Sprite[] HeadImgs = new Sprite[1000];
    public GameObject m_LoadingCanvas;

    public static MapSource Instance = null;

    void Awake()
    {
        Instance = this;
    }
}
