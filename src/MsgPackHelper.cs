/*
 * Serializes objects with MsgPack's ObjectPacker and writes or reads the bytes as files under
 * Application.persistentDataPath, with path relative to that directory. Load returns null when the
 * file does not exist, so callers must handle null as well as cast the result to the requested
 * type. The static constructor copies the Key and IV of a newly created Triple DES provider into
 * static fields.
 */
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
public class MsgPackHelper
{
    #region private static DES
    private static byte[] DesKey;
    private static byte[] DesIV;

    static MsgPackHelper()
    {
        var des = new TripleDESCryptoServiceProvider();
        DesKey = des.Key;
        DesIV = des.IV;
    }
    #endregion

    public static byte[] Pack(object value)
    {
        var packer = new MsgPack.ObjectPacker();

        return packer.Pack(value);
    }

    /// <summary>
    /// File.WriteAllBytes replaces any existing file at that path.
    /// </summary>
    public static void Save(string path, object value)
    {
        var bytes = Pack(value);
        File.WriteAllBytes(Application.persistentDataPath + "/" + path, bytes);
		Debug.Log ("Saved MsgPack " + Application.persistentDataPath + "/" + path);


    }

    public static object UnPack(byte[] bytes, System.Type type)
    {
        var packer = new MsgPack.ObjectPacker();

        return packer.Unpack(type, bytes);
    }

    public static object Load(string path, System.Type type)
    {
        if (!File.Exists(Application.persistentDataPath + "/" + path))
        {
            return null;
        }

        var bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + path);
		Debug.Log ("Loaded MsgPack " +  Application.persistentDataPath + "/" + path);

        return UnPack(bytes, type);
    }
}
