/*
 * Extension methods on BinaryWriter write strings, numbers, booleans and whole streams. Whenever a
 * name is passed, they also log a Debug line through the BinaryWriter channel. Each short overload
 * forwards to a four-argument form with an empty prefix, so each type has one place that logs and
 * writes. A null name turns logging off but never changes the bytes written. Values go out in call
 * order, so a reader must read them back with the same types in the same order.
 */
using System.Diagnostics;
using System.IO;

namespace RevitApiDLL {
    public static class BinaryWriterExtension {
        /// <summary>
        /// Shared by every method here; the log text is only built when a name is given.
        /// </summary>
        public static Logger Log = Logger.GetChannel("BinaryWriter",eLogLevel.Debug);
        public static void WriteString(this BinaryWriter bw, string pString, string name=null) {
            WriteString(bw,pString,"",name);
        }
        /// <summary>
        /// Writes an Int32 count of UTF-16 chars, then each char through BinaryWriter.Write(char),
        /// which encodes it with the writer's encoding, so the count is of characters, not bytes.
        /// Example: "ab" gives the 4-byte value 2 followed by the two encoded chars. A null string
        /// is written as an empty one: count 0 with nothing after it.
        /// </summary>
        public static void WriteString(this BinaryWriter bw, string pString,string prefix,string name) {
            string s = "";
            if (pString != null) s = pString;
            if( name != null) Log.Debug(prefix+ ".WriteString("+name+")=>" + s);
            int num = s.Length;
            bw.Write(num);
            for (int index = 0; index < num; ++index) {
                bw.Write(s[index]);
            }

            // Among these methods only WriteString flushes, pushing the string to the underlying
            // stream before returning.
            bw.Flush();
        }
        public static void WriteDouble(this BinaryWriter bw, double value, string name = null) {
            WriteDouble(bw,value,"",name);
        }
        public static void WriteDouble(this BinaryWriter bw, double value, string pref, string source) {
            if( source != null)
                Log.Debug(string.Format("{0}.WriteDouble({1})=>{2}", pref, source, value));
            bw.Write(value);
        }
        public static void WriteInt32(this BinaryWriter bw, int value, string name = null) {
            WriteInt32(bw,value,"",name);
        }
        public static void WriteInt32(this BinaryWriter bw, int value, string pref, string source) {
            if( source != null)
                Log.Debug(string.Format("{0}.WriteInt32({1})=>{2}",pref,source,value));
            bw.Write(value);
        }     
        /// <summary>
        /// Writes the same bytes and logs the same line as WriteInt32; it only gives that call
        /// another name.
        /// </summary>
        public static void WriteInt(this BinaryWriter bw, int value, string name = null) {
            WriteInt32(bw, value, "" ,name);
        }
        public static void WriteInt(this BinaryWriter bw, int value, string prefix, string name) {
            WriteInt32(bw,value,prefix, name);
        }
        
        public static void WriteInt64(this BinaryWriter bw, long value, string name = null) {
            WriteInt64(bw,value,"",name);
        }
        public static void WriteInt64(this BinaryWriter bw, long value, string prefix, string name) {
            if( name != null)
                Log.Debug(string.Format("{0}.WriteInt64({1})=>{2}",prefix,name, value));
            bw.Write(value);
        }
        /// <summary>
        /// Writes the same 8 bytes as WriteInt64; only the label in the log line differs.
        /// </summary>
        public static void WriteLong(this BinaryWriter bw, long value, string name = null) {
            WriteLong(bw,value,"",name);
        }

        public static void WriteLong(this BinaryWriter bw, long value, string prefix, string name) {
            if (name != null)
                Log.Debug(string.Format("{0}.WriteLong({1})=>{2}",prefix,name, value));
            bw.Write(value);
        }
        public static void WriteByte(this BinaryWriter bw, byte value, string name = null) {
            WriteByte(bw,value,"",name);
        }
        public static void WriteByte(this BinaryWriter bw, byte value, string prefix, string name) {
            if( name != null)
                Log.Debug(string.Format("{0}.WriteByte({1})=>{2}",prefix, name, value));
            bw.Write(value);
        }
        public static void WriteBoolean(this BinaryWriter bw, bool value, string name = null) {
            WriteBoolean(bw,value,"",name);
        }
        public static void WriteBoolean(this BinaryWriter bw, bool value,string prefix, string name) {
            if( name != null)
                Log.Debug(prefix + ".WriteBoolean(" + name + ")=>" + (value?"true":"false"));
            bw.Write(value);
        }
        public static void WriteWriter(this BinaryWriter bw, BinaryWriter writer, string name = null) {
            WriteWriter(bw,writer,"",name);
        }
        /// <summary>
        /// Appends the full content of another writer's stream from its start, whatever that
        /// writer's current position, and leaves that stream at its end. The log records the target
        /// position before the copy and the source length.
        /// </summary>
        public static void WriteWriter(this BinaryWriter bw, BinaryWriter writer, string prefix, string name) {
            if( name != null)
                Log.Debug(string.Format("{0}.WriteWriter({1})=> at File.Position:{2} ",prefix,name, bw.BaseStream.Position) + (writer != null ? string.Format("{0} Size:{1}",writer.GetType().ToString() , writer.BaseStream.Length ) : "<NULL>"));
            writer.BaseStream.Position = 0L;
            writer.BaseStream.CopyTo(bw.BaseStream);
        }
        public static void WriteStream(this BinaryWriter bw, Stream stream, string name = null) {
            WriteStream(bw,stream,"",name);
        }
        public static void WriteStream(this BinaryWriter bw, Stream stream, string prefix, string name) {
            if( name != null)
                Log.Debug(string.Format("{0}.WriteStream({1})=> at File.Position:{2} ",prefix, name,bw.BaseStream.Position) + (stream != null ? string.Format("{0} Size:{1}",stream.GetType().ToString(), stream.Length) : "<NULL>"));
            // Rewinding first means the whole stream is copied even if it was just written and
            // left positioned at its end.
            stream.Position = 0L;
            stream.CopyTo(bw.BaseStream);
        }
    }
}
