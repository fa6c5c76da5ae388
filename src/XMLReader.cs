/*
 * Loads XML text assets into XmlDocument objects, either through ResourceManager or straight from
 * Resources. It can then select row nodes from them, read child text with a "0" default, and write
 * a document back over an existing file.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

public class XMLReader : MonoBehaviour
{
  public static XmlDocument LoadXML(string filePath)
  {
    // The asset must exist, because its bytes are read outside the try block; only parse errors
    // are caught and logged, and the document is returned as it stands.
    TextAsset textAsset = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<TextAsset>(filePath, (GameObject) null, new Vector3(), new Vector3()) as TextAsset;
    MemoryStream input = new MemoryStream(textAsset.bytes);
    XmlReader reader = XmlReader.Create((Stream) input);
    XmlDocument xmlDocument = new XmlDocument();
    try
    {
      xmlDocument.Load(reader);
    }
    catch (Exception ex)
    {
      Debug.Log((object) string.Format("Error loading {0}:\n{1}", (object) textAsset.name, (object) ex));
    }
    return xmlDocument;
  }

  public static XmlDocument LocalLoadXML(string filePath)
  {
    TextAsset textAsset = Resources.Load(filePath, typeof (TextAsset)) as TextAsset;
    MemoryStream input = new MemoryStream(textAsset.bytes);
    XmlReader reader = XmlReader.Create((Stream) input);
    XmlDocument xmlDocument = new XmlDocument();
    try
    {
      xmlDocument.Load(reader);
    }
    catch (Exception ex)
    {
      Debug.Log((object) string.Format("Error loading {0}:\n{1}", (object) textAsset.name, (object) ex));
    }
    return xmlDocument;
  }

  public static void SaveXML(string filepath, XmlDocument xmlDoc)
  {
    // Only a file already present is overwritten; a missing path is skipped, not created.
    if (!File.Exists(filepath))
      return;
    using (TextWriter textWriter = (TextWriter) new StreamWriter(filepath, false, Encoding.UTF8))
      xmlDoc.Save(textWriter);
  }

  public static XmlNodeList LoadXMLSelectNode(string filePath, string node = "rows/row")
  {
    XmlDocument xmlDocument = XMLReader.LoadXML(filePath);
    if (xmlDocument == null)
      return (XmlNodeList) null;
    return xmlDocument.SelectNodes(node);
  }

  public static XmlNodeList LocalLoadXMLSelectNode(string filePath, string node = "rows/row")
  {
    XmlDocument xmlDocument = XMLReader.LocalLoadXML(filePath);
    if (xmlDocument == null)
      return (XmlNodeList) null;
    return xmlDocument.SelectNodes(node);
  }

  /// <summary>
  /// Returns "0" when the child is missing or UtilManager.StringNullCheck returns true for its
  /// text.
  /// </summary>
  public static string InnerText(XmlNode node, string key)
  {
    XmlNode xmlNode = node.SelectSingleNode(key);
    if (xmlNode == null || UtilManager.StringNullCheck(xmlNode.InnerText))
      return "0";
    return xmlNode.InnerText;
  }
}
