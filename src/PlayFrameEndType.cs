using UnityEngine;

/* PlayFrameEndType - 帧动画结束类型，可用于协程
 */
public enum PlayFrameEndType
{
    /// <summary>
    /// 什么也不做
    /// </summary>
    None = 0,

    /// <summary>
    /// 给定物体失能
    /// </summary>
    Disable,

    /// <summary>
    /// 销毁给定物体
    /// </summary>
    Destroy,
}
