/*
 * Checks that a saved value is stored as Base64 JSON and reloaded from that file.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

public class SaveDataTests : GameTest
{
    [Fact]
    public void ValuesSetAreReadBackFromTheBase64FileAfterTheMemoryCopyIsDropped()
    {
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "Answer", "42");
        string file = Path.Combine(m_SaveFolder, AppConst.GameGlobalFile);
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
        Assert.Contains("Answer", json);

        // Clearing the cache makes InitSerializeData read from disk.
        GameDataManager.m_SerializeDataes.Clear();
        GameDataManager.InitSerializeData(AppConst.GameGlobalFile);
        Assert.Equal("42", Saved("Answer"));
    }
}
