// Stand-in for the hosts the program talks to (run on this machine only):
//   --mdns                  announces two scanners by mDNS (TXT records) to 224.0.0.251:5353,
//                           only inside a network namespace that holds loopback alone.
// Options may be combined; the program runs until it is stopped.
namespace ScannerStub;

public static class Program
{
    public static int Main(string[] args)
    {
        var tasks = new List<Task>();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--mdns":
                    tasks.Add(Task.Run(MdnsAnnouncer.Run));
                    break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 2;
            }
        }
        if (tasks.Count == 0)
        {
            Console.Error.WriteLine("usage: ScannerStub [--mdns]");
            return 2;
        }
        Task.WaitAny(tasks.ToArray());
        foreach (var t in tasks.Where(t => t.IsFaulted)) Console.Error.WriteLine(t.Exception);
        return 1;
    }
}
