// Stand-in for the SimpleJSON library: JSON.Parse and JSONNode with an int indexer, on
// Newtonsoft.Json's JToken. A missing element is an empty node.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JArray array = token as JArray;
                return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
            }
        }

        public override string ToString()
        {
            return token == null ? string.Empty : token.ToString(Formatting.None);
        }
    }
}
