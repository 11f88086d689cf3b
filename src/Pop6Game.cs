/*
 * Runs a marble game popup. Init spends the player's big or normal marble, and Btn_Go shoots it at
 * the first target still active. Update waits until every ball has slowed below 0.1, then scores
 * with CheckBall, which removes each ball whose owner differs from its region, ownership having
 * passed along through Pop6GameBall collisions. After the player's shot settles, the opponent gets
 * one return shot. A big marble wins at once, while with the normal marble any point in slot 0
 * loses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop6Game : PopBase
{
    public Text[] m_Scores;
    public Pop6GameBall[] m_Balls;
    public RectTransform m_GoTrans;
    private Window_Bag m_WindowBag;
    internal bool m_SelectAble = true;
    private Vector2 m_LastMousePos;
    private bool m_BallMoving = true;
    private bool m_StopCheck;
    private int[] m_Score = new int[2];
    private int m_UseBallIndex;
    private bool m_FirstTime;

    public override void Init()
    {
        base.Init();

        m_WindowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        if (m_WindowBag.HasItem("L6BigMarbles"))
        {
            // Index 4 is the big marble and 3 the normal one. Only the big one ends the game in
            // success on its first scoring.
            m_UseBallIndex = 4;
            m_WindowBag.DeleteItem("L6BigMarbles");
        }
        else
        {
            m_UseBallIndex = 3;
            m_WindowBag.DeleteItem("L6Marbles");
        }

        m_Balls[m_UseBallIndex].gameObject.SetActive(true);

        SoundManager.Instance.PlayEffect(SoundName.effect_gameStart);
    }

    private void Update()
    {
        // Any ball faster than 0.1 ends the frame early, so scoring waits until all balls have
        // settled.
        for (int i = 0; i < m_Balls.Length; i++)
        {
            if (m_Balls[i].m_Rigibody.velocity.magnitude > 0.1f)
            {
                m_BallMoving = true;

                return;
            }
        }

        m_BallMoving = false;

        if (m_StopCheck)
        {
            CheckBall();

            m_StopCheck = false;

            CoroutineManager.Instance.DelayTime(1, () =>
            {
                // m_FirstTime lets the opponent take a single return shot, 1s after the player's
                // shot settles; CheckBall also sets it once it has decided the game.
                if (!m_FirstTime)
                {
                    int index = 0;

                    // Takes the first active target among indices 0 to 2. If none is left, the
                    // targets are cleared and the player wins.
                    for (; index < 3; index++)
                    {
                        if (m_Balls[index].gameObject.activeInHierarchy)
                        {
                            break;
                        }
                    }

                    if (index >= 3)
                    {
                        m_WindowGame.ClosePop(m_PopName);

                        (m_WindowGame.m_LevelNow as Level6).GameSuccess();

                        return;
                    }

                    m_Balls[index].m_Time = Time.realtimeSinceStartup;

                    // The force here is a flat 200, not scaled by mass. The fresh m_Time makes
                    // this ball the newest striker in collisions.
                    m_Balls[index].m_Rigibody.AddForce((m_Balls[m_UseBallIndex].transform.position - m_Balls[index].transform.position).normalized * 200);

                    m_FirstTime = m_BallMoving = true;

                    CoroutineManager.Instance.DelayTime(0.1f, () =>
                    {
                        m_StopCheck = true;
                    });

                    SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
                }
            });
        }
    }

    public void CheckBall()
    {
        for (int i = 0; i < m_Balls.Length; i++)
        {
            if (!m_Balls[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            if (m_Balls[i].m_RegionBelongUser == m_Balls[i].m_BelongUser)
            {
                continue;
            }

            // Copies i because the for loop variable is shared by all the closures.
            int k = i;

            // Five 0.1s yoyo fades leave the ball faded, since the loop count is odd. It is
            // deactivated at 0.5s, before the return shot 1s later searches for active targets.
            m_Balls[i].GetComponent<Image>().DOFade(0, 0.1f).SetLoops(5, LoopType.Yoyo).OnComplete(
                () =>
                {
                    m_Balls[k].gameObject.SetActive(false);
                });

            // A ball now owned by the user scores in slot 1; any other ball scores in slot 0.
            if (m_Balls[i].m_BelongUser)
            {
                m_Score[1]++;
            }
            else
            {
                m_Score[0]++;
            }
        }

        m_Scores[0].text = m_Score[0].ToString();

        m_Scores[1].text = m_Score[1].ToString();

        SoundManager.Instance.PlayEffect(SoundName.effect_defen);

        if (m_UseBallIndex == 4)
        {
            m_FirstTime = true;

            CoroutineManager.Instance.DelayTime(1, () =>
            {
                m_WindowGame.ClosePop(m_PopName);

                (m_WindowGame.m_LevelNow as Level6).GameSuccess();

            });
        }
        else
        {
            if (m_Score[0] > 0)
            {
                m_FirstTime = true;

                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    m_WindowGame.ClosePop(m_PopName);

                    (m_WindowGame.m_LevelNow as Level6).GameFail();
                });
            }
        }
    }
    public void Btn_Go()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        m_Balls[m_UseBallIndex].m_Time = Time.realtimeSinceStartup;

        for (int i = 0; i < 3; i++)
        {
            if (m_Balls[i].gameObject.activeInHierarchy)
            {
                // Multiplying by mass cancels the mass in the resulting speed change, so the big
                // and normal marbles leave at the same speed.
                m_Balls[m_UseBallIndex].m_Rigibody.AddForce((m_Balls[i].transform.position - m_Balls[m_UseBallIndex].transform.position).normalized * m_Balls[m_UseBallIndex].m_Rigibody.mass * 200);
                break;
            }
        }

        m_BallMoving = true;

        m_GoTrans.localScale = Vector3.zero;

        // The 0.1s delay lets physics start the ball moving first. Without it, Update could find
        // every ball still and score before the shot.
        CoroutineManager.Instance.DelayTime(0.1f, () =>
        {
            m_StopCheck = true;
        });

        m_WindowGame.m_LevelNow.m_StepNow = 3;
    }
}
