using System;
using Newtonsoft.Json.Linq;

namespace Quantum.Utils
{
    public static class JTokenUtil
    {
        /// <summary>
        /// 0 when the tokens are equal. Values of comparable types are ordered (numbers by value,
        /// strings ordinally); other tokens that differ give 1.
        /// </summary>
        public static int compare(JToken _a, JToken _b)
        {
            if (_a == null || _b == null)
            {
                return _a == null ? (_b == null ? 0 : -1) : 1;
            }
            if (_a is JValue a && _b is JValue b)
            {
                try
                {
                    return a.CompareTo(b);
                }
                catch (ArgumentException)
                {
                    return JToken.DeepEquals(a, b) ? 0 : 1;
                }
            }
            return JToken.DeepEquals(_a, _b) ? 0 : 1;
        }
    }
}
