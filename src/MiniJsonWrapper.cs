/*
 * Converts between JSON text and typed objects by reflection, using MiniJSON's Json class for the
 * text itself. ToObject deserializes into a string-keyed dictionary, and readValue walks it
 * against the target type. JSON arrays fill arrays or IList types, JSON objects fill a new
 * instance's public properties and fields by exact name, and scalars are assigned directly, turned
 * into enums, or converted through the importer table keyed by source type and then target type.
 * ToJson runs excValue, which turns primitives, enums, lists and dictionaries into plain values
 * and any other object into a dictionary of its readable public members, then serializes that.
 * Per-type reflection results are cached lazily in three static dictionaries, and the static
 * constructor fills the converter tables before any conversion runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using MiniJSON;

/**
 * @brief Json.Netの代わりのJSON/クラス変換ラッパ
 */
public class MiniJsonWrapper
{
    /// <summary>
    /// Invariant culture is used for DateTime in both directions, so a string written by an
    /// exporter parses back the same way on any device culture.
    /// </summary>
    private static IFormatProvider mDatetimeFormat;
    /// <summary>
    /// Cache of how each target type can receive a JSON array, filled on first use by
    /// addArrayMetadata.
    /// </summary>
    private static IDictionary<Type, ArrayMetadata> mArrayMetadata;
    /// <summary>
    /// Each lock is held only around the Add into its cache, and the ContainsKey check before it
    /// runs unlocked. Two threads adding the same type make the second Add throw ArgumentException,
    /// which the adder swallows.
    /// </summary>
    private static readonly object mArrayMetadataLock = new object();
    private static IDictionary<Type, ObjectMetadata> mObjectMetadata;
    private static readonly object mObjectMetadataLock = new object();
    /// <summary>
    /// Export-side cache: for each type, the public properties (indexers excluded) followed by its
    /// public fields, in reflection order.
    /// </summary>
    private static IDictionary<Type, IList<PropertyMetadata>> mTypeProperties;
    private static readonly object mTypePropertiesLock = new object();
    /// <summary>
    /// Maps a runtime type that excValue does not handle itself to a function producing an
    /// exportable value. For example, a byte 200 becomes an int 200.
    /// </summary>
    private static IDictionary<Type, ExporterFunc> mBaseExportersTable;
    /// <summary>
    /// Two-level lookup: the outer key is the runtime type of the deserialized value, the inner key
    /// the target member type. For example, a long 5 bound for a short field uses
    /// table[Int64][Int16], giving Convert.ToInt16(5L).
    /// </summary>
    private static IDictionary<Type, IDictionary<Type, ImporterFunc>> mBaseImportersTable;

    /// <summary>
    /// Describes how a target type can hold a JSON array: as a real array, as an IList, or neither.
    /// </summary>
    private struct ArrayMetadata {
        private Type element_type;
        private bool is_array;
        private bool is_list;

        public Type ElementType {
            // Falls back to string when no int-indexed Item property was found, so callers always
            // get a non-null element type.
            get { return element_type ?? typeof(string); }
            set { element_type = value; }
        }
        public bool IsArray {
            get { return is_array; }
            set { is_array = value; }
        }
        public bool IsList {
            get { return is_list; }
            set { is_list = value; }
        }
    }

    /// <summary>
    /// Describes how a JSON object maps onto a target type: the writable members by name, plus the
    /// value type of a string indexer if one exists.
    /// </summary>
    private struct ObjectMetadata {
        private Type element_type;
        private bool is_dictionary;
        private IDictionary<string, PropertyMetadata> properties;

        public Type ElementType {
            get { return element_type ?? typeof(string); }
            set { element_type = value; }
        }
        public bool IsDictionary {
            get { return is_dictionary; }
            set { is_dictionary = value; }
        }
        /// <summary>
        /// Keys are exact member names compared with the default case-sensitive string comparer.
        /// </summary>
        public IDictionary<string, PropertyMetadata> Properties {
            get { return properties; }
            set { properties = value; }
        }
    }

    /// <summary>
    /// ExporterFunc turns a CLR value into an exportable one; ImporterFunc turns a deserialized
    /// value into a member's type.
    /// </summary>
    private delegate object ExporterFunc(object obj);
    private delegate object ImporterFunc(object input);

    /// <summary>
    /// Info holds a FieldInfo when IsField is true and a PropertyInfo otherwise. readValue and
    /// excValue cast on that flag. Type is the declared member type and becomes the target type for
    /// the nested readValue call.
    /// </summary>
    private struct PropertyMetadata {
        public MemberInfo Info;       // プロパティのメタ情報
        public bool IsField;            // フィールドか
        public Type Type;               // フィールドの型
    }

    // コンストラクタ
    static MiniJsonWrapper()
    {
        // The dictionaries must exist before the register methods below write into them. The
        // lambdas read mDatetimeFormat only when invoked, so its position among these assignments
        // does not matter.
        mArrayMetadata = new Dictionary<Type, ArrayMetadata>();
        mObjectMetadata = new Dictionary<Type, ObjectMetadata>();
        mTypeProperties = new Dictionary<Type, IList<PropertyMetadata>>();
        mDatetimeFormat = DateTimeFormatInfo.InvariantInfo;
        mBaseExportersTable = new Dictionary<Type, ExporterFunc>();
        mBaseImportersTable = new Dictionary<Type, IDictionary<Type, ImporterFunc>>();
        registerBaseExporters();
        registerBaseImporters();
    }

    /// <summary>
    /// Widens small integer types to int, turns char and DateTime into strings, and passes decimal,
    /// uint and ulong through as themselves. For example, (short)7 exports as int 7.
    /// </summary>
    private static void registerBaseExporters ()
    {
        mBaseExportersTable[typeof (byte)] = obj => Convert.ToInt32 ((byte)obj);
        mBaseExportersTable[typeof (char)] = obj => Convert.ToString ((char)obj);
        mBaseExportersTable[typeof (DateTime)] = obj => Convert.ToString ((DateTime)obj, mDatetimeFormat);
        mBaseExportersTable[typeof (decimal)] = obj => (decimal)obj;
        mBaseExportersTable[typeof (sbyte)] = obj => Convert.ToInt32 ((sbyte)obj);
        mBaseExportersTable[typeof (short)] = obj => Convert.ToInt32 ((short)obj);
        mBaseExportersTable[typeof (ushort)] = obj => Convert.ToInt32 ((ushort)obj);
        mBaseExportersTable[typeof (uint)] = obj => Convert.ToUInt32 ((uint)obj);
        mBaseExportersTable[typeof (ulong)] = obj => (ulong)obj;
    }

    private static void registerImporter (IDictionary<Type, IDictionary<Type, ImporterFunc>> table, Type json_type, Type value_type, ImporterFunc importer)
    {
        // The inner table is created the first time a source type is seen. Registering the same
        // pair again replaces the earlier entry, as happens for Int64 to UInt32 below.
        if (!table.ContainsKey (json_type)) {
            table.Add (json_type, new Dictionary<Type, ImporterFunc> ());
        }
        table [json_type] [value_type] = importer;
    }

    /// <summary>
    /// Each lambda unboxes its input as exactly the source type it is registered under. This works
    /// because readValue looks entries up by the value's runtime type. The Convert calls throw
    /// OverflowException when the value does not fit. For example, Int32 300 into Byte throws,
    /// while Int32 200 gives 200.
    /// </summary>
    private static void registerBaseImporters ()
    {
        ImporterFunc importer;

        importer = input => Convert.ToByte ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (Byte), importer);

        importer = input => Convert.ToUInt64 ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (UInt64), importer);

        importer = input => Convert.ToSByte ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (SByte), importer);

        importer = input => Convert.ToInt16 ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (Int16), importer);

        importer = input => Convert.ToUInt16 ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (UInt16), importer);

        importer = input => Convert.ToUInt32 ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (UInt32), importer);

        importer = input => Convert.ToSingle ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (Single), importer);

        importer = input => Convert.ToDouble ((int)input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (Double), importer);

        importer = input => Convert.ToDecimal ((double)input);
        registerImporter (mBaseImportersTable, typeof (Double), typeof (Decimal), importer);

        importer = input => Convert.ToUInt32 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (UInt32), importer);

        importer = input => Convert.ToChar ((string)input);
        registerImporter (mBaseImportersTable, typeof (String), typeof (Char), importer);

        importer = input => Convert.ToDateTime ((string)input, mDatetimeFormat);
        registerImporter (mBaseImportersTable, typeof (String), typeof (DateTime), importer);

        importer = input => Convert.ToSingle ((double)input);
        registerImporter (mBaseImportersTable, typeof (Double), typeof (Single), importer);

        importer = input => Convert.ToInt64 (input);
        registerImporter (mBaseImportersTable, typeof (Int32), typeof (Int64), importer);

        importer = input => Convert.ToInt32 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (Int32), importer);

        importer = input => Convert.ToByte ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (Byte), importer);

        importer = input => Convert.ToUInt64 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (UInt64), importer);

        importer = input => Convert.ToSByte ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (SByte), importer);

        importer = input => Convert.ToInt16 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (Int16), importer);

        importer = input => Convert.ToUInt16 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (UInt16), importer);

        importer = input => Convert.ToUInt32 ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (UInt32), importer);

        importer = input => Convert.ToSingle ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (Single), importer);

        importer = input => Convert.ToDouble ((long)input);
        registerImporter (mBaseImportersTable, typeof (Int64), typeof (Double), importer);
    }

    private static void addArrayMetadata (Type type)
    {
        // Already cached types return at once, so reflection runs once per type.
        if (mArrayMetadata.ContainsKey (type)) {
            return;
        }

        ArrayMetadata data = new ArrayMetadata ();
        // Arrays also implement IList, so for them both flags end up true. readValue checks
        // IsArray first to tell the cases apart.
        data.IsArray = type.IsArray;

        if (type.GetInterface ("System.Collections.IList") != null) {
            data.IsList = true;
        }

        // The element type comes from the C# indexer, exposed as a property named Item with a
        // single int parameter. For example, List<float> yields float. Arrays do not rely on this,
        // because readValue uses GetElementType for them.
        foreach (PropertyInfo info in type.GetProperties()) {
            if (info.Name != "Item") {
                continue;
            }

            ParameterInfo[] parameters = info.GetIndexParameters ();
            if (parameters.Length != 1) {
                continue;
            }

            if (parameters [0].ParameterType == typeof (int)) {
                data.ElementType = info.PropertyType;
            }
        }

        lock (mArrayMetadataLock) {
            try {
                mArrayMetadata.Add (type, data);
            } catch (ArgumentException) {
                // A concurrent insert of the same type already stored equivalent metadata, so the
                // duplicate is dropped.
                return;
            }
        }
    }

    private static void addObjectMetadata (Type type)
    {
        if (mObjectMetadata.ContainsKey (type)) {
            return;
        }

        ObjectMetadata data = new ObjectMetadata ();

        if (type.GetInterface ("System.Collections.IDictionary") != null) {
            data.IsDictionary = true;
        }

        data.Properties = new Dictionary<string, PropertyMetadata> ();
        // Every property named Item is kept out of Properties, including a plain property of that
        // name with no parameters. A one-parameter Item indexed by string sets ElementType; any
        // other Item is ignored.
        foreach (PropertyInfo info in type.GetProperties()) {
            if (info.Name == "Item") {
                ParameterInfo[] parameters = info.GetIndexParameters ();
                if (parameters.Length != 1) {
                    continue;
                }
                if (parameters [0].ParameterType == typeof (string)) {
                    data.ElementType = info.PropertyType;
                }
            } else {
                PropertyMetadata p_data = new PropertyMetadata ();
                p_data.Info = info;
                p_data.Type = info.PropertyType;
                data.Properties.Add (info.Name, p_data);
            }
        }

        // Public fields are added after properties under their own names.
        foreach (FieldInfo info in type.GetFields()) {
            PropertyMetadata p_data = new PropertyMetadata ();
            p_data.Info = info;
            p_data.IsField = true;
            p_data.Type = info.FieldType;
            data.Properties.Add (info.Name, p_data);
        }

        lock (mObjectMetadataLock) {
            try {
                mObjectMetadata.Add (type, data);
            } catch (ArgumentException) {
                return;
            }
        }
    }

    private static void addTypeProperties (Type type)
    {
        if (mTypeProperties.ContainsKey (type)) {
            return;
        }

        // Unlike addObjectMetadata, any property named Item is skipped, whatever its parameters.
        // Read-only and write-only properties are both listed, and excValue filters on CanRead.
        IList<PropertyMetadata> props = new List<PropertyMetadata> ();

        foreach (PropertyInfo info in type.GetProperties()) {
            if (info.Name == "Item") {
                continue;
            }

            PropertyMetadata p_data = new PropertyMetadata ();
            p_data.Info = info;
            p_data.IsField = false;
            p_data.Type = info.PropertyType;
            props.Add (p_data);
        }

        foreach (FieldInfo info in type.GetFields()) {
            PropertyMetadata p_data = new PropertyMetadata ();
            p_data.Info = info;
            p_data.IsField = true;
            p_data.Type = info.FieldType;
            props.Add (p_data);
        }

        lock (mTypePropertiesLock) {
            try {
                mTypeProperties.Add (type, props);
            } catch (ArgumentException) {
                return;
            }
        }
    }

    /// <summary>
    /// 辞書型からクラスへ変換するメソッド
    /// </summary>
    /// <param name="inst_type">型情報</param>
    /// <param name="obj">辞書型</param>
    /// <returns>型変換したクラス</returns>
    private static object readValue(Type inst_type, object obj)
    {
        // A JSON null, or a missing top-level object, comes back as null for any target type.
        if (obj == null) {
            return null;
        }
        Type obj_type = obj.GetType ();

        // 配列要素
        if (obj is IList || obj is Array) {
            // A JSON array can only fill a target that is an array or implements IList. Anything
            // else is warned about and yields null.
            addArrayMetadata (inst_type);
            ArrayMetadata metadata = mArrayMetadata [inst_type];

            // サポート対象になってない型(配列が可能なのか)
            if (!metadata.IsArray && !metadata.IsList) {
                Debug.LogWarning (string.Format ("MiniJsonWrapper/readValue/Type {0} can't act as an array", inst_type));
                return null;
            }

            IList pvdest;
            Type elem_type;

            // リスト
            if (!metadata.IsArray) {
                // A list target is created through its parameterless constructor, and elements are
                // converted to its indexer's type.
                pvdest = (IList)Activator.CreateInstance (inst_type);
                elem_type = metadata.ElementType;
            }
            // 配列
            else {
                // Array elements are gathered in an ArrayList first, because the final length is
                // known only after null results are dropped.
                pvdest = new ArrayList ();
                elem_type = inst_type.GetElementType ();
            }

            // 配列処理
            if (obj is IList) {
                foreach (object entry in (IList)obj) {
                    object v = readValue (elem_type, entry);

                    // Elements that convert to null are skipped, so a JSON [1, null, 2] read into
                    // int[] gives a two-element array {1, 2}.
                    if (v == null) {
                        continue;
                    }
                    pvdest.Add (v);
                }
            } else if (obj is Array) {
                foreach (object entry in (Array)obj) {
                    object v = readValue (elem_type, entry);

                    if (v == null) {
                        continue;
                    }
                    pvdest.Add (v);
                }
            }

            // An empty result becomes null rather than an empty collection. For example, a JSON []
            // bound to a List<int> member leaves that member null.
            if (pvdest.Count == 0) {
                return null;
            }

            object ret_val = null;

            // 配列
            if (metadata.IsArray) {
                int n = pvdest.Count;
                // Copying into Array.CreateInstance gives a typed array, such as int[] rather than
                // object[], which the member can accept.
                ret_val = Array.CreateInstance (elem_type, n);

                for (int i = 0; i < n; i++) {
                    ((Array)ret_val).SetValue (pvdest [i], i);
                }
            }
            // リスト
            else {
                ret_val = pvdest;
            }

            return ret_val;
        }
        // 連想配列
        else if (obj is IDictionary) {
            addObjectMetadata (inst_type);
            ObjectMetadata metadata = mObjectMetadata [inst_type];
            
            // The target needs a public parameterless constructor for Activator.CreateInstance.
            // Members absent from the JSON keep whatever that constructor set.
            object ret_val = Activator.CreateInstance (inst_type);
            foreach (DictionaryEntry entry in (IDictionary)obj) {
                // Keys are matched exactly against member names. Unknown keys are logged and
                // skipped rather than failing the whole read.
                string str_key = (string)entry.Key;
                if (metadata.Properties.ContainsKey (str_key)) {
                    PropertyMetadata prop_data = metadata.Properties [str_key];

                    if (prop_data.IsField) {
                        ((FieldInfo)prop_data.Info).SetValue (ret_val, readValue (prop_data.Type, entry.Value));

                    } else {
                        PropertyInfo pinfo = (PropertyInfo)prop_data.Info;
                        // Properties without a setter are skipped silently.
                        if (pinfo.CanWrite) {
                            pinfo.SetValue (ret_val, readValue (prop_data.Type, entry.Value), null);
                        }
                    }
                } else {
                    Debug.LogWarning (string.Format ("MiniJsonWrapper/readValue/The type {0} doesn't have the property '{1}'", inst_type, str_key));
                }
            }

            return ret_val;
        }
        // enum
        else if (inst_type.IsEnum) {
            // Enum.ToObject expects an integral value, so an enum must arrive as a JSON number.
            // For example, 2 becomes the member whose value is 2, and a name string is not parsed
            // here.
            return Enum.ToObject (inst_type, obj);
        }
        // クラスが型を受け付けているか
        else if (inst_type.IsAssignableFrom (obj_type)) {
            // Covers values that already fit the target, such as a string into a string, or
            // anything into an object member.
            return obj;
        }
        // 基本型のへの変換
        else if (mBaseImportersTable.ContainsKey (obj_type) && mBaseImportersTable [obj_type].ContainsKey (inst_type)) {
            // Last resort: convert by source type and target type, for example long to int or
            // double to float.
            ImporterFunc importer = mBaseImportersTable [obj_type] [inst_type];
            return importer (obj);
        }

        Debug.LogWarning (string.Format ("MiniJsonWrapper/readValue/Can't assign value '{0}' (type {1}) to type {2}",
            obj, obj_type, inst_type));

        return null;
    }

    /// <summary>
    /// クラスから辞書型へ変換するメソッド
    /// </summary>
    /// <param name="obj">クラス</param>
    /// <returns>変換された辞書型</returns>
    private static object excValue(object obj)
    {
        // Null values are exported as null.
        if (obj == null) {
            return null;
        }
        Type type = obj.GetType ();

        // These primitives are returned unchanged, so they reach the serializer as they are.
        if (obj is string) {
            return (string)obj;
        }
        if (obj is Int32) {
            return (int)obj;
        }
        if (obj is Int64) {
            return (long)obj;
        }
        if (obj is Boolean) {
            return (bool)obj;
        }
        if (obj is Double) {
            return (double)obj;
        }
        if (obj is Single) {
            return (float)obj;
        }

        if (obj is Enum) {
            // Enums export as their numeric value, widened by underlying type: ulong stays ulong,
            // long and uint become long, and every smaller type becomes int. For example, an enum
            // based on byte with value 3 exports as int 3.
            Type underlying_type = Enum.GetUnderlyingType (type);

            if (underlying_type == typeof (UInt64)) {
                return Convert.ToUInt64 (obj);
            } else if (underlying_type == typeof (Int64) || underlying_type == typeof (UInt32)) {
                return Convert.ToInt64 (obj);
            } else {
                return Convert.ToInt32 (obj);
            }
        }

        if (obj is IList) {
            // Lists and arrays become an ArrayList of converted elements. Null entries are kept so
            // that positions are preserved, unlike readValue, which drops them.
            IList result = new ArrayList ();
            foreach (object entry in (IList)obj) {
                object t = excValue (entry);

                if (t == null) {
                    result.Add (null);
                    continue;
                }
                result.Add (t);
            }

            return result;
        } else if (obj is Array) {
            IList result = new ArrayList ();
            foreach (object entry in (Array)obj) {
                object t = excValue (entry);

                if (t == null) {
                    result.Add (null);
                    continue;
                }
                result.Add (t);
            }

            return result;
        } else if (obj is IDictionary) {
            // Keys are turned into strings with ToString, so an int key 5 becomes "5". Two keys
            // with the same string form make Add throw ArgumentException.
            IDictionary result = new Dictionary<string, object> ();
            foreach (DictionaryEntry entry in (IDictionary)obj) {
                result.Add (entry.Key.ToString (), excValue (entry.Value));
            }

            return result;
        }

        // Table types are checked before the reflection walk below, so a DateTime, for example,
        // exports as one string instead of a dictionary of its properties.
        if (mBaseExportersTable.ContainsKey (type)) {
            ExporterFunc exporter = mBaseExportersTable [type];
            return exporter (obj);
        }

        // Any other object becomes a dictionary from public member names to their converted
        // values. Fields are always read, and properties only when they have a getter.
        addTypeProperties (type);
        IList<PropertyMetadata> props = mTypeProperties [type];

        Dictionary<string, object> temp_dict = new Dictionary<string, object> ();

        foreach (PropertyMetadata p_data in props) {
            if (p_data.IsField) {
                temp_dict [p_data.Info.Name] = excValue (((FieldInfo)p_data.Info).GetValue (obj));

            } else {
                PropertyInfo pinfo = (PropertyInfo)p_data.Info;

                if (pinfo.CanRead) {
                    temp_dict [p_data.Info.Name] = excValue (pinfo.GetValue (obj, null));
                }
            }
        }

        return temp_dict;
    }

    /// <summary>
    /// JSONからクラスに変換するメソッド
    /// </summary>
    /// <param name="str_json">JSON形式文字列</param>
    /// <returns>変換したクラス</returns>
    public static T ToObject<T>(string str_json)
    {
        // Only a JSON object at the top level casts to a dictionary. Any other JSON gives null,
        // which readValue returns unchanged.
        Dictionary<string, object> result = Json.Deserialize (str_json) as Dictionary<string, object>;
        return (T)readValue (typeof (T), result);
    }

    /// <summary>
    /// クラス情報からJSONへ変換するメソッド
    /// </summary>
    /// <param name="obj">クラス</param>
    /// <returns>JSON形式文字列</returns>
    public static string ToJson (object obj)
    {
        // Only plain objects and dictionaries convert to Dictionary<string, object>. A top-level
        // list or number becomes null here before serialization.
        Dictionary<string, object> result = excValue (obj) as Dictionary<string, object>;
        return Json.Serialize (result);
    }
}
