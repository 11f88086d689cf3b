/*
 * Tracks a marble's owner and passes it on through collisions; Pop6Game reads this to score.
 */
using UnityEngine;

public class Pop6GameBall : MonoBehaviour
{
    public bool m_RegionBelongUser;
    public Pop6Game m_PopGame;
    public Rigidbody2D m_Rigibody;

    internal bool m_BelongUser;
    internal float m_Time;

    private void Awake()
    {
        m_BelongUser = m_RegionBelongUser;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        Pop6GameBall ball = other.gameObject.GetComponent<Pop6GameBall>();

        if (ball == null)
        {
            return;
        }

        // The ball with the older m_Time yields. For example, a shot stamped 10 hitting a ball
        // stamped 0 gives that ball time 10 and the shooter's owner.
        if (m_Time < ball.m_Time)
        {
            return;
        }

        ball.m_Time = m_Time;
        ball.m_BelongUser = m_BelongUser;

        SoundManager.Instance.PlayEffect(SoundName.effect_hit);
    }
}
