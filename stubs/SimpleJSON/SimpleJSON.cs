// Small working replacement of SimpleJSON: a read-only JSON tree parsed with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>The tree of the document; null for a null or blank text. Malformed JSON throws.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            using (var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return JSONNode.From(doc.RootElement);
        }
    }

    /// <summary>
    /// A value, object or missing entry. A missing key or index gives an empty node (Value "", AsInt 0,
    /// Count 0, implicit string null) rather than an error.
    /// </summary>
    public class JSONNode
    {
        internal static readonly JSONNode Empty = new JSONNode(null);

        // The value's text (string content, number or true/false); null for objects, arrays, null and missing.
        readonly string text;
        readonly List<KeyValuePair<string, JSONNode>> fields;

        internal JSONNode(string text, List<KeyValuePair<string, JSONNode>> fields = null)
        {
            this.text = text;
            this.fields = fields;
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var fields = new List<KeyValuePair<string, JSONNode>>();
                    foreach (var p in e.EnumerateObject()) fields.Add(new KeyValuePair<string, JSONNode>(p.Name, From(p.Value)));
                    return new JSONNode(null, fields);
                case JsonValueKind.Array:
                    var items = new List<JSONNode>();
                    foreach (var item in e.EnumerateArray()) items.Add(From(item));
                    return new JSONArray(items);
                case JsonValueKind.String: return new JSONNode(e.GetString());
                case JsonValueKind.Number: return new JSONNode(e.GetRawText());
                case JsonValueKind.True: return new JSONNode("true");
                case JsonValueKind.False: return new JSONNode("false");
                default: return Empty;
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                if (fields != null)
                    for (int i = fields.Count - 1; i >= 0; i--) // the last of duplicate keys wins
                        if (fields[i].Key == aKey) return fields[i].Value;
                return Empty;
            }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return fields != null && aIndex >= 0 && aIndex < fields.Count ? fields[aIndex].Value : Empty; }
        }

        public virtual int Count { get { return fields == null ? 0 : fields.Count; } }

        public string Value { get { return text ?? ""; } }

        double AsDouble
        {
            get { return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : text == "true" ? 1 : 0; }
        }

        public float AsFloat { get { return (float)AsDouble; } }

        public int AsInt
        {
            get
            {
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                double d = AsDouble;
                return d >= int.MaxValue ? int.MaxValue : d <= int.MinValue ? int.MinValue : (int)d;
            }
        }

        /// <summary>This node as an array; an empty array when it is not one.</summary>
        public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(new List<JSONNode>()); } }

        public override string ToString() { return Value; }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.text; }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items;

        internal JSONArray(List<JSONNode> items) : base(null) { this.items = items; }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : Empty; }
        }

        public override int Count { get { return items.Count; } }
    }
}
