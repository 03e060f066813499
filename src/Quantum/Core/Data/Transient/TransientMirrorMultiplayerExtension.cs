using Mirror;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Mirror reader/writer for transients (used by GeneratedNetworkCode). A transient travels as a
    /// presence flag, its type name, id, whether it is tracked, and its toMultiplayerJson.
    /// </summary>
    public static class TransientMirrorMultiplayerExtension
    {
        public static void writeTransient(this NetworkWriter _writer, ITransient _transient)
        {
            _writer.WriteBool(_transient != null);
            if (_transient == null)
            {
                return;
            }

            _writer.WriteString(_transient.GetType().FullName);
            _writer.WriteInt(_transient.getId());
            _writer.WriteBool(_transient is BaseTransient _base && _base.isTracked());
            _writer.WriteString(_transient.toMultiplayerJson().ToString(Formatting.None));
        }

        /// <summary>
        /// A tracked transient is registered on the reading side, or, when an instance with its id
        /// is already registered (as on a host), that instance is updated with the received keys and
        /// returned. An untracked one is read into a new untracked instance.
        /// </summary>
        public static ITransient readTransient(this NetworkReader _reader)
        {
            if (!_reader.ReadBool())
            {
                return null;
            }

            string _typeName = _reader.ReadString();
            int _id = _reader.ReadInt();
            bool _tracked = _reader.ReadBool();
            JObject _data = JObject.Parse(_reader.ReadString());
            _data["id"] = _id;
            return BaseTransient.create(BaseTransient.findType(_typeName), _data, _tracked, null, null, null);
        }
    }
}
