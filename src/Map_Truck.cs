/*
 * Moves a Spine-animated map figure between positions while scaling it and fading its shader
 * colour. It also exposes the figure's transform, animation state and colour setter. coJumpToPos
 * runs as a coroutine: position and scale tween over the duration minus 0.233 s while the colour
 * steps each frame, then it waits about 0.233 s more and sets the final position.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Map_Truck : MonoBehaviour
{
    [SerializeField]
    SkeletonAnimation _ani;                                         //动画控制器
    Transform _trans;                                               //Transform
    MeshRenderer _render;

    Map_BgCloud _lastStand;                                         //最后站立的脸谱
    /// <summary>
    /// Static, so it is computed once for all instances; -1 means it has not been set yet.
    /// </summary>
    static double _calFactor = -1;                                  //scale计算因子

    void Awake()
    {
        if (_ani == null)
            _ani = GetComponent<SkeletonAnimation>();
        _trans = transform;
        _render = GetComponent<MeshRenderer>();
        if (_calFactor < 0)
            _calFactor = 1f / Vals.Inst._mapImgScaleRange.Dis;    
    }

    #region Informations
    //transform
    public Transform rTrans
    {
        get { return _trans; }
    }

    //state
    public Spine.AnimationState rState
    {
        get { return _ani.state; }
    }
    #endregion

    #region 移动动作
    public IEnumerator coJumpToPos(Vector3 targetPos, float duration, float scaleVal,Color fadeColor)
    {
		float jumpTime = duration-0.233f;   
        transform.DOMove(targetPos, jumpTime).SetEase(Ease.Linear);
        // The target scale is taken relative to the minimum map image scale.
        scaleVal /= Vals.Inst._mapImgScale._min;
        Vector3 scale = new Vector3(scaleVal, scaleVal, 1);
        transform.DOScale(scale, jumpTime).SetEase(Ease.Linear);
        //渐变颜色
        Color curColor = _render.material.GetColor("_cColor");
        // Colour change per second. A 1 s duration gives 0.767 s of fading, and each frame adds
        // colorDis times that frame's delta time.
        Color colorDis = (fadeColor - curColor) / jumpTime;
        while (jumpTime > 0)
        {
            curColor += colorDis * Time.deltaTime;
            wColor = curColor;
            jumpTime -= Time.deltaTime;
            yield return null;
        }
        // Sets the exact target colour to remove drift from the frame steps. With a duration of
        // 0.233 s or less the loop is skipped and the colour jumps straight there.
        wColor = fadeColor;

        yield return new WaitForSeconds(0.2333f);

        _trans.position = targetPos;
       
	}
    #endregion

    #region 扩展操作
    public Map_BgCloud wLastStand
    {
        set { _lastStand = value; }
    }

    public Color wColor
    {
        set
        {
            // Renderer.material gives this renderer its own material instance, so the colour
            // change does not reach other renderers that share the material.
            _render.material.SetColor("_cColor", value);
        }
    }
    #endregion
}
