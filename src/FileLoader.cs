/*
 * Saves and loads any serializable object with BinaryFormatter to a file named after the given
 * string plus .data inside Application.dataPath. MissionData holds static mission fields that can
 * be read from anywhere.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class MissionData
{
    public static string        humanObjectName;
    public static string        dogObjectName;
    public static int           houseID;
}

public class FileLoader
{

    public static void SaveFile(string filename, object data)
    {
         BinaryFormatter   formatter = new BinaryFormatter();
         using FileStream  file      = File.Open(Application.dataPath + "/" + filename + ".data", FileMode.Create);
         formatter.Serialize(file, data);
         file.Close();
    }

    public static object LoadFile(string filename)
    {
        BinaryFormatter   formatter = new BinaryFormatter();
        using FileStream  file      = File.Open(Application.dataPath + "/" + filename + ".data", FileMode.OpenOrCreate);
        object            data      = formatter.Deserialize(file);
        file.Close();
        
        return data;
    }
    
    /// <summary>
    /// Checks the same path that SaveFile and LoadFile build.
    /// </summary>
    public static bool IsFileExits(string filename)             => File.Exists(Application.dataPath + "/" + filename + ".data");
}
