/*
 * Builds child elements with text for XML event documents and writes little-endian 32-bit integers
 * to streams. Each typed AddSubElement turns its value into a string and passes it to the string
 * overload, which is the one that creates the element.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DNAFusionData
{
	public static class XmlUtil
	{
		/// <summary>
		/// Writes four bytes at the stream's position, low byte first, so 0xABCD9876 goes out as 76
		/// 98 CD AB.
		/// </summary>
		public static void WriteUInt32(Stream binary, uint value)
		{
			byte[] buf = UInt32ToBuffer(value);
			binary.Write(buf, 0, buf.Length);
		}

		public static byte[] UInt32ToBuffer(uint value)
		{
			return new[]
				{
					(byte) (value & 0xFF),
					(byte) ((value & 0xFF00) >> 8),
					(byte) ((value & 0xFF0000) >> 16),
					(byte) ((value & 0xFF000000L) >> 24)
				};
		}

		public static XmlText AddSubElement(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
		{
            if (String.IsNullOrEmpty(value))
            {
                return null; // DNA Door expects element to not exist.
            }

			// Element
			XmlElement element = xmlDoc.CreateElement(name);
			// Text
			XmlText text = xmlDoc.CreateTextNode(value);
			element.AppendChild(text);
			// Append to node
			parentNode.AppendChild(element);
			return text;
		}

		/// <summary>
		/// -1 means "leave out", so 0 and every other value are written, formatted with the
		/// invariant culture.
		/// </summary>
		public static XmlText AddSubElement(XmlDocument xmlDoc, XmlNode parentNode, string name, int value)
		{
			if (value != -1)
			{
				return AddSubElement(xmlDoc, parentNode, name, value.ToString(CultureInfo.InvariantCulture));
			}
		    return null;
		}

		/// <summary>
		/// ToLocalTime treats a value whose Kind is Unspecified as UTC, so such values are shifted
		/// by the local offset.
		/// </summary>
		public static XmlText AddSubElement(XmlDocument xmlDoc, XmlNode parentNode, string name, DateTime value)
		{
			// Converted to local time first, and written month-first with a 24-hour clock, for
			// example 03/07/2024 14:05:09, whatever the current culture's separators.
			return AddSubElement(xmlDoc, parentNode, name, value.ToLocalTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
		}

		public static XmlText AddSubElement(XmlDocument xmlDoc, XmlNode parentNode, string name, bool value)
		{
			return AddSubElement(xmlDoc, parentNode, name, value ? "1" : "0");
		}
	}
}
