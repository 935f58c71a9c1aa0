/*
 * Wraps a Newtonsoft JToken so callers can read and write JSON through dynamic member access.
 * Reads go through TryGetMember and ToValue, and writes go straight into the wrapped token. Nested
 * objects and arrays are wrapped around the same child tokens, so changing them also changes the
 * parent's ToString output.
 */
using System.Dynamic;
using Newtonsoft.Json.Linq;

namespace DRScannerAdministrationTool.ResNetworkClientForS150
{
    /// <summary>
    /// JSON used as a dynamic object: members are read and set by name, numbers read as long or
    /// double, strings as string, objects and arrays as DynamicJson; ToString() gives the JSON.
    /// </summary>
    public class DynamicJson : DynamicObject
    {
        private readonly JToken token;

        public DynamicJson() : this(new JObject())
        {
        }

        private DynamicJson(JToken token)
        {
            this.token = token;
        }

        public static dynamic Parse(string json)
        {
            return new DynamicJson(JToken.Parse(json));
        }

        public bool IsDefined(string name)
        {
            // This is false for arrays and scalars, since only a JObject has named members.
            return token is JObject obj && obj.ContainsKey(name);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // A missing name returns false, which makes the dynamic binder throw at the call site.
            // Callers can test with IsDefined first.
            result = IsDefined(binder.Name) ? ToValue(token[binder.Name]) : null;
            return IsDefined(binder.Name);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // A DynamicJson value stores its own token, so a nested wrapper is placed by reference
            // instead of being serialized as an object.
            token[binder.Name] = value is DynamicJson json ? json.token : JToken.FromObject(value);
            return true;
        }

        private static object ToValue(JToken value)
        {
            switch (value.Type)
            {
                case JTokenType.Integer:
                    // Integers come back as long; for example, {"n":5} reads n as 5L, not as an
                    // int.
                    return (long)value;
                case JTokenType.Float:
                    return (double)value;
                case JTokenType.Boolean:
                    return (bool)value;
                case JTokenType.String:
                    return (string)value;
                case JTokenType.Null:
                    return null;
                default:
                    return new DynamicJson(value);
            }
        }

        public override string ToString()
        {
            // Formatting.None gives compact single-line JSON with no indentation.
            return token.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
