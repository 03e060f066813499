using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// Catalogue asset: serialized entries, optionally overridden by a TSV table under
    /// StreamingAssets. A row overrides the entry whose "key" field equals its "key" cell (or, for
    /// tables without a key column, whose id equals its "id" cell); columns map onto the entry's
    /// serialized fields by name. A missing TSV file just means no overrides.
    /// </summary>
    public class PersistentDatabase<T> : ScriptableObject, IPersistentDatabase where T : ISerializableObjectPersistent
    {
        private const string KEY = "key";
        private const string ID = "id";

        [SerializeField] protected List<T> scriptableObjectData = new List<T>();

        private string tsvFilePath;
        private List<IGenericPersistent> tsvData = new List<IGenericPersistent>();

        /// <summary>
        /// Runs setup(), then loadData().
        /// </summary>
        public async Task load()
        {
            setup();
            await loadData();
        }

        /// <summary>
        /// Subclasses set the TSV path here.
        /// </summary>
        protected virtual void setup()
        {
        }

        /// <summary>
        /// Reads the TSV file, if there is one.
        /// </summary>
        protected virtual Task loadData()
        {
            tsvData = readTsv(tsvFilePath);
            registerDatabase();
            return Task.CompletedTask;
        }

        protected void setTsvFilePath(string _path)
        {
            tsvFilePath = _path;
        }

        /// <summary>
        /// The rows read by the last load (empty without a TSV file).
        /// </summary>
        protected List<IGenericPersistent> getTsvData()
        {
            return tsvData;
        }

        public List<T> getSerializableObjectPersistents()
        {
            return scriptableObjectData;
        }

        /// <summary>
        /// A new list of the entries (null when the asset has none), which callers may modify.
        /// </summary>
        public List<ISerializableObjectPersistent> getScriptableObjectData()
        {
            return scriptableObjectData?.Cast<ISerializableObjectPersistent>().ToList();
        }

        /// <summary>
        /// Makes a transient for the entry with this id: its persistent id is set and its attributes
        /// are the entry's serialized fields (Unity objects by reference), overridden by the entry's
        /// TSV row.
        /// </summary>
        public TT createTransient<TT>(int _persistentId, bool? _trackInstance = true) where TT : ITransient
        {
            JObject _data = new JObject();
            Dictionary<string, Object> _objects = new Dictionary<string, Object>();
            T _entry = findEntry(_persistentId);
            if (_entry != null)
            {
                SerializedFieldReader.read(_entry, _data, _objects);
                _data.Remove(ID);
                GenericPersistent _row = findRow(_entry);
                if (_row != null)
                {
                    overrideWithRow(_entry, _row, _data);
                }
            }
            else
            {
                Debug.LogWarning($"{GetType().Name}: no entry with id {_persistentId}");
            }

            registerDatabase();
            return (TT)(ITransient)BaseTransient.create(typeof(TT), _data, _trackInstance ?? true, _persistentId, _objects, GetType().FullName);
        }

        /// <summary>
        /// Makes one tracked transient per TSV row; the cells become text attributes and the "id"
        /// cell the persistent id.
        /// </summary>
        protected void generateTransients<TT>() where TT : ITransient
        {
            foreach (GenericPersistent _row in tsvData.Cast<GenericPersistent>())
            {
                JObject _data = new JObject();
                foreach (string _column in _row.getAttributeNames().Where(_column => _column != ID))
                {
                    _data[_column] = _row.getAttribute<string>(_column);
                }

                int? _persistentId = _row.hasAttribute(ID) ? _row.getAttribute<int>(ID) : (int?)null;
                BaseTransient.create(typeof(TT), _data, true, _persistentId, null, GetType().FullName);
            }
        }

        private T findEntry(int _persistentId)
        {
            if (scriptableObjectData == null)
            {
                return default;
            }

            return scriptableObjectData.FirstOrDefault(_entry => _entry != null && _entry.getId() == _persistentId);
        }

        private GenericPersistent findRow(T _entry)
        {
            string _key = SerializedFieldReader.findField(_entry, KEY) != null ? _entry.getAttribute<string>(KEY) : null;
            foreach (GenericPersistent _row in tsvData.Cast<GenericPersistent>())
            {
                if (_key != null && _row.hasAttribute(KEY))
                {
                    if (_row.getAttribute<string>(KEY) == _key)
                    {
                        return _row;
                    }
                }
                else if (_row.hasAttribute(ID) && _row.getAttribute<string>(ID) == _entry.getId().ToString(CultureInfo.InvariantCulture))
                {
                    return _row;
                }
            }

            return null;
        }

        /// <summary>
        /// A cell whose column names a serialized field is stored with that field's type; other
        /// cells are stored as text.
        /// </summary>
        private static void overrideWithRow(T _entry, GenericPersistent _row, JObject _data)
        {
            foreach (string _column in _row.getAttributeNames().Where(_column => _column != ID))
            {
                var _field = SerializedFieldReader.findField(_entry, _column);
                string _cell = _row.getAttribute<string>(_column);
                bool _typed = _field != null && SerializedFieldReader.isJsonValue(_field.FieldType) && _field.FieldType != typeof(string);
                if (_typed && string.IsNullOrWhiteSpace(_cell))
                {
                    continue;
                }

                _data[_column] = _typed
                    ? AttributeConverter.toToken(AttributeConverter.convert(_field.FieldType, new JValue(_cell)))
                    : new JValue(_cell);
            }
        }

        private void registerDatabase()
        {
            PersistentDatabaseRegistry.register(GetType().FullName, getObjectAttribute);
        }

        private Object getObjectAttribute(int _persistentId, string _fieldName)
        {
            T _entry = findEntry(_persistentId);
            return _entry == null ? null : _entry.getAttribute<Object>(_fieldName);
        }

        private static List<IGenericPersistent> readTsv(string _path)
        {
            List<IGenericPersistent> _rows = new List<IGenericPersistent>();
            if (string.IsNullOrEmpty(_path) || !File.Exists(_path))
            {
                return _rows;
            }

            string[] _lines = File.ReadAllLines(_path);
            string[] _header = null;
            foreach (string _line in _lines)
            {
                if (string.IsNullOrWhiteSpace(_line))
                {
                    continue;
                }

                string[] _cells = _line.Split('\t');
                if (_header == null)
                {
                    _header = _cells.Select(_cell => _cell.Trim()).ToArray();
                    continue;
                }

                Dictionary<string, string> _values = new Dictionary<string, string>();
                for (int i = 0; i < _header.Length; i++)
                {
                    if (_header[i].Length > 0 && !_values.ContainsKey(_header[i]))
                    {
                        _values[_header[i]] = i < _cells.Length ? _cells[i].Trim() : "";
                    }
                }

                _rows.Add(new GenericPersistent(_values));
            }

            return _rows;
        }
    }
}
