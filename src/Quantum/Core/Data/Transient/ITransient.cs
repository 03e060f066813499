using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Runtime data record: an id, an optional persistent id and named attributes kept as JSON.
    /// </summary>
    public interface ITransient
    {
        /// <summary>
        /// Instance id, unique per concrete transient type.
        /// </summary>
        int getId();

        /// <summary>
        /// Id of the catalogue entry this transient was made from, or -1.
        /// </summary>
        int getPersistentId();

        void setPersistentId(int _persistentId);

        /// <summary>
        /// Reads an attribute; a missing key gives default(T).
        /// </summary>
        T getAttribute<T>(string _key);

        void setAttribute<T>(string _key, T _value);

        bool hasAttribute(string _key);

        void removeAttribute(string _key);

        /// <summary>
        /// A copy of the JSON attributes, safe to iterate while setting attributes.
        /// </summary>
        Dictionary<string, JToken> getAttributes();

        JObject toJson();

        string toJsonString();

        /// <summary>
        /// Id, persistent id and only the attributes marked for multiplayer.
        /// </summary>
        JObject toMultiplayerJson();

        /// <summary>
        /// Removes the instance from its registry; with true, its related transients too.
        /// </summary>
        void destroy(bool _destroyRelations);

        /// <summary>
        /// A new reference holding the same data, taking this one's place in the registry.
        /// </summary>
        ITransient changeInstanceReference();
    }
}
