/*
 * Loads a file from StreamingAssets through WWW into the static XmlString, and deserializes XML
 * text into a MyTest object. GetXML is a coroutine, so XmlString is only filled after it has
 * yielded.
 */
using UnityEngine;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class XmlReader 
{
    public static string LocalPath;//Path of the XML
    public static string XmlString;//This will hold the string for Deserializing

    //Retriving the XML
    public static IEnumerator GetXML(string fileName)
    {
        //Select the path of the file to read from the StreamingAssets folder inside the project
        if (Application.platform == RuntimePlatform.Android)
        {
            LocalPath = Application.streamingAssetsPath + "/" + fileName;
            Debug.Log(LocalPath);
        }
        else
        {
            LocalPath = "file://" + Application.streamingAssetsPath + "/" + fileName;
            Debug.Log(LocalPath);
        }
        WWW www = new WWW(LocalPath);
        // Yields on the request until it completes and copies its text after each resume.
        while (!www.isDone)
        {
            Debug.Log("Getting GetXML");
            yield return www;
            XmlString = www.text;
        }
        Debug.Log(XmlString);
    }

    /// <summary>
    /// Encodes the string as UTF-8 bytes and reads them back with XmlSerializer. The XmlResolver is
    /// null, so external resources referenced by the document are not loaded. Callers cast the
    /// result to MyTest.
    /// </summary>
    public static object DeserializeObject(string str)
    {
        XmlSerializer xs = new XmlSerializer(typeof(MyTest));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(str));

        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.XmlResolver = null;
        return xs.Deserialize(System.Xml.XmlReader.Create(memoryStream, settings));
    }

    public static byte[] StringToUTF8ByteArray(string str)
    {
        // A UTF8Encoding built with the default constructor writes no byte-order mark.
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(str);
    }
}

/// <summary>
/// With XmlSerializer defaults, these public fields map to elements named Name and Age.
/// </summary>
public class MyTest
{
    public string Name;
    public int Age;
}
