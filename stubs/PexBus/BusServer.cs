// Stand-in for the PEX interface and the units on its bus (a device), used for runs and tests.
// Listens on TCP at 127.0.0.1: each request is one line ending with CR (a following LF is ignored),
// each answer one line ending with CR; with a parity check both carry the two-digit check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PexBus
{
    /// <summary>settings.parityCheck off (None), or on with settings.parity even / odd.</summary>
    public enum ParityCheck { None, Even, Odd }

    public class BusServer : IDisposable
    {
        /// <summary>One byte a character, so the check over characters is the check over bytes.</summary>
        private static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        private readonly ParityCheck parityCheck;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;

        public Bus Bus { get; }
        public List<BusUnit> Units { get { return Bus.Units; } }
        /// <summary>The port listened on (the one picked when Start was given 0).</summary>
        public int Port { get; private set; }
        /// <summary>When set, each request and answer is written here.</summary>
        public TextWriter Log { get; set; }

        public BusServer(string busFile, ParityCheck parityCheck = ParityCheck.None, int? seed = null)
            : this(Bus.load(busFile, seed), parityCheck)
        {
        }

        public BusServer(Bus bus, ParityCheck parityCheck = ParityCheck.None)
        {
            Bus = bus;
            this.parityCheck = parityCheck;
        }

        public BusUnit unit(string id)
        {
            return Bus.find(id);
        }

        /// <summary>Listens on 127.0.0.1:port; port 0 picks a free one (see Port).</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(acceptLoop) { IsBackground = true, Name = "PexBus accept" }.Start();
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
            lock (clients)
            {
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }

        /// <summary>Answers one request line (without CR); the answer has its check, no CR.</summary>
        public string answer(string request)
        {
            string answer;
            if (parityCheck == ParityCheck.None)
            {
                answer = Bus.handle(request);
            }
            else
            {
                string check = request.Length < 3 ? "" : request.Substring(request.Length - 2);
                string text = request.Substring(0, Math.Max(0, request.Length - 2));
                if (check.Length != 2 || !check.All(c => (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F')))
                    answer = "ERR missing check";
                else if (check != checkOf(text))
                    answer = "ERR bad check";
                else
                    answer = Bus.handle(text);
                answer += checkOf(answer);
            }
            if (Log != null) Log.WriteLine(request + "  ->  " + answer);
            return answer;
        }

        /// <summary>XOR of all characters, inverted for odd parity, as two upper-case hex digits.</summary>
        public string checkOf(string text)
        {
            int x = 0;
            foreach (char c in text) x ^= c;
            if (parityCheck == ParityCheck.Odd) x ^= 0xFF;
            return (x & 0xFF).ToString("X2");
        }

        private void acceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => serve(client)) { IsBackground = true, Name = "PexBus client" }.Start();
                }
            }
            catch (SocketException) { } // stopped
            catch (ObjectDisposedException) { }
        }

        private void serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder line = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b == '\n') continue;
                    if (b != '\r')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    byte[] bytes = latin1.GetBytes(answer(line.ToString()) + "\r");
                    line.Clear();
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (IOException) { } // closed
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
            }
        }
    }
}
