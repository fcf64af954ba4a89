// Stand-in for the host's Days.Tools.Json (GarsavelCommonControl), handing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Days.Tools
{
    /// <summary>
    /// A JSON object read and written through dynamic members: a member reads as a string, or
    /// null when the object does not hold it.
    /// </summary>
    public class Json : DynamicObject
    {
        private readonly JObject obj;

        private Json(JObject obj)
        {
            this.obj = obj;
        }

        public static dynamic Parse(string json)
        {
            if (null == json)
                return null;
            return new Json(JObject.Parse(json));
        }

        public static dynamic CreateJson(Dictionary<string, string> values)
        {
            return new Json(JObject.FromObject(values));
        }

        public bool IsDefined(string name)
        {
            return obj.ContainsKey(name);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            JToken token = obj[binder.Name];
            if (null == token)
                result = null;
            else if (token is JValue)
                result = (string)token;
            else
                result = token.ToString(Formatting.None);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            obj[binder.Name] = null == value ? null : JToken.FromObject(value);
            return true;
        }

        public override string ToString()
        {
            return obj.ToString(Formatting.None);
        }
    }
}
