/*
 * Loads one column of the GameData_Language table into a dictionary keyed by the string id in the
 * first column, and answers lookups by that id. Init picks the language saved in the GameGlobal
 * data and defaults to GetNowLanguage. ChangeLanguage steps through columns 1 to 7, saving the
 * choice and reloading the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private Dictionary<string, string> m_LanguageDic = new Dictionary<string, string>();
    public int m_LanguageNow { get; private set; }

    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }
    public void Init()
    {
        int languageID = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, GetNowLanguage().ToString()).ToInt();
        InitLanguage(languageID);
    }
    public void ChangeLanguage()
    {
        // Wraps around: from 7 the next value is 8, which resets to 1, so column 0 (the id column)
        // is never chosen.
        m_LanguageNow++;
        if (m_LanguageNow > 7)
        {
            m_LanguageNow = 1;
        }
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, m_LanguageNow.ToString());
        InitLanguage(m_LanguageNow);
    }
    private void InitLanguage(int language)
    {
        m_LanguageDic.Clear();
        TextAsset gameData = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language");
        GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(gameData.text);
        for (int i = 0; i < gameDatas.Datas.Length; i++)
        {
            // Column 0 of each row is the id and the column at index language is the text.
            // Dictionary.Add throws if two rows share an id, and the Clear above keeps a reload
            // from hitting that.
            m_LanguageDic.Add(gameDatas.Datas[i].Data[0], gameDatas.Datas[i].Data[language]);
        }
        m_LanguageNow = language;
    }
    public string GetLanguage(string languageID)
    {
        string languange = string.Empty;
        if (!m_LanguageDic.TryGetValue(languageID, out languange))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", languageID));
            languange = string.Empty;
        }
        return languange;
    }
    public string GetLanguage(LanguageID languageID)
    {
        // The enum's numeric value is the id; for example, a member with value 12 looks up key
        // "12".
        return GetLanguage(((int)languageID).ToString());
    }
    public bool ContainsKey(string languageID)
    {
        return m_LanguageDic.ContainsKey(languageID);
    }
    public int GetNowLanguage()
    {
        return 1;
    }
}
