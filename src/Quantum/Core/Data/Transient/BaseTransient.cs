using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Persistent;
using Object = UnityEngine.Object;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Runtime data record. Attributes are JSON values (Unity structs and enums included); Unity
    /// object references (Sprite, GameObject, components) sit in a separate table that JSON output
    /// skips. Tracked instances live in one registry per concrete type, keyed by increasing ids.
    /// JSON form: a flat object of the attributes plus "id", "persistent_id" and, when
    /// saveRelations is true, "_relations" / "_list_relations" holding the related transients.
    /// The static members here are the non-generic side of the registries, for the save/load module.
    /// </summary>
    public abstract class BaseTransient : ITransient
    {
        private const string ID = "id";
        private const string PERSISTENT_ID = "persistent_id";
        private const string PERSISTENT_DATABASE = "_persistent_database";
        private const string RELATIONS = "_relations";
        private const string LIST_RELATIONS = "_list_relations";
        private const string RELATED_TYPE = "type";
        private const string RELATED_TRACKED = "tracked";
        private const string RELATED_DATA = "data";

        private static readonly Dictionary<Type, SortedDictionary<int, BaseTransient>> registries = new Dictionary<Type, SortedDictionary<int, BaseTransient>>();
        private static readonly Dictionary<Type, int> lastIds = new Dictionary<Type, int>();

        private int id;
        private int persistentId = -1;
        private string persistentDatabase;
        private bool tracked;
        private Dictionary<string, JToken> attributes = new Dictionary<string, JToken>();
        private Dictionary<string, Object> objectAttributes = new Dictionary<string, Object>();
        private Dictionary<string, ITransient> relations = new Dictionary<string, ITransient>();
        private Dictionary<string, List<ITransient>> listRelations = new Dictionary<string, List<ITransient>>();
        private List<string> multiplayerAttributeKeys = new List<string>();

        /// <summary>
        /// When true, relations and sub-items are written into toJson and rebuilt on load.
        /// </summary>
        public virtual bool saveRelations => false;

        /// <summary>
        /// When true, instances of this type are never saved on their own.
        /// </summary>
        public virtual bool skipSaveLoad => false;

        /// <summary>
        /// When true, instances of this type are not saved or loaded while connected to another host.
        /// </summary>
        public virtual bool skipSaveLoadIfConnectAsClient => false;

        internal abstract Type getRegistryType();

        //############################################################
        // Registries (non-generic access, used by the save/load module)
        //############################################################

        /// <summary>
        /// Makes a tracked transient of a runtime type, e.g. Transient&lt;TransientFactory&gt;.make(typeof(X)).
        /// </summary>
        public static ITransient make(Type _type)
        {
            return create(_type, null, true, null, null, null);
        }

        /// <summary>
        /// Every transient type that has had a registry, in first-use order.
        /// </summary>
        public static List<Type> getTrackedTypes()
        {
            return registries.Keys.ToList();
        }

        /// <summary>
        /// Tracked instances of a type, in id order.
        /// </summary>
        public static List<ITransient> getInstances(Type _type)
        {
            return getRegistry(_type).Values.Cast<ITransient>().ToList();
        }

        /// <summary>
        /// Finds a transient type by its full name (Type.FullName), for saves and the network.
        /// </summary>
        public static Type findType(string _typeName)
        {
            Type _known = registries.Keys.FirstOrDefault(_type => _type.FullName == _typeName);
            if (_known != null)
            {
                return _known;
            }

            foreach (var _assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type _type = _assembly.GetType(_typeName, false);
                if (_type != null && typeof(BaseTransient).IsAssignableFrom(_type))
                {
                    return _type;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds one saved transient: mutateDataBeforeLoad on a blank instance, then a tracked
        /// instance keeping the saved id (or the existing one with that id, updated), then
        /// mutateDataAfterLoad on it. Returns the instance, which may have destroyed itself.
        /// </summary>
        public static ITransient loadTransient(Type _type, JObject _data)
        {
            return loadTransient(_type, _data, true);
        }

        /// <summary>
        /// Empties every registry (e.g. between tests).
        /// </summary>
        public static void destroyAllInstances()
        {
            foreach (Type _type in registries.Keys.ToList())
            {
                destroyInstances(_type);
            }
        }

        internal static void destroyInstances(Type _type)
        {
            SortedDictionary<int, BaseTransient> _registry = getRegistry(_type);
            foreach (BaseTransient _transient in _registry.Values)
            {
                _transient.tracked = false;
            }

            _registry.Clear();
            lastIds[_type] = 0;
        }

        internal static SortedDictionary<int, BaseTransient> getRegistry(Type _type)
        {
            if (!registries.TryGetValue(_type, out var _registry))
            {
                _registry = new SortedDictionary<int, BaseTransient>();
                registries[_type] = _registry;
                lastIds[_type] = 0;
            }

            return _registry;
        }

        /// <summary>
        /// Makes (or, for a tracked id already registered, updates) a transient; attributes and
        /// relations come from the data, then setup() runs on a new instance.
        /// </summary>
        internal static BaseTransient create(Type _type, JObject _data, bool _track, int? _persistentId, Dictionary<string, Object> _objects, string _persistentDatabase)
        {
            BaseTransient _transient = (BaseTransient)Activator.CreateInstance(_type);
            Type _registryType = _transient.getRegistryType();
            int? _dataId = _data?[ID]?.Type == JTokenType.Integer ? _data[ID].Value<int>() : (int?)null;
            if (_track && _dataId.HasValue && getRegistry(_registryType).TryGetValue(_dataId.Value, out var _existing))
            {
                _existing.fill(_data, _persistentId, _objects, _persistentDatabase);
                return _existing;
            }

            _transient.fill(_data, _persistentId, _objects, _persistentDatabase);
            _transient.assignId(_dataId);
            if (_track)
            {
                _transient.register();
            }

            _transient.setup();
            return _transient;
        }

        internal static ITransient loadTransient(Type _type, JObject _data, bool _track)
        {
            BaseTransient _blank = (BaseTransient)Activator.CreateInstance(_type);
            JObject _mutated = _blank.mutateDataBeforeLoad(_data) ?? _data;
            BaseTransient _transient = create(_type, _mutated, _track, null, null, null);
            _transient.mutateDataAfterLoad(_transient, _mutated);
            return _transient;
        }

        private void assignId(int? _id)
        {
            Type _registryType = getRegistryType();
            getRegistry(_registryType);
            if (_id.HasValue && _id.Value > 0)
            {
                id = _id.Value;
                lastIds[_registryType] = Math.Max(lastIds[_registryType], id);
            }
            else
            {
                id = ++lastIds[_registryType];
            }
        }

        private void register()
        {
            getRegistry(getRegistryType())[id] = this;
            tracked = true;
        }

        private void fill(JObject _data, int? _persistentId, Dictionary<string, Object> _objects, string _persistentDatabase)
        {
            if (_data != null)
            {
                foreach (var _property in _data.Properties())
                {
                    switch (_property.Name)
                    {
                        case ID:
                            break;
                        case PERSISTENT_ID:
                            persistentId = _property.Value.Type == JTokenType.Null ? -1 : _property.Value.Value<int>();
                            break;
                        case PERSISTENT_DATABASE:
                            persistentDatabase = _property.Value.Value<string>();
                            break;
                        case RELATIONS:
                            foreach (var _relation in ((JObject)_property.Value).Properties())
                            {
                                relations[_relation.Name] = loadRelated((JObject)_relation.Value);
                            }
                            break;
                        case LIST_RELATIONS:
                            foreach (var _relation in ((JObject)_property.Value).Properties())
                            {
                                listRelations[_relation.Name] = _relation.Value.Select(_item => loadRelated((JObject)_item)).ToList();
                            }
                            break;
                        default:
                            attributes[_property.Name] = _property.Value.DeepClone();
                            objectAttributes.Remove(_property.Name);
                            break;
                    }
                }
            }

            if (_persistentId.HasValue)
            {
                persistentId = _persistentId.Value;
            }

            if (_objects != null)
            {
                foreach (var _object in _objects)
                {
                    objectAttributes[_object.Key] = _object.Value;
                    attributes.Remove(_object.Key);
                }
            }

            if (_persistentDatabase != null)
            {
                persistentDatabase = _persistentDatabase;
            }
        }

        private static ITransient loadRelated(JObject _entry)
        {
            Type _type = findType(_entry[RELATED_TYPE].Value<string>());
            bool _track = _entry[RELATED_TRACKED]?.Value<bool>() ?? false;
            return loadTransient(_type, (JObject)_entry[RELATED_DATA], _track);
        }

        private static JObject saveRelated(ITransient _transient)
        {
            BaseTransient _related = (BaseTransient)_transient;
            return new JObject
            {
                { RELATED_TYPE, _related.GetType().FullName },
                { RELATED_TRACKED, _related.tracked },
                { RELATED_DATA, _related.toSaveJson() }
            };
        }

        //############################################################
        // Instance
        //############################################################

        /// <summary>
        /// Runs once on a new instance, after its data (created, loaded or received) is set.
        /// Overrides write defaults only for missing attributes.
        /// </summary>
        protected virtual void setup()
        {
        }

        public virtual int getId()
        {
            return id;
        }

        public virtual int getPersistentId()
        {
            return persistentId;
        }

        public void setPersistentId(int _persistentId)
        {
            persistentId = _persistentId;
        }

        /// <summary>
        /// True while the instance is in its type's registry (and so is saved).
        /// </summary>
        public bool isTracked()
        {
            return tracked;
        }

        /// <summary>
        /// Reads an attribute as T; a missing key gives default(T). A Unity object attribute missing
        /// after a load is fetched again from the database that made the transient.
        /// </summary>
        public T getAttribute<T>(string _key)
        {
            if (objectAttributes.TryGetValue(_key, out Object _object))
            {
                return _object is T _typed ? _typed : default;
            }

            if (attributes.TryGetValue(_key, out JToken _token))
            {
                return AttributeConverter.convert<T>(_token);
            }

            if (typeof(Object).IsAssignableFrom(typeof(T)) && persistentDatabase != null)
            {
                Object _resolved = PersistentDatabaseRegistry.findObject(persistentDatabase, persistentId, _key);
                if (_resolved is T _found)
                {
                    objectAttributes[_key] = _resolved;
                    return _found;
                }
            }

            return default;
        }

        /// <summary>
        /// Stores a value as JSON, or by reference when it is a Unity object.
        /// </summary>
        public void setAttribute<T>(string _key, T _value)
        {
            if (_value is Object _object)
            {
                objectAttributes[_key] = _object;
                attributes.Remove(_key);
                return;
            }

            objectAttributes.Remove(_key);
            attributes[_key] = AttributeConverter.toToken(_value);
        }

        public bool hasAttribute(string _key)
        {
            return attributes.ContainsKey(_key) || objectAttributes.ContainsKey(_key);
        }

        public void removeAttribute(string _key)
        {
            attributes.Remove(_key);
            objectAttributes.Remove(_key);
        }

        public Dictionary<string, JToken> getAttributes()
        {
            return new Dictionary<string, JToken>(attributes);
        }

        /// <summary>
        /// Attributes listed here are the only ones in toMultiplayerJson.
        /// </summary>
        protected void setMultiplayerAttributeKeys(List<string> _keys)
        {
            multiplayerAttributeKeys = new List<string>(_keys ?? new List<string>());
        }

        //############################################################
        // Relations
        //############################################################

        public void setRelation(string _name, ITransient _transient)
        {
            relations[_name] = _transient;
        }

        /// <summary>
        /// Null when no relation has this name.
        /// </summary>
        public ITransient getRelation(string _name)
        {
            return relations.TryGetValue(_name, out ITransient _transient) ? _transient : null;
        }

        public void removeRelation(string _name)
        {
            relations.Remove(_name);
        }

        public void appendListRelation(string _name, ITransient _transient)
        {
            getListRelation(_name).Add(_transient);
        }

        /// <summary>
        /// The stored list itself, in insertion order; removing from it changes the relation.
        /// </summary>
        public List<ITransient> getListRelation(string _name)
        {
            if (!listRelations.TryGetValue(_name, out List<ITransient> _list))
            {
                _list = new List<ITransient>();
                listRelations[_name] = _list;
            }

            return _list;
        }

        /// <summary>
        /// Removes the given reference, or else the entry of the same type and id.
        /// </summary>
        public void removeTransientInListRelation(string _name, ITransient _transient)
        {
            List<ITransient> _list = getListRelation(_name);
            if (_list.Remove(_transient) || _transient == null)
            {
                return;
            }

            int _index = _list.FindIndex(_item => _item != null && _item.GetType() == _transient.GetType() && _item.getId() == _transient.getId());
            if (_index >= 0)
            {
                _list.RemoveAt(_index);
            }
        }

        //############################################################
        // JSON
        //############################################################

        public virtual JObject toJson()
        {
            JObject _json = writeHeader();
            foreach (var _attribute in attributes)
            {
                _json[_attribute.Key] = _attribute.Value.DeepClone();
            }

            if (saveRelations)
            {
                JObject _relations = new JObject();
                foreach (var _relation in relations.Where(_relation => _relation.Value != null))
                {
                    _relations[_relation.Key] = saveRelated(_relation.Value);
                }

                JObject _listRelations = new JObject();
                foreach (var _relation in listRelations)
                {
                    _listRelations[_relation.Key] = new JArray(_relation.Value.Where(_item => _item != null).Select(saveRelated));
                }

                _json[RELATIONS] = _relations;
                _json[LIST_RELATIONS] = _listRelations;
            }

            return _json;
        }

        public string toJsonString()
        {
            return toJson().ToString(Formatting.None);
        }

        public virtual JObject toMultiplayerJson()
        {
            JObject _json = writeHeader();
            foreach (string _key in multiplayerAttributeKeys)
            {
                if (attributes.TryGetValue(_key, out JToken _value))
                {
                    _json[_key] = _value.DeepClone();
                }
            }

            return _json;
        }

        /// <summary>
        /// What a save holds for this instance: mutateDataBeforeSave(this, toJson()).
        /// </summary>
        public JObject toSaveJson()
        {
            JObject _json = toJson();
            return mutateDataBeforeSave(this, _json) ?? _json;
        }

        private JObject writeHeader()
        {
            JObject _json = new JObject
            {
                { ID, getId() },
                { PERSISTENT_ID, getPersistentId() }
            };
            if (persistentDatabase != null)
            {
                _json[PERSISTENT_DATABASE] = persistentDatabase;
            }

            return _json;
        }

        /// <summary>
        /// Called on a blank instance with the saved data before the loaded instance is made.
        /// </summary>
        public virtual JObject mutateDataBeforeLoad(JObject _data)
        {
            return _data;
        }

        /// <summary>
        /// Called on the loaded instance, which is passed in, with the data it was made from.
        /// </summary>
        public virtual void mutateDataAfterLoad(ITransient _transient, JObject _data)
        {
        }

        /// <summary>
        /// Called with the instance's toJson() before it is saved; keys added to the data come
        /// back as attributes on load.
        /// </summary>
        public virtual JObject mutateDataBeforeSave(ITransient _transient, JObject _data)
        {
            return _data;
        }

        //############################################################
        // Life cycle
        //############################################################

        public void destroy(bool _destroyRelations)
        {
            SortedDictionary<int, BaseTransient> _registry = getRegistry(getRegistryType());
            if (tracked && _registry.TryGetValue(id, out BaseTransient _registered) && _registered == this)
            {
                _registry.Remove(id);
            }

            tracked = false;
            if (!_destroyRelations)
            {
                return;
            }

            List<ITransient> _related = relations.Values.Concat(listRelations.Values.SelectMany(_list => _list)).ToList();
            foreach (ITransient _transient in _related.Where(_transient => _transient != null && _transient != this))
            {
                _transient.destroy(true);
            }
        }

        public ITransient changeInstanceReference()
        {
            BaseTransient _copy = (BaseTransient)MemberwiseClone();
            _copy.attributes = attributes.ToDictionary(_pair => _pair.Key, _pair => _pair.Value.DeepClone());
            _copy.objectAttributes = new Dictionary<string, Object>(objectAttributes);
            _copy.relations = new Dictionary<string, ITransient>(relations);
            _copy.listRelations = listRelations.ToDictionary(_pair => _pair.Key, _pair => new List<ITransient>(_pair.Value));
            _copy.multiplayerAttributeKeys = new List<string>(multiplayerAttributeKeys);
            if (tracked)
            {
                tracked = false;
                _copy.register();
            }

            return _copy;
        }
    }
}
