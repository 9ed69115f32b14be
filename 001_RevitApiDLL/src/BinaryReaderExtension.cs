/*
 * Extension methods that read values from a BinaryReader and log each one on a debug channel under
 * a dotted label built from a prefix and a name. Every typed reader has a short overload that
 * passes an empty prefix, and logging is skipped when the name is empty, so one call serves both
 * traced and silent reads. ReadList and ReadDictionary read an Int32 count and call a
 * caller-supplied delegate once per item through ReadObject. ReadObject adds the item index to the
 * label, so nested data shows as paths such as prefix.Konturvasak[2].
 */
using System;
using System.Collections.Generic;
using System.IO;

using RevitExtenstionClassLibrary;
using axData;

namespace RevitApiDLL
{
    public static class BinaryReaderExtension
    {
        /// <summary>
        /// Static, so every call from any reader logs to this one channel.
        /// </summary>
        public static Logger Log = Logger.GetChannel("BinaryReader", eLogLevel.Debug);

        /// <summary>
        /// Reads an Int32 count, then calls loadItem with each index from 0 to count-1 and adds the
        /// results. The delegate reads the item data itself, and the count is returned.
        /// </summary>
        public static int LoadFromStream<D>(this DataDictionary<D> dir, BinaryReader reader, string prefix, int version, IndexDelegate<D> loadItem)
        {
            int count = reader.ReadInt32(prefix, "Count");
            Log.Debug($"Load {prefix}(ver:{version}):{count} items");
            for (int i = 0; i < count; i++)
            {
                dir.Add(loadItem(i));
            }
            return count;
        }

        /// <summary>
        /// Item loaders receive the reader, the full label for the item and the format version, and
        /// return the finished item.
        /// </summary>
        public delegate T BinaryReaderObjectDelegate<T>(BinaryReader reader, string prefix = "", int version = 0) where T : new();

        public delegate K DictionaryKeyDelegate<K,T>(T obj) where T : new();

        public delegate D IndexDelegate<D>(int index);

        public static int LoadFromStream<D>(this DataList<D> list, BinaryReader reader, string prefix, int version, IndexDelegate<D> loadItem)
        {
            int count = reader.ReadInt32(prefix, "Count");
            Log.Debug($"Load {prefix}(ver:{version}):{count} items");
            for (int i = 0; i < count; i++)
            {
                list.Add(loadItem(i));
            }
            return count;
        }
        /// <summary>
        /// The one-name overload uses an empty prefix, so its log label starts with a dot.
        /// </summary>
        public static Matrix3x3 ReadMatrix3x3(this BinaryReader reader, string name = "", int version = 0) => ReadMatrix3x3(reader, "", name, version);

        public static Matrix3x3 ReadMatrix3x3(this BinaryReader reader, string prefix, string name, int version = 0)
        {
            Matrix3x3 result = new Matrix3x3();
            // The matrix reads its own values; this method only adds the optional log entry.
            result.LoadFromStream(reader, version);
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadMatrix3x3 {name}:{result}");
            return result;
        }


        public static Matrix4x4 ReadMatrix4x4(this BinaryReader reader, string name = "", int version = 0) => ReadMatrix4x4(reader, "", name, version);

        public static Matrix4x4 ReadMatrix4x4(this BinaryReader reader, string prefix, string name, int version = 0)
        {
            Matrix4x4 result = new Matrix4x4();
            result.LoadFromStream(reader, version);
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadMatrix4x4 {name}:{result}");
            return result;
        }

        public static T ReadObject<T>(this BinaryReader reader, BinaryReaderObjectDelegate<T> proc, string name = "", int version = 0) where T : new()
        {
            return reader.ReadObject<T>(proc, "", name, version);
        }

        public static T ReadObject<T>(this BinaryReader reader, BinaryReaderObjectDelegate<T> proc, string prefix, string name, int version = 0) where T : new()
        {
            if (proc == null)
                throw new ArgumentNullException("Delegate proc must be set.");

            // Joins prefix and name with a dot; for example, prefix "A.Params" and name
            // "Konturvasak[2]" give "A.Params.Konturvasak[2]".
            return proc(reader, $"{prefix}.{name}", version);
        }

        public static void ReadList<T>(this BinaryReader reader, IList<T> list, BinaryReaderObjectDelegate<T> proc, string name = "", int version = 0) where T : new()
        {
            reader.ReadList(list, proc, "", name, version);
        }

        public static void ReadList<T>(this BinaryReader reader,  IList<T> list,BinaryReaderObjectDelegate<T> proc, string prefix, string name, int version=0) where T : new()
        {
            if (list == null)
                throw new ArgumentNullException("list must be set.");
            if (proc == null)
                throw new ArgumentNullException("Delegate proc must be set.");

            // Resolves to BinaryReader's own ReadInt32, since instance methods win over
            // extensions, so the count itself is not logged here.
            int count = reader.ReadInt32();
            if (name.Length>0)
                Log.Debug($"{prefix}.ReadList<{typeof(T)}>(Name={name}[], Count={count})");
            // A count of zero or less reads no items and leaves the list unchanged; otherwise
            // items are appended after what the list already holds.
            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<T>(proc, prefix, $"{name}[{i}]",version);
                list.Add(item);
            }
        }

        public static void ReadDictionary<K, T>(this BinaryReader reader, IDictionary<K, T> dic, BinaryReaderObjectDelegate<T> proc, DictionaryKeyDelegate<K,T> key, string name="", int version=0) where T : new()
        {
            reader.ReadDictionary(dic, proc, key, "", name, version);
        }
        public static void ReadDictionary<K, T>(this BinaryReader reader, IDictionary<K, T> dic, BinaryReaderObjectDelegate<T> proc, DictionaryKeyDelegate<K,T> key, string prefix, string name = "", int version = 0) where T : new()
        {
            if (dic == null)
                throw new ArgumentNullException("list must be set.");
            if (proc == null)
                throw new ArgumentNullException("Delegate proc must be set.");

            int count = reader.ReadInt32();
            // Unlike ReadList, this logs even when the name is empty, and it uses the ReadList
            // label.
            Log.Debug($"{prefix}.ReadList<{typeof(T)}>(Name={name}, Count={count})");
            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<T>(proc, prefix, $"{name}[{i}]", version);
                // The key comes from the loaded item; a key already in the dictionary makes Add
                // throw, which for Dictionary is ArgumentException.
                dic.Add(key(item), item);
            }
        }

        public static byte ReadByte(this BinaryReader reader, string name = "") => reader.ReadByte("",name);
        public static byte ReadByte(this BinaryReader reader, string prefix, string name)
        {
            // Calling ReadByte with no arguments resolves to BinaryReader's own method, not back
            // to this extension, so there is no recursion; the other typed readers work the same
            // way.
            byte result = reader.ReadByte();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadByte({name})=>{result}");
            return result;
        }
        public static bool ReadBoolean(this BinaryReader reader, string name = "") => reader.ReadBoolean("", name);

        public static bool ReadBoolean(this BinaryReader reader, string prefix, string name)
        {
            bool result = reader.ReadBoolean();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadBoolean({name})=>{result}");
            return result;
        }

        public static double ReadDouble(this BinaryReader reader, string name = "") => reader.ReadDouble("", name);

        public static double ReadDouble(this BinaryReader reader, string prefix, string name)
        {
            double result = reader.ReadDouble();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadDouble({name})=>{result}");
            return result;
        }

        public static int ReadInt32(this BinaryReader reader, string name = "") => reader.ReadInt32("", name);
        public static int ReadInt32(this BinaryReader reader, string prefix, string name)
        {
            int result = reader.ReadInt32();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadInt32({name})=>{result}");
            return result;
        }

        public static uint ReadUInt32(this BinaryReader reader, string name = "") => reader.ReadUInt32("", name);
        public static uint ReadUInt32(this BinaryReader reader, string prefix, string name)
        {
            uint result = reader.ReadUInt32();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadUInt32({name})=>{result}");
            return result;
        }

        public static long ReadInt64(this BinaryReader reader, string name = "") => reader.ReadInt64("", name);

        public static long ReadInt64(this BinaryReader reader, string prefix, string name)
        {
            long result = reader.ReadInt64();
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadInt64({name})=>{result}");
            return result;
        }

        public static string ReadString(this BinaryReader reader, string name = "") => reader.ReadString("", name);

        public static string ReadString(this BinaryReader reader, string prefix, string name)
        {
            // The length prefix is a plain Int32 counting characters, which are decoded with the
            // reader's encoding. BinaryReader.ReadString instead uses a 7-bit encoded byte length,
            // and calling reader.ReadString() with no arguments reaches that built-in method.
            int length = reader.ReadInt32();
            char[] value = reader.ReadChars(length);
            string result = new string(value);
            if (name.Length > 0)
                Log.Debug(prefix + ".ReadString(" + name + ")=>'" + result + "'");
            return result;
        }

        public static Vector3 ReadVector3(this BinaryReader reader, string name = "") => reader.ReadVector3("", name);

        public static Vector3 ReadVector3(this BinaryReader reader, string prefix, string name)
        {
            // Arguments are evaluated left to right, so the stream order is x, y, z.
            Vector3 result = new Vector3(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            if (name.Length > 0)
                Log.Debug($"{prefix}.ReadVector3({name})=[ {result.x:f5} ; {result.y:f5} ; {result.z:f5} ]");
            return result;
        }

        /// <summary>
        /// Lets stream loaders write to this same channel through the reader they already hold.
        /// </summary>
        public static void LogDebug(this BinaryReader reader, string message)
        {
            Log.Debug(message);
        }
        public static void LogCritical(this BinaryReader reader, string message)
        {
            Log.Critical(message);
        }
        public static void LogException(this BinaryReader reader, string message, Exception ex)
        {
            Log.Exception(message,ex);
        }
        public static void LogInfo(this BinaryReader reader, string message)
        {
            Log.Info(message);
        }

    }
}
