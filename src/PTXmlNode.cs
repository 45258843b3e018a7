using System.Collections.Generic;
using System.Xml;

// A node of a loaded XML document (wraps System.Xml's XmlNode)
public class PTXmlNode
{
	private XmlNode m_Node;

	public PTXmlNode(XmlNode node)
	{
		m_Node = node;
	}

	// parses an XML text and returns its root element, or null when the text is empty or malformed
	public static PTXmlNode Parse(string strXML)
	{
		if (string.IsNullOrEmpty(strXML))
		{
			return null;
		}

		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(strXML);
		}
		catch (XmlException e)
		{
			DebugUtil.Assert(false, "PTXmlNode.Parse() : " + e.Message);
			return null;
		}

		return new PTXmlNode(doc.DocumentElement);
	}

	public string GetName()
	{
		return m_Node.Name;
	}

	public string GetAttribute(string strName)
	{
		if (m_Node.Attributes == null)
		{
			return null;
		}

		XmlAttribute attr = m_Node.Attributes[strName];
		return (attr != null) ? attr.Value : null;
	}

	public PTXmlNode SelectSingleNode(string strPath)
	{
		XmlNode node = m_Node.SelectSingleNode(strPath);
		return (node != null) ? new PTXmlNode(node) : null;
	}

	public List<PTXmlNode> SelectNodes(string strPath)
	{
		List<PTXmlNode> aNodes = new List<PTXmlNode>();
		foreach (XmlNode node in m_Node.SelectNodes(strPath))
		{
			aNodes.Add(new PTXmlNode(node));
		}
		return aNodes;
	}
}
