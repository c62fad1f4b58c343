// Stand-in for the game server: TCP on 127.0.0.1. It prints each request it reads and answers only
// what its reply file lists; it makes up nothing. Frames are the game's own (Message.ToFrame/ReadFrame).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Reply file, one rule a line ('#' starts a comment):
    ///   connect => MAJOR MINOR FIELD...        sent when the client connects
    ///   MAJOR MINOR => MAJOR MINOR FIELD...    sent when a request MAJOR MINOR arrives
    ///   MAJOR MINOR N => MAJOR MINOR FIELD...  sent instead when it arrives the Nth time (1, 2, ...)
    ///                                          on a connection
    ///   MAJOR MINOR FIELD... => MAJOR MINOR FIELD...  sent instead, whenever it arrives with exactly
    ///                                          those fields (before the Nth-time rule)
    /// Several lines for one request are sent in their order. A field is TYPE:VALUE, TYPE one of
    /// byte sbyte bool short ushort int uint long ulong float double string; a string value may be
    /// quoted ("two words").
    /// </summary>
    public class GameServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Dictionary<string, List<byte[]>> _rules = new Dictionary<string, List<byte[]>>();
        public readonly int Port;

        public GameServer(string replyFile, int port)
        {
            foreach (string raw in File.ReadAllLines(replyFile))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                int arrow = line.IndexOf("=>", StringComparison.Ordinal);
                if (arrow < 0) throw new FormatException("No '=>' in reply line: " + raw);
                List<string> words = Words(line.Substring(0, arrow));
                string key = words.Count > 2 && words[2].Contains(":")
                    ? words[0] + " " + words[1] + " " + BitConverter.ToString(Frame(words), Message.HeadSize)
                    : string.Join(" ", words);
                if (!_rules.ContainsKey(key)) _rules[key] = new List<byte[]>();
                _rules[key].Add(Frame(Words(line.Substring(arrow + 2))));
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Start()
        {
            new Thread(Accept) { IsBackground = true, Name = "game-server-stand-in" }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); } catch { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Console.WriteLine("[server] client connected");
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    Send(stream, "connect");
                    Dictionary<string, int> arrivals = new Dictionary<string, int>();
                    Message request;
                    while ((request = Message.ReadFrame(stream)) != null)
                    {
                        byte[] frame = request.message;
                        string name = Enum.GetName(typeof(MESSAGE_PROTOCOL), request.protocol);
                        string fields = frame.Length > Message.HeadSize ? BitConverter.ToString(frame, Message.HeadSize) : "none";
                        Console.WriteLine("[server] request " + request.major + " " + request.minor
                            + " (" + request.protocol + (name != null ? " " + name : "") + ") fields: " + fields);
                        string key = request.major + " " + request.minor;
                        int n;
                        arrivals.TryGetValue(key, out n);
                        arrivals[key] = ++n;
                        Send(stream, _rules.ContainsKey(key + " " + fields) ? key + " " + fields
                            : _rules.ContainsKey(key + " " + n) ? key + " " + n : key);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
            Console.WriteLine("[server] client gone");
        }

        private void Send(Stream stream, string key)
        {
            List<byte[]> replies;
            if (!_rules.TryGetValue(key, out replies))
            {
                if (key != "connect") Console.WriteLine("[server] no reply listed for " + key);
                return;
            }
            foreach (byte[] frame in replies)
            {
                Console.WriteLine("[server] reply " + BitConverter.ToUInt16(frame, 4) + " " + BitConverter.ToUInt16(frame, 6));
                stream.Write(frame, 0, frame.Length);
            }
            stream.Flush();
        }

        private static byte[] Frame(List<string> words)
        {
            if (words.Count < 2) throw new FormatException("A reply needs MAJOR MINOR: " + string.Join(" ", words));
            object[] fields = new object[words.Count - 2];
            for (int i = 2; i < words.Count; ++i)
            {
                fields[i - 2] = Field(words[i]);
            }
            return Message.ToFrame(int.Parse(words[0]), int.Parse(words[1]), fields);
        }

        private static object Field(string word)
        {
            int colon = word.IndexOf(':');
            if (colon < 0) throw new FormatException("A field is TYPE:VALUE: " + word);
            string value = word.Substring(colon + 1);
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (word.Substring(0, colon))
            {
                case "byte": return byte.Parse(value, c);
                case "sbyte": return sbyte.Parse(value, c);
                case "bool": return bool.Parse(value);
                case "short": return short.Parse(value, c);
                case "ushort": return ushort.Parse(value, c);
                case "int": return int.Parse(value, c);
                case "uint": return uint.Parse(value, c);
                case "long": return long.Parse(value, c);
                case "ulong": return ulong.Parse(value, c);
                case "float": return float.Parse(value, c);
                case "double": return double.Parse(value, c);
                case "string": return value;
            }
            throw new FormatException("Unknown field type: " + word);
        }

        /// <summary>Splits on white space; "quoted text" stays one word, without its quotes.</summary>
        private static List<string> Words(string text)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in text)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (any) words.Add(word.ToString());
                    word.Clear(); any = false;
                }
                else { word.Append(ch); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
