/*
 * A four-digit combination lock popup: each button steps its own digit, and matching either stored
 * code opens the matching drawer in the current level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop16Lock : PopBase
{
    public Text[] m_Texts;
    private int[] m_MyKey = new int[4];
    private string m_Key1 = "9527";
    private string m_Key2 = "6996";

    public void Btn_ItemClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_gameclick);

        // Digits wrap from 9 back to 0. After every press all four are joined in order, for
        // example 1,0,4,2 into 1042, and compared with both codes.
        m_MyKey[index]++;
        m_MyKey[index] %= 10;

        m_Texts[index].text = m_MyKey[index].ToString();

        string check = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            check += m_MyKey[i];
        }

        if (check.Equals(m_Key1))
        {
            (m_WindowGame.m_LevelNow as Level16).OpenDraw1();
        }
        else if (check.Equals(m_Key2))
        {

            (m_WindowGame.m_LevelNow as Level16).OpenDraw2();
        }
    }
}
