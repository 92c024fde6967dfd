// Stand-in for TinyXmlReader (Unify community wiki script): a forward-only XML reader that steps from tag to tag and
// reads the attributes of the current tag.
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TinyXmlReader
{
	static readonly Regex s_attr = new Regex("([\\w:.-]+)\\s*=\\s*(\"([^\"]*)\"|'([^']*)')");

	readonly string xmlString;
	int idx;
	readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

	public string tagName = "";
	public bool isOpeningTag;

	public TinyXmlReader(string newXmlString) { xmlString = newXmlString ?? ""; }

	// Moves to the next element tag (comments, declarations and processing instructions are skipped).
	public bool Read()
	{
		while (true)
		{
			int start = xmlString.IndexOf('<', idx);
			if (start < 0) return false;
			if (string.CompareOrdinal(xmlString, start, "<!--", 0, 4) == 0)
			{
				int endComment = xmlString.IndexOf("-->", start + 4);
				if (endComment < 0) return false;
				idx = endComment + 3;
				continue;
			}
			int end = xmlString.IndexOf('>', start);
			if (end < 0) return false;
			idx = end + 1;
			string tag = xmlString.Substring(start + 1, end - start - 1).Trim();
			if (tag.StartsWith("?") || tag.StartsWith("!")) continue;

			attributes.Clear();
			isOpeningTag = !tag.StartsWith("/");
			if (!isOpeningTag) tag = tag.Substring(1).Trim();
			if (tag.EndsWith("/")) tag = tag.Substring(0, tag.Length - 1);
			int nameEnd = 0;
			while (nameEnd < tag.Length && !char.IsWhiteSpace(tag[nameEnd])) nameEnd++;
			tagName = tag.Substring(0, nameEnd);
			foreach (Match m in s_attr.Matches(tag, nameEnd))
				attributes[m.Groups[1].Value] = Decode(m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
			return true;
		}
	}

	// The attribute's value on the current tag, or an empty string when the tag has none.
	public string GetAttribute(string name)
	{
		string value;
		return attributes.TryGetValue(name, out value) ? value : string.Empty;
	}

	static string Decode(string s)
	{
		if (s.IndexOf('&') < 0) return s;
		return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
	}
}
