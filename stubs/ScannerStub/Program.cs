// Stand-in for the hosts the program talks to (run on this machine only):
//   --mdns                  answers mDNS queries for two scanners (TXT records) on 224.0.0.251:5353,
//                           only inside a network namespace that holds loopback alone.
//   --lan PORT              a LAN scanner's web API on 127.0.0.1:PORT
//   --password PW           the LAN scanner's password (default: empty)
//   --serial SN             the scanner's serial number (default: LAN0001)
//   --agent PORT            a USB scanner's agent on 127.0.0.1:PORT
//   --scanner-password PW   the USB scanner's password: files it sends are encrypted with it
//   --user NAME --user-password PW   the agent asks for Basic authentication with these
//   --webmenu PORT          the second LAN family's web menu on 127.0.0.1:PORT (job password: --scanner-password)
//   --data DIR              where the stand-in keeps what it is sent (default: a new temp folder)
// Options may be combined; the program runs until it is stopped.
namespace ScannerStub;

public static class Program
{
    public static int Main(string[] args)
    {
        var tasks = new List<Task>();
        string password = "", serial = "LAN0001", scannerPassword = "", user = null, userPassword = "";
        string data = Path.Combine(Path.GetTempPath(), "scannerstub-" + Guid.NewGuid().ToString("N"));
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--password") password = args[i + 1];
            if (args[i] == "--serial") serial = args[i + 1];
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--scanner-password") scannerPassword = args[i + 1];
            if (args[i] == "--user") user = args[i + 1];
            if (args[i] == "--user-password") userPassword = args[i + 1];
        }
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--mdns":
                    tasks.Add(Task.Run(MdnsAnnouncer.Run));
                    break;
                case "--lan":
                    int lanPort = int.Parse(args[++i]);
                    var lan = new LanScanner(Path.Combine(data, "lan"), password, serial);
                    tasks.Add(Task.Run(() => Http.Serve(lanPort, "LAN scanner", lan.Handle)));
                    break;
                case "--agent":
                    int agentPort = int.Parse(args[++i]);
                    var agent = new AgentScanner(Path.Combine(data, "agent"), scannerPassword, user, userPassword, serial);
                    tasks.Add(Task.Run(() => Http.Serve(agentPort, "USB agent", agent.Handle, agent.RequiresLogin)));
                    break;
                case "--webmenu":
                    int webMenuPort = int.Parse(args[++i]);
                    var webMenu = new WebMenuScanner(Path.Combine(data, "webmenu"), scannerPassword, serial);
                    tasks.Add(Task.Run(() => Http.Serve(webMenuPort, "Web menu", webMenu.Handle)));
                    break;
                case "--scanner-password":
                case "--user":
                case "--user-password":
                case "--password":
                case "--serial":
                case "--data":
                    i++;
                    break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 2;
            }
        }
        if (tasks.Count == 0)
        {
            Console.Error.WriteLine("usage: ScannerStub [--mdns] [--lan PORT] [--password PW] [--agent PORT] [--scanner-password PW] [--user NAME --user-password PW] [--webmenu PORT] [--serial SN] [--data DIR]");
            return 2;
        }
        Task.WaitAny(tasks.ToArray());
        foreach (var t in tasks.Where(t => t.IsFaulted)) Console.Error.WriteLine(t.Exception);
        return 1;
    }
}
