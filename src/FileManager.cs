/*
 * Stores text files in the app's persistent data folder as Base64 of their UTF-8 bytes, and reads
 * them back the same way. Errors are logged and reported through the return value rather than
 * thrown.
 */
using System;
using System.IO;
using UnityEngine;

public class FileManager
{
    /// <summary>
    /// Overwrites any existing file. Returns false if creating or writing the file fails.
    /// </summary>
    public static bool WriteFile(string fileName, string txt)
    {
        txt = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(txt));
        try
        {
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + fileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    sw.Write(txt);
                    sw.Flush();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
        return true;
    }

    public static string ReadFile(string fileName)
    {
        string path = Application.persistentDataPath + "//" + fileName;

        // A missing, unreadable or undecodable file yields an empty string. Callers treat that as
        // having no data.
        if (!File.Exists(path))
        {
            return string.Empty;
        }

        string txt = string.Empty;

        try
        {
            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
                {
                    txt = sr.ReadToEnd();
                }
            }
            // The file holds Base64 text; content in any other form fails here and ends in the
            // catch below.
            txt = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(txt));
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
        return txt;
    }

    /// <summary>
    /// Does nothing if the file is absent. A failed delete is only logged.
    /// </summary>
    public static void DeleteFile(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
