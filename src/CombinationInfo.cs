using System;

/// <summary>
/// A bag recipe: when every item in m_ItemName is held, those marked in m_Destroy are removed and
/// m_CombinationItemName is given.
/// </summary>
[Serializable]
public class CombinationInfo
{
    public string[] m_ItemName;

    public bool[] m_Destroy;

    public string m_CombinationItemName;
}
