using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a Resources text asset into objects: one per child of the root. A child element fills the
/// field named prefix + its name; a List field takes one item per child of its element.
/// </summary>
public class XMLParser
{
	bool m_Debug;

	public XMLParser(bool a_Debug)
	{
		m_Debug = a_Debug;
	}

	public List<T> XML_parseFile<T>(string a_Resource, string a_Prefix)
	{
		XmlDocument document = new XmlDocument ();
		document.LoadXml (Resources.Load<TextAsset> (a_Resource).text);

		List<T> result = new List<T> ();
		foreach (XmlElement element in elements(document.DocumentElement)) {
			result.Add ((T)parse (typeof(T), element, a_Prefix));
		}
		return result;
	}

	object parse(Type a_Type, XmlElement a_Element, string a_Prefix)
	{
		object parsed = Activator.CreateInstance (a_Type);

		foreach (XmlElement child in elements(a_Element)) {
			FieldInfo field = a_Type.GetField (a_Prefix + child.Name);
			if (field == null) {
				if (m_Debug)
					Debug.Log ("XMLParser: no field " + a_Prefix + child.Name + " in " + a_Type.Name);
				continue;
			}

			if (typeof(IList).IsAssignableFrom (field.FieldType)) {
				IList list = (IList)Activator.CreateInstance (field.FieldType);
				foreach (XmlElement item in elements(child)) {
					list.Add (parse (field.FieldType.GetGenericArguments () [0], item, a_Prefix));
				}
				field.SetValue (parsed, list);
			} else {
				field.SetValue (parsed, Convert.ChangeType (child.InnerText, field.FieldType, CultureInfo.InvariantCulture));
			}
		}
		return parsed;
	}

	static IEnumerable<XmlElement> elements(XmlElement a_Parent)
	{
		foreach (XmlNode node in a_Parent.ChildNodes) {
			if (node is XmlElement)
				yield return (XmlElement)node;
		}
	}
}
