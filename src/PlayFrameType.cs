/*
 * Chooses how a frame animation plays: forward only, or back and forth.
 */
using UnityEngine;

/* PlayFrameType - 帧动画播放类型
 */
public enum PlayFrameType
{
    Forward = 0,
    PingPong,
}
