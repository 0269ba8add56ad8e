using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// The PEX interface over TCP: settings.comPortPortName holds host:port. Only opening,
    /// closing, writing and reading the line differ from ProtocolPex.
    /// </summary>
    public class ProtocolPexOverIP : ProtocolPex
    {
        private TcpClient client;
        private NetworkStream stream;

        public ProtocolPexOverIP(StatusBarLine statusBar) : base(statusBar) { }

        protected override void portOpen()
        {
            string name = settings.comPortPortName;
            int colon = name.LastIndexOf(':');
            client = new TcpClient();
            client.ReceiveTimeout = settings.comPortReadTimeout;
            client.Connect(name.Substring(0, colon), int.Parse(name.Substring(colon + 1), CultureInfo.InvariantCulture));
            stream = client.GetStream();
        }

        protected override void portClose()
        {
            if (client != null)
            {
                client.Close();
                client = null;
                stream = null;
            }
        }

        /// <summary>
        /// Writes one frame; what is still waiting on the line (a late answer) is dropped first.
        /// </summary>
        protected override void portWrite(char[] message)
        {
            while (stream.DataAvailable)
            {
                stream.ReadByte();
            }
            byte[] bytes = latin1.GetBytes(message);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads one answer line, without its CR (an LF is ignored).
        /// </summary>
        protected override string portRead()
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != '\r')
            {
                if (b < 0)
                {
                    throw new IOException(Exceptions.ConnectionClosed);
                }
                if (b != '\n')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }
    }
}
