using System.Xml;

namespace weldeDor.FuncLib;

/// <summary>
/// Helpers that build and read XmlDocuments by XPath.
/// </summary>
public static class FlibXml
{
    /// <summary>
    /// Creates a new XmlDocument that holds only the root element.
    /// </summary>
    /// <param name="rootName">Name of the root element</param>
    public static XmlDocument XMLDocumentNew(string rootName)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));
        xmlDocument.AppendChild(xmlDocument.CreateElement(rootName));
        return xmlDocument;
    }

    /// <summary>
    /// Adds an element with its inner text and attributes under the node that parentXPath selects.
    /// </summary>
    /// <param name="xmlDocument">Document to change</param>
    /// <param name="parentXPath">XPath of the parent node</param>
    /// <param name="nodeName">Name of the new element</param>
    /// <param name="innerText">Inner text of the new element</param>
    /// <param name="attributes">Attributes as "Name=Value" strings</param>
    /// <param name="innerTextAsCData">Writes the inner text as a CDATA section</param>
    /// <param name="xmlMode">Where the new element goes</param>
    public static void XMLNodeAdd(ref XmlDocument xmlDocument, string parentXPath, string nodeName, string innerText,
                                  string[] attributes, bool innerTextAsCData, FlibEnums.FlibXmlModes xmlMode)
    {
        XmlNode parentNode = xmlDocument.SelectSingleNode(parentXPath);
        XmlElement xmlElement = xmlDocument.CreateElement(nodeName);

        if (innerTextAsCData) xmlElement.AppendChild(xmlDocument.CreateCDataSection(innerText));
        else xmlElement.InnerText = innerText;

        foreach (string attribute in attributes)
        {
            // Only the first '=' separates name and value, so a value may hold '=' itself.
            string[] nameValue = attribute.Split('=', 2);
            xmlElement.SetAttribute(nameValue[0], nameValue.Length > 1 ? nameValue[1] : string.Empty);
        }

        if (xmlMode == FlibEnums.FlibXmlModes.Append) parentNode.AppendChild(xmlElement);
    }

    /// <summary>
    /// Gets the inner text of the node that xPath selects, or null when no node matches.
    /// </summary>
    public static string XMLNodeGetInnerText(ref XmlDocument xmlDocument, string xPath)
    {
        return xmlDocument.SelectSingleNode(xPath)?.InnerText;
    }
}
