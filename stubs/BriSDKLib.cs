/*
 * Stand-in for the telephone device's SDK (BriSDKLib), which needs the device itself. It holds
 * only the members the main window calls. The device has as many lines as the BRI_LINES variable
 * says (unset or 0: opening fails). Line events come from the text file that BRI_FEED names:
 * every line appended to it while the device is open, "line event [data]" (line counted from 1,
 * event a BRI_Event name without BRI_EVENT_TYPE_, e.g. "1 CALLERID 13800138000"), is handed out
 * once through QNV_Event. QNV_RecordFile writes a WAV file of silence at the path it is given,
 * from START to STOP (A-law, mu-law, 8-bit or else 16-bit PCM at 8 kHz, as the format asks).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CallerServer
{
    public class BriSDKLib
    {
        public enum BRI_TOOL_ID : uint { BRI_TOOL_CLOSE_ALL_DEVICE = 1 }
        public enum BRI_DEV_ID : uint { BRI_DEV_CHANNEL_NUMBER = 1 }
        public enum BRI_ERROR_CODE { BRI_ERR_DEVICE = 1, BRI_ERR_ALL_CHANNEL_ID = 255 }
        public enum BRI_RECORD_COMMAND : uint { BRI_RECORD_COMMAND_START = 1, BRI_RECORD_COMMAND_STOP = 2 }
        public enum BRI_EVENT_GET_INFO : uint
        {
            BRI_EVENT_GET_TYPE = 1, BRI_EVENT_GET_HANDLE, BRI_EVENT_GET_PARAM, BRI_EVENT_GET_RET_CODE,
            BRI_EVENT_GET_DATA, BRI_EVENT_GET_CHID
        }
        public enum BRI_Event
        {
            BRI_EVENT_TYPE_HOOK_OFF = 1, BRI_EVENT_TYPE_HOOK_ON, BRI_EVENT_TYPE_RING, BRI_EVENT_TYPE_CALLERID,
            BRI_EVENT_TYPE_RING_STOP, BRI_EVENT_TYPE_KEYPADDIGIT, BRI_EVENT_TYPE_EXTENSION_ONHOOK,
            BRI_EVENT_TYPE_BUSYTONE, BRI_EVENT_TYPE_MESSAGE, BRI_EVENT_TYPE_DIALTONE, BRI_EVENT_TYPE_NEW_DIALSTRING,
            BRI_EVENT_TYPE_CALLPROGRESS, BRI_EVENT_TYPE_RECONNECT, BRI_EVENT_TYPE_DTMF, BRI_EVENT_TYPE_RINGBACK,
            BRI_EVENT_TYPE_DIALFINISH, BRI_EVENT_TYPE_CALLPROGRESS_STOP, BRI_EVENT_TYPE_RINGBACK_STOP,
            BRI_EVENT_TYPE_HOST_OFFLINE, BRI_EVENT_TYPE_HOST_ONLINE, BRI_EVENT_TYPE_NEWRING
        }

        private static int lines = 0;
        private static long feedPos = -1;
        private static Queue<KeyValuePair<int, string>>[] events;
        private static KeyValuePair<int, string>?[] current;
        private static Dictionary<int, Recording> records = new Dictionary<int, Recording>();
        private static int lastRecord = 0;

        public static int QNV_OpenDevice(int devType, int value, string param)
        {
            int.TryParse(Environment.GetEnvironmentVariable("BRI_LINES"), out lines);
            if (lines <= 0)
                return 0;
            events = new Queue<KeyValuePair<int, string>>[lines];
            current = new KeyValuePair<int, string>?[lines];
            for (int i = 0; i < lines; i++)
                events[i] = new Queue<KeyValuePair<int, string>>();
            if (feedPos < 0)
                feedPos = File.Exists(Feed) ? new FileInfo(Feed).Length : 0;
            return 1;
        }

        public static int QNV_DevInfo(int channel, uint devInfoId)
        {
            return devInfoId == (uint)BRI_DEV_ID.BRI_DEV_CHANNEL_NUMBER ? lines : 0;
        }

        public static int QNV_CloseDevice(uint devType, int value)
        {
            lines = 0;
            return 1;
        }

        public static int QNV_Tool(uint toolType, int value, string param, string param2, byte[] buffer, int size)
        {
            return toolType == (uint)BRI_TOOL_ID.BRI_TOOL_CLOSE_ALL_DEVICE ? QNV_CloseDevice(0, 0) : 0;
        }

        public static int QNV_Event(short channel, uint type, int value, string param, byte[] buffer, int size)
        {
            if (channel < 0 || channel >= lines)
                return 0;
            switch ((BRI_EVENT_GET_INFO)type)
            {
                case BRI_EVENT_GET_INFO.BRI_EVENT_GET_TYPE:
                    ReadFeed();
                    if (current[channel] == null && events[channel].Count > 0)
                        current[channel] = events[channel].Dequeue();
                    return current[channel] == null ? 0 : current[channel].Value.Key;
                case BRI_EVENT_GET_INFO.BRI_EVENT_GET_DATA:
                    byte[] data = Encoding.ASCII.GetBytes(current[channel] == null ? "" : current[channel].Value.Value);
                    Array.Clear(buffer, 0, size);
                    Array.Copy(data, buffer, Math.Min(data.Length, size - 1));
                    return data.Length;
                case BRI_EVENT_GET_INFO.BRI_EVENT_GET_CHID:
                    current[channel] = null;
                    return channel;
                default:
                    return 0;
            }
        }

        public static int QNV_RecordFile(short channel, uint type, int value, int value2, string path)
        {
            if (type == (uint)BRI_RECORD_COMMAND.BRI_RECORD_COMMAND_START)
            {
                if (channel < 0 || channel >= lines)
                    return 0;
                Recording r = new Recording();
                r.Start = DateTime.Now;
                r.Silence = (byte)(value == 1 ? 0xD5 : value == 2 ? 0xFF : value == 4 ? 0x80 : 0);
                r.Bits = value == 1 || value == 2 || value == 4 ? 8 : 16;
                r.Writer = new BinaryWriter(new FileStream(path, FileMode.Create));
                r.Writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                r.Writer.Write(36);
                r.Writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                r.Writer.Write(16);
                r.Writer.Write((short)(value == 1 ? 6 : value == 2 ? 7 : 1));
                r.Writer.Write((short)1);
                r.Writer.Write(8000);
                r.Writer.Write(8000 * r.Bits / 8);
                r.Writer.Write((short)(r.Bits / 8));
                r.Writer.Write((short)r.Bits);
                r.Writer.Write(Encoding.ASCII.GetBytes("data"));
                r.Writer.Write(0);
                r.Writer.Flush();
                records[++lastRecord] = r;
                return lastRecord;
            }
            Recording rec;
            if (type != (uint)BRI_RECORD_COMMAND.BRI_RECORD_COMMAND_STOP || !records.TryGetValue(value, out rec))
                return 0;
            records.Remove(value);
            // 按录音时长写入静音
            int bytes = (int)((DateTime.Now - rec.Start).TotalSeconds * 8000) * rec.Bits / 8;
            byte[] body = new byte[bytes];
            for (int i = 0; i < bytes; i++)
                body[i] = rec.Silence;
            rec.Writer.Write(body);
            rec.Writer.Seek(4, SeekOrigin.Begin);
            rec.Writer.Write(36 + bytes);
            rec.Writer.Seek(40, SeekOrigin.Begin);
            rec.Writer.Write(bytes);
            rec.Writer.Close();
            return 1;
        }

        private class Recording
        {
            public BinaryWriter Writer;
            public DateTime Start;
            public byte Silence;
            public int Bits;
        }

        private static string Feed
        {
            get { return Environment.GetEnvironmentVariable("BRI_FEED") ?? ""; }
        }

        private static void ReadFeed()
        {
            if (!File.Exists(Feed))
                return;
            using (FileStream fs = new FileStream(Feed, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (fs.Length < feedPos)
                    feedPos = 0;
                fs.Position = feedPos;
                byte[] buf = new byte[fs.Length - feedPos];
                int n = fs.Read(buf, 0, buf.Length);
                if (n == 0)
                    return;
                int end = Array.LastIndexOf(buf, (byte)'\n', n - 1) + 1;
                feedPos += end;
                foreach (string line in Encoding.UTF8.GetString(buf, 0, end).Split('\n'))
                {
                    string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    int ch;
                    object ev;
                    if (parts.Length < 2 || !int.TryParse(parts[0], out ch) || ch < 1 || ch > lines)
                        continue;
                    try { ev = Enum.Parse(typeof(BRI_Event), "BRI_EVENT_TYPE_" + parts[1].ToUpper()); }
                    catch (ArgumentException) { continue; }
                    events[ch - 1].Enqueue(new KeyValuePair<int, string>((int)ev, parts.Length > 2 ? parts[2] : ""));
                }
            }
        }
    }
}
