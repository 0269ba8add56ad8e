// Stand-in for the PEX interface and the units on its bus (a device), used for runs and tests.
// mono PexBus.exe <port> [busfile] [--parity-check even|odd] [--seed N]
using System;
using System.IO;
using System.Threading;

namespace PexBus
{
    public static class Program
    {
        private const string usage =
            "usage: mono PexBus.exe <port> [busfile] [--parity-check even|odd] [--seed N]\n" +
            "  Stand-in for the PEX interface and the units on its bus: listens on 127.0.0.1:<port>\n" +
            "  (0 = a free port, printed). busfile defaults to bus.txt beside PexBus.exe.\n" +
            "  --parity-check: frames carry the check (XOR of the text, inverted for odd).\n" +
            "  --seed: seeds the ballasts' random addresses.\n" +
            "  Stops at the end of a terminal's input (Ctrl+D) or Ctrl+C; with input not a terminal, when killed.";

        public static int Main(string[] args)
        {
            int port = -1;
            string busFile = null;
            ParityCheck parityCheck = ParityCheck.None;
            int? seed = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == "--parity-check" && i + 1 < args.Length)
                        parityCheck = (ParityCheck)Enum.Parse(typeof(ParityCheck), args[++i], true);
                    else if (args[i] == "--seed" && i + 1 < args.Length)
                        seed = int.Parse(args[++i]);
                    else if (port < 0 && !args[i].StartsWith("-"))
                        port = int.Parse(args[i]);
                    else if (busFile == null && !args[i].StartsWith("-"))
                        busFile = args[i];
                    else
                        throw new FormatException(args[i]);
                }
                if (port < 0 || port > 65535 || parityCheck == ParityCheck.None && Array.IndexOf(args, "--parity-check") >= 0)
                    throw new FormatException();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                Console.Error.WriteLine(usage);
                return 2;
            }
            if (busFile == null) busFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bus.txt");

            BusServer server;
            try
            {
                server = new BusServer(busFile, parityCheck, seed);
            }
            catch (Exception e) when (e is FormatException || e is IOException)
            {
                Console.Error.WriteLine("PexBus: " + e.Message);
                return 1;
            }
            using (server)
            {
                server.Log = Console.Out;
                server.Start(port);
                Console.WriteLine("PexBus: " + server.Units.Count + " units from " + busFile + ", listening on 127.0.0.1:" + server.Port +
                    (parityCheck == ParityCheck.None ? "" : ", parity check " + parityCheck.ToString().ToLowerInvariant()));
                if (Console.IsInputRedirected)
                    Thread.Sleep(Timeout.Infinite);
                else
                    while (Console.ReadLine() != null) { }
            }
            return 0;
        }
    }
}
