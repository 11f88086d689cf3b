/*
 * Plays scripted outcome animations for one level, one public method per choice. Each method calls
 * a LevelBase result method (Failed or Success), sometimes GetAchieve, then builds a DOTween
 * Sequence whose timed callbacks toggle, recolor, reparent and move the Images held in the
 * serialized arrays below. The four plane methods share one pattern. All three hands wave, a plane
 * is thrown at 0.65s, and a final callback after the flights hides every hand and body and enables
 * a fixed mix of m_Success and m_Failed images. Nothing orders the calls; each method assumes the
 * array slots it indexes are assigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level18 : LevelBase
{
    /// <summary>
    /// Only indices 1 and 2 are used: SetL18Scissors deactivates the first and activates the
    /// second.
    /// </summary>
    public GameObject[] m_RoleAs;

    /// <summary>
    /// One entry per plane method: SetL18PlaneN throws entry N-1, so at least four are needed.
    /// </summary>
    public Image[] m_RoleAPlanes;

    /// <summary>
    /// Entry 0 is thrown by every plane method. Entry 1 is the burst that pops and shakes in
    /// SetL18Plane4. Entry 2 is set to Color.white when entry 0 is hidden.
    /// </summary>
    public Image[] m_RoleCPlanes;

    /// <summary>
    /// Same roles as m_RoleCPlanes: 0 is thrown, 1 is the burst in SetL18Plane4, and 2 is recolored
    /// white after the hit.
    /// </summary>
    public Image[] m_RoleDPlanes;

    /// <summary>
    /// Paired by index with m_RoleBodys; the end-of-sequence loops walk m_RoleHands.Length, so
    /// m_RoleBodys must be at least as long.
    /// </summary>
    public Image[] m_RoleHands;

    public Image[] m_RoleBodys;

    /// <summary>
    /// Two projectiles used only by SetL18Plane4, one aimed at each thrown plane.
    /// </summary>
    public Image[] m_Booms;

    /// <summary>
    /// Indices 0 to 2 are enabled in different combinations by the plane methods, as is m_Failed.
    /// </summary>
    public Image[] m_Success;

    public Image[] m_Failed;

    public void GetL18Paper2()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1f);
    }

    /// <summary>
    /// At 0.5s hides C plane 0 and turns entry 2 opaque white. At 1s hides that entry plus hand 2
    /// and body 2, and swaps role A object 1 for object 2.
    /// </summary>
    public void SetL18Scissors()
    {
        Failed(0, 0, 3f);
        GetAchieve(1);
        DOTween.Sequence().InsertCallback(0.5f, delegate
        {
            m_RoleCPlanes[0].enabled = false;
            m_RoleCPlanes[2].color = Color.white;
            SoundManager.Instance.PlayEffect(SoundName.effect_ligher, 1f);
        }).InsertCallback(1f, delegate
        {
            Image image13 = m_RoleCPlanes[2];
            // A chained assignment: each assignment yields false, so one value hides all three
            // Images; flag2 just holds the result.
            bool flag2 = (m_RoleBodys[2].enabled = (m_RoleHands[2].enabled = (image13.enabled = false)));
            m_RoleAs[1].SetActive(value: false);
            m_RoleAs[2].SetActive(value: true);
            SoundManager.Instance.PlayEffect(SoundName.effect_fuckq, 1f);
        });
    }

    public void SetL18Plane1()
    {
        Failed(0, 0, 3f);
        // Each hand's yoyo pair takes 0.5s: 0.25s out to 25° and 0.25s back. The second pair, from
        // 0.5s to 1.0s, swings to -25°, so every hand ends back at 0°.
        DOTween.Sequence().Insert(0f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.65f, delegate
            {
                RectTransform rectTransform = m_RoleDPlanes[0].rectTransform;
                // The Transform.parent setter keeps world position. Moving the planes under the
                // level root stops the hand rotation from carrying them, and their anchored
                // positions are then measured in the root's space, which the jump targets below
                // rely on.
                Transform transform2 = (m_RoleAPlanes[0].rectTransform.parent = (m_RoleCPlanes[0].rectTransform.parent = (rectTransform.parent = base.transform)));
                RectTransform rectTransform2 = m_RoleDPlanes[0].rectTransform;
                Quaternion identity2 = Quaternion.identity;
                // Resets world rotation so the planes fly level instead of keeping the hand's tilt
                // at release.
                Quaternion quaternion = (m_RoleAPlanes[0].rectTransform.rotation = (m_RoleCPlanes[0].rectTransform.rotation = (rectTransform2.rotation = identity2)));
                m_RoleCPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-800f, -470f), 30f, 1, 1f);
                m_RoleDPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1130f, -370f), 20f, 1, 0.6f);
                // A jump power of 0 makes this a straight 0.3s slide, unlike the arcs of the other
                // two planes.
                m_RoleAPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1280f, -330f), 0f, 1, 0.3f);
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
            })
            .InsertCallback(1.75f, delegate
            {
                for (int i = 0; i < m_RoleHands.Length; i++)
                {
                    Image image6 = m_RoleHands[i];
                    bool flag = (m_RoleBodys[i].enabled = false);
                    image6.enabled = flag;
                }
                // Enables success images 1 and 2 and failed image 0. SetL18Plane3 and SetL18Plane4
                // enable other combinations.
                Image image7 = m_Success[2];
                bool flag2 = (m_Success[1].enabled = true);
                image7.enabled = flag2;
                m_Failed[0].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
            });
    }

    /// <summary>
    /// Identical to SetL18Plane1 except that role A plane 1 is thrown on a high arc while spinning.
    /// </summary>
    public void SetL18Plane2()
    {
        Failed(0, 0, 3f);
        DOTween.Sequence().Insert(0f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.65f, delegate
            {
                RectTransform rectTransform = m_RoleDPlanes[0].rectTransform;
                Transform transform2 = (m_RoleAPlanes[1].rectTransform.parent = (m_RoleCPlanes[0].rectTransform.parent = (rectTransform.parent = base.transform)));
                RectTransform rectTransform2 = m_RoleDPlanes[0].rectTransform;
                Quaternion identity2 = Quaternion.identity;
                Quaternion quaternion = (m_RoleAPlanes[1].rectTransform.rotation = (m_RoleCPlanes[0].rectTransform.rotation = (rectTransform2.rotation = identity2)));
                m_RoleCPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-800f, -470f), 30f, 1, 1f);
                m_RoleDPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1130f, -370f), 20f, 1, 0.6f);
                // A jump power of 200 gives a tall arc. Over the same 1s the plane rotates to
                // 180°, so it lands upside down.
                m_RoleAPlanes[1].rectTransform.DOJumpAnchorPos(new Vector2(-1180f, -330f), 200f, 1, 1f);
                m_RoleAPlanes[1].rectTransform.DORotate(new Vector3(0f, 0f, 180f), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
            })
            .InsertCallback(1.75f, delegate
            {
                for (int i = 0; i < m_RoleHands.Length; i++)
                {
                    Image image7 = m_RoleHands[i];
                    bool flag = (m_RoleBodys[i].enabled = false);
                    image7.enabled = flag;
                }
                Image image8 = m_Success[2];
                bool flag2 = (m_Success[1].enabled = true);
                image8.enabled = flag2;
                m_Failed[0].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
            });
    }

    /// <summary>
    /// Same flow as SetL18Plane1 with role A plane 2 on a short 0.8s hop. It also calls
    /// GetAchieve(2) and ends with success 2 and failed 0 and 1.
    /// </summary>
    public void SetL18Plane3()
    {
        Failed(0, 0, 3f);
        GetAchieve(2);
        DOTween.Sequence().Insert(0f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.65f, delegate
            {
                RectTransform rectTransform = m_RoleDPlanes[0].rectTransform;
                Transform transform2 = (m_RoleAPlanes[2].rectTransform.parent = (m_RoleCPlanes[0].rectTransform.parent = (rectTransform.parent = base.transform)));
                RectTransform rectTransform2 = m_RoleDPlanes[0].rectTransform;
                Quaternion identity2 = Quaternion.identity;
                Quaternion quaternion = (m_RoleAPlanes[2].rectTransform.rotation = (m_RoleCPlanes[0].rectTransform.rotation = (rectTransform2.rotation = identity2)));
                m_RoleCPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-800f, -470f), 30f, 1, 1f);
                m_RoleDPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1130f, -370f), 20f, 1, 0.6f);
                // The hop ends at 0.65 + 0.8 = 1.45s, before the 1.75s final callback.
                m_RoleAPlanes[2].rectTransform.DOJumpAnchorPos(new Vector2(-900f, -330f), 20f, 1, 0.8f);
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
            })
            .InsertCallback(1.75f, delegate
            {
                for (int i = 0; i < m_RoleHands.Length; i++)
                {
                    Image image7 = m_RoleHands[i];
                    bool flag = (m_RoleBodys[i].enabled = false);
                    image7.enabled = flag;
                }
                m_Success[2].enabled = true;
                Image image8 = m_Failed[0];
                bool flag2 = (m_Failed[1].enabled = true);
                image8.enabled = flag2;
                SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
            });
    }

    /// <summary>
    /// The only method that calls Success. After the shared throw, two projectiles hit the D and C
    /// planes in turn, each spawning a burst and dropping its plane, and the final callback waits
    /// until 3s for role A plane 3's 2s flight.
    /// </summary>
    public void SetL18Plane4()
    {
        Success(1, 1, 4f);
        GetAchieve(0);
        DOTween.Sequence().Insert(0f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[0].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[1].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, 25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0.5f, m_RoleHands[2].rectTransform.DORotate(new Vector3(0f, 0f, -25f), 0.25f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.65f, delegate
            {
                RectTransform rectTransform = m_RoleDPlanes[0].rectTransform;
                Transform transform2 = (m_RoleAPlanes[3].rectTransform.parent = (m_RoleCPlanes[0].rectTransform.parent = (rectTransform.parent = base.transform)));
                RectTransform rectTransform2 = m_RoleDPlanes[0].rectTransform;
                Quaternion identity2 = Quaternion.identity;
                Quaternion quaternion = (m_RoleAPlanes[3].rectTransform.rotation = (m_RoleCPlanes[0].rectTransform.rotation = (rectTransform2.rotation = identity2)));
                // Linear ease keeps the C plane's horizontal speed steady, so its arrival time can
                // be matched by boom 1 below.
                m_RoleCPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1100f, -400f), 30f, 1, 1.2f).SetEase(Ease.Linear);
                m_RoleDPlanes[0].rectTransform.DOJumpAnchorPos(new Vector2(-1200f, -300f), 20f, 1, 0.6f).SetEase(Ease.Linear);
                m_RoleAPlanes[3].rectTransform.DOJumpAnchorPos(new Vector2(-1000f, -330f), 20f, 1, 2f);
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
            })
            .InsertCallback(0.95f, delegate
            {
                m_Booms[0].rectTransform.parent = base.transform;
                m_Booms[0].enabled = true;
                m_Booms[0].rectTransform.DOAnchorPos(new Vector2(-1200f, -300f), 0.3f).OnComplete(delegate
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_boom, 1f);
                    m_RoleDPlanes[1].rectTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
                    {
                        // When the shake completes, the burst shrinks back to zero.
                        m_RoleDPlanes[1].rectTransform.DOShakeRotation(0.25f, 0.3f, 100, 90f, fadeOut: true).OnComplete(delegate
                        {
                            m_RoleDPlanes[1].rectTransform.DOScale(Vector3.zero, 0.15f);
                        });
                        m_Booms[0].enabled = false;
                        // The plane's Image is disabled here, yet it keeps falling and spinning.
                        // Entry 2 is recolored to white in the same step.
                        m_RoleDPlanes[0].enabled = false;
                        m_RoleDPlanes[2].color = Color.white;
                        m_RoleDPlanes[0].rectTransform.DOAnchorPosY(-400f, 0.5f);
                        // Two 0.25s restart loops of -360° give two full turns in 0.5s, matching
                        // the 0.5s drop.
                        m_RoleDPlanes[0].rectTransform.DORotate(new Vector3(0f, 0f, -360f), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(2, LoopType.Restart);
                    });
                });
            })
            .InsertCallback(1.55f, delegate
            {
                m_Booms[1].rectTransform.parent = base.transform;
                m_Booms[1].enabled = true;
                m_Booms[1].rectTransform.DOAnchorPos(new Vector2(-1100f, -400f), 0.3f).OnComplete(delegate
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_boom, 1f);
                    m_RoleCPlanes[1].rectTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
                    {
                        m_RoleCPlanes[1].rectTransform.DOShakeRotation(0.25f, 0.3f, 100, 90f, fadeOut: true).OnComplete(delegate
                        {
                            m_RoleCPlanes[1].rectTransform.DOScale(Vector3.zero, 0.15f);
                        });
                        m_Booms[1].enabled = false;
                        m_RoleCPlanes[0].enabled = false;
                        m_RoleCPlanes[2].color = Color.white;
                        // Drops to y -450 instead of the D plane's -400.
                        m_RoleCPlanes[0].rectTransform.DOAnchorPosY(-450f, 0.5f);
                        m_RoleCPlanes[0].rectTransform.DORotate(new Vector3(0f, 0f, -360f), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(2, LoopType.Restart);
                    });
                });
            })
            .InsertCallback(3f, delegate
            {
                for (int i = 0; i < m_RoleHands.Length; i++)
                {
                    Image image8 = m_RoleHands[i];
                    bool flag = (m_RoleBodys[i].enabled = false);
                    image8.enabled = flag;
                }
                // Enables success 0 and failed 1 and 2, a combination no other method uses.
                m_Success[0].enabled = true;
                Image image9 = m_Failed[2];
                bool flag2 = (m_Failed[1].enabled = true);
                image9.enabled = flag2;
                SoundManager.Instance.PlayEffect(SoundName.effect_wohe, 1f);
            });
    }
}
