/*
 * Keeps one static Hashtable of key/value pairs in memory and saves it as JSON text in a file
 * under the persistent data path, with every byte XOR-ed against an eight-byte array that is
 * stored in the table itself under "zzxxcc". init must run before any getter, setter or save,
 * because it creates the table and loads the file if one exists. Setters change only memory, and
 * nothing reaches disk until save runs. The same xorbytes call both masks and unmasks, since
 * XOR-ing with the same bytes twice gives back the input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Text;

/// <summary>
/// 数据缓存储存，作异或加密处理
/// </summary>
public class SaveData
{
	static Hashtable valueHash;
	
	static string path = Application.persistentDataPath + "/can.txt";
	
	static bool isInit = false;
	
	public static bool needXor = true;

    static FileStream fs;
	
	public static void setInt (string key, int value)
	{
		valueHash[key] = value;
	}
	
	public static int getInt (string key)
	{
        // A missing key reads as null, so it gives 0. Any other value is parsed from its text, so
        // a value whose text is not an integer makes int.Parse throw.
        if (valueHash[key] == null)
        {
            return 0;
        }
		return int.Parse (valueHash[key].ToString ());
	}
	
	public static void setStr (string key, string value)
	{
		valueHash[key] = value;
	}
	
	public static string getStr (string key)
	{
		// A missing key gives null here, so ToString throws. Unlike getInt, there is no default.
		return valueHash[key].ToString ();
	}

    public static void setHash(string key, Hashtable value)
    {
        valueHash[key] = value;
    }

    public static Hashtable getHash(string key)
    {
        // Gives null both for a missing key and for a value that is not a Hashtable.
        return valueHash[key] as Hashtable;
    }

    public static void removeKey(string key)
    {
        valueHash.Remove(key);
    }
	
	public static void save ()
	{
		ASCIIEncoding ascii = new ASCIIEncoding ();
		// ASCIIEncoding writes '?' for any character outside ASCII, so such text does not come
		// back unchanged.
		byte[] bytes = ascii.GetBytes (MiniJSON.jsonEncode (valueHash));
		Debug.Log (path);
		try {
			byte[] xorBytes = xorbytes (bytes);
            // Close at the end of each save leaves CanWrite false, so every save after the first
            // opens a new stream. FileMode.Create truncates the file, so each save replaces the
            // whole file.
            if (fs == null)
            {
                fs = new FileStream(path, FileMode.Create);
            }
            else if (fs.CanWrite == false)
            {
                fs = new FileStream(path, FileMode.Create);
            }
            fs.Write(xorBytes, 0, bytes.Length);
            fs.Close();
		} catch (Exception e) {
			Debug.LogError ("Save Error: " + e.Message);
			// A failed write is closed too, so the next save does not reuse its stream.
			if (fs != null) fs.Close();
		}
	}

    public static void clear()
    {
        Debug.LogError("warning: you maybe dont need clear the data!!!");
        // Resets the table to just the mask entry and writes it out, so any earlier data in the
        // file is replaced.
        valueHash = new Hashtable() { { "zzxxcc", new byte[]{ 1, 2, 3, 4, 5, 6, 7, 8 } } };
        save();
    }
	
	public static void init ()
	{
		if (isInit) {
			return;
		}
		Debug.Log ("init--> " + path);

        // The mask goes into the table before the file is read, because xorbytes takes it from
        // valueHash["zzxxcc"].
        valueHash = new Hashtable() { { "zzxxcc", new byte[]{ 1, 2, 3, 4, 5, 6, 7, 8 } } };

		if (File.Exists (path)) {
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] bytes = File.ReadAllBytes(path);
			byte[] xorBytes = xorbytes(bytes);
            valueHash = MiniJSON.jsonDecode(ascii.GetString(xorBytes)) as Hashtable;
            if (valueHash == null)
            {
                valueHash = new Hashtable() { { "zzxxcc", new byte[]{ 1, 2, 3, 4, 5, 6, 7, 8 } } };
            }
            else
            {
                // The decoded table's entry for this key came from JSON, so it is set back to the
                // byte array that xorbytes expects.
                valueHash["zzxxcc"] = new byte[]{ 1, 2, 3, 4, 5, 6, 7, 8 };
            }
            Debug.LogError(ascii.GetString(xorBytes));
		} else {
			Debug.Log ("create file");
			fs = File.Create (path);
			fs.Close();
		}
		isInit = true;
	}
	
	static byte[] xorbytes (byte[] bytes)
	{
		if (needXor) {
			byte[] valuebytes = valueHash["zzxxcc"] as byte[];
			byte[] re = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++) {
				// Bytes cycle through the eight mask bytes. For example, byte 10 uses mask element
				// 10 % 8 = 2.
				int index = i % 8;
				re[i] = (byte)(bytes[i] ^ valuebytes[index]);
			}
			return re;
		} else {
			// When needXor is false, the input array is returned as is. A file written with one
			// setting cannot be read back with the other.
			return bytes;
		}
	}
}
