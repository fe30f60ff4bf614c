using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the game's data tables: Resources text assets of the form
/// &lt;rows&gt;&lt;row&gt;&lt;field&gt;value&lt;/field&gt;...&lt;/row&gt;...&lt;/rows&gt;, one T per row,
/// each element filling the public field of its name.
/// </summary>
public static class XmlParser
{
	/// <summary>
	/// Never null: a missing file logs an error and gives an empty list. The two flags are
	/// accepted for the callers' sake and change nothing.
	/// </summary>
	public static List<T> Read<T> (string path, bool flagA = false, bool flagB = false) where T : new()
	{
		List<T> list = new List<T> ();

		TextAsset asset = Resources.Load<TextAsset> (path);
		if (asset == null) {
			Debug.LogError ("XmlParser: no data at " + path);
			return list;
		}

		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.LoadXml (asset.text);

		foreach (XmlNode row in doc.DocumentElement.ChildNodes) {
			if (row.NodeType != XmlNodeType.Element)
				continue;

			T item = new T ();
			foreach (XmlNode node in row.ChildNodes) {
				FieldInfo field = node.NodeType == XmlNodeType.Element ? typeof(T).GetField (node.Name) : null;
				if (field != null)
					standard.SetValue (item, node.InnerText, null, field);
			}
			list.Add (item);
		}

		return list;
	}
}

namespace stt_XmlParser
{
}
