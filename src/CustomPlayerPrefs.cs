/*
 * Typed getters and setters for int, float, string and bool values, all passing through
 * PlayerPrefsSecure, so game code stores preferences through one static API. Booleans are stored
 * as the strings "true" or "false" and parsed back by GetBoolData. AddIntData reads the int value
 * and writes back the sum. FindContainsKey treats a non-positive number, or a string that
 * UtilManager.StringNullCheck flags, as no entry. Deletion goes straight to Unity's PlayerPrefs,
 * and a single key is first passed through PlayerPrefsSecure.Encrypt.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class CustomPlayerPrefs : MonoBehaviour
{
    static Dictionary<string, int> keyTable;

    public static void SetIntData(string key, int value)
    {
        PlayerPrefsSecure.SetInt(key, value);
    }
    
    public static void SetFloatData(string key, float value)
    {
        PlayerPrefsSecure.SetFloat(key, value);
    }
    
    public static void SetStringData(string key, string value)
    {
        PlayerPrefsSecure.SetString(key, value);
    }

    /// <summary>
    /// Only the two lowercase spellings are written; GetBoolData also accepts upper-case and
    /// title-case forms.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        if(value)
        {
            PlayerPrefsSecure.SetString(key, "true");
        }
        else
        {
            PlayerPrefsSecure.SetString(key, "false");
        }
    }

    public static bool GetBoolData(string key)
    {
        string getData = GetStringData(key);

        bool b = false;

        // Any value other than the six listed spellings, such as "yes" or "1", falls to default
        // and yields false.
        switch (getData)
        {
            case "true":
                b = true;
                break;
            case "TRUE":
                b = true;
                break;
            case "True":
                b = true;
                break;
            case "false":
                b = false;
                break;
            case "FALSE":
                b = false;
                break;
            case "False":
                b = false;
                break;
            default:
                b = false;
                break;
        }

        return b;
    }
    
    public static int GetIntData(string key)
    {
        return PlayerPrefsSecure.GetInt(key);
    }
    
    public static float GetFloatData(string key)
    {
        return PlayerPrefsSecure.GetFloat(key);
    }

    public static string GetStringData(string key)
    {
        return PlayerPrefsSecure.GetString(key);
    }

    /// <summary>
    /// キーに設定された値に対して引数の値を加算させて代入する
    /// </summary>
    /// <param name="key"></param>
    /// <param name="intValue"></param>
    public static void AddIntData(string key, int intValue)
    {
        //キーに対応された値を加算
        int resultValue = GetIntData(key) + intValue;

        //代入
        SetIntData(key, resultValue);
    }

    /// <summary>
    /// 指定したキーにデータが登録されているかどうか
    /// </summary>
    public static bool FindContainsKey(int findKeyType, string key)
    {
        // 0 selects int, 1 float and 2 string. Zero or negative numbers count as not set, so a
        // stored 0 reads the same as no entry, and any other findKeyType skips every check and
        // returns true.
        switch (findKeyType)
        {
            case 0:
                int findKeyData = GetIntData(key);
                if (findKeyData <= 0)
                {
                    return false;
                }
                break;
            case 1:
                float findKeyData1 = GetFloatData(key);
                if (findKeyData1 <= 0)
                {
                    return false;
                }
                break;
            case 2:
                string findKeyData2 = GetStringData(key);
                if (UtilManager.StringNullCheck(findKeyData2))
                {
                    return false;
                }
                break;
        }
        return true;
    }


    /// <summary>
    /// 全てのCustomPlayerPrefsDataを削除
    /// </summary>
    public static void AllRegistDestroy()
    {
        // DeleteAll clears every PlayerPrefs entry, not only the ones written through this class.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// カスタムプレイヤープリファブからキーのデータを削除
    /// </summary>
    public static void DeleteRegistKey(string key)
    {
        string resultKey = string.Empty;
        // Deletion uses the key as transformed by PlayerPrefsSecure.Encrypt, not the plain key the
        // caller passed.
        resultKey = PlayerPrefsSecure.Encrypt(key);
        PlayerPrefs.DeleteKey(resultKey);
    }
}
