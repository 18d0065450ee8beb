/*
 * A small JSON reader: JSON.Parse builds a tree of JSONNode values (objects, arrays and leaves)
 * read by key or index, converted to strings and written back as compact JSON text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// For objects, keys[i] names items[i]; arrays leave keys empty and use only items.
		/// </summary>
		JSONNodeType tag;
		string value;
		readonly List<string> keys = new List<string>();
		readonly List<JSONNode> items = new List<JSONNode>();

		/// <summary>
		/// The constructor is private, so nodes come only from Read.
		/// </summary>
		JSONNode(JSONNodeType tag, string value = null) { this.tag = tag; this.value = value; }

		public JSONNode this[string key]
		{
			// Lookup is linear; with duplicate keys the first one wins, and a missing key gives
			// null rather than throwing.
			get { int i = keys.IndexOf(key); return i < 0 ? null : items[i]; }
		}

		public JSONNode this[int index]
		{
			// An out-of-range index gives null instead of an exception, so callers must check for
			// it.
			get { return index < 0 || index >= items.Count ? null : items[index]; }
		}

		public int Count { get { return items.Count; } }

		public string Value
		{
			// Leaves return their text as read: a JSON null gives "null" and a boolean gives
			// "true" or "false"; containers give an empty string.
			get { return tag == JSONNodeType.Array || tag == JSONNodeType.Object ? "" : value; }
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		void Write(StringBuilder sb)
		{
			if (tag == JSONNodeType.String) { Quote(sb, value); return; }
			// Numbers, booleans and null are written back exactly as they were spelled in the
			// source.
			if (tag != JSONNodeType.Array && tag != JSONNodeType.Object) { sb.Append(value); return; }
			bool obj = tag == JSONNodeType.Object;
			sb.Append(obj ? '{' : '[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				if (obj) { Quote(sb, keys[i]); sb.Append(':'); }
				items[i].Write(sb);
			}
			sb.Append(obj ? '}' : ']');
		}

		static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		/// <summary>
		/// This is a recursive descent parser. On return, p points just past the value that was
		/// read.
		/// </summary>
		internal static JSONNode Read(string s, ref int p)
		{
			Skip(s, ref p);
			if (p >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[p];
			if (c == '{' || c == '[')
			{
				bool obj = c == '{';
				var node = new JSONNode(obj ? JSONNodeType.Object : JSONNodeType.Array);
				p++;
				Skip(s, ref p);
				// This handles an empty container such as {} or [].
				if (p < s.Length && s[p] == (obj ? '}' : ']')) { p++; return node; }
				while (true)
				{
					if (obj)
					{
						Skip(s, ref p);
						if (p >= s.Length || s[p] != '"') throw new FormatException("JSON: key expected at " + p);
						node.keys.Add(ReadString(s, ref p));
						Skip(s, ref p);
						// s[p++] consumes the colon and moves p in the same step.
						if (p >= s.Length || s[p++] != ':') throw new FormatException("JSON: ':' expected at " + p);
					}
					node.items.Add(Read(s, ref p));
					Skip(s, ref p);
					if (p >= s.Length) throw new FormatException("JSON: unexpected end");
					c = s[p++];
					if (c == (obj ? '}' : ']')) return node;
					if (c != ',') throw new FormatException("JSON: ',' expected at " + (p - 1));
				}
			}
			if (c == '"') return new JSONNode(JSONNodeType.String, ReadString(s, ref p));
			int start = p;
			while (p < s.Length && "{}[],: \t\r\n".IndexOf(s[p]) < 0) p++;
			string word = s.Substring(start, p - start);
			if (word == "true" || word == "false") return new JSONNode(JSONNodeType.Boolean, word);
			if (word == "null") return new JSONNode(JSONNodeType.NullValue, word);
			double d;
			// Any text that double.TryParse accepts, such as 1e3, is a valid number; the node
			// keeps the word, not the parsed double.
			if (!double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new FormatException("JSON: bad value '" + word + "' at " + start);
			return new JSONNode(JSONNodeType.Number, word);
		}

		/// <summary>
		/// p must point at the opening quote. On return it is just past the closing quote.
		/// </summary>
		static string ReadString(string s, ref int p)
		{
			var sb = new StringBuilder();
			p++;
			while (p < s.Length && s[p] != '"')
			{
				char c = s[p++];
				if (c != '\\') { sb.Append(c); continue; }
				// A backslash at the very end stops the loop, and the check below then reports an
				// unterminated string.
				if (p >= s.Length) break;
				c = s[p++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (p + 4 > s.Length) throw new FormatException("JSON: bad \\u escape at " + p);
						// Exactly four hex digits are read; a non-hex digit makes int.Parse throw
						// FormatException.
						sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber)); p += 4; break;
					// Escapes such as \" \\ and \/, as well as any unknown escape, keep just the
					// escaped character.
					default: sb.Append(c); break;
				}
			}
			if (p >= s.Length) throw new FormatException("JSON: unterminated string");
			p++;
			return sb.ToString();
		}

		static void Skip(string s, ref int p)
		{
			while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int p = 0;
			JSONNode node = JSONNode.Read(text, ref p);
			while (p < text.Length && char.IsWhiteSpace(text[p])) p++;
			// Trailing whitespace is allowed, but any other text after the value is an error.
			if (p < text.Length) throw new FormatException("JSON: extra text at " + p);
			return node;
		}
	}
}
