// Stand-in for scanners answering mDNS: sends, every 300 ms, one DNS response per scanner with a
// TXT record (SERIAL=, device=, ipv6addr=) to 224.0.0.251:5353, each from its own loopback
// address (127.0.0.2, 127.0.0.3), which the program then takes as the scanner's IPv4 address.
// It refuses to run unless every network interface is loopback, so nothing leaves the machine.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace ScannerStub;

public static class MdnsAnnouncer
{
    public static readonly (string Address, string Serial, string Device, string Ipv6)[] Scanners =
    {
        ("127.0.0.2", "STUB0001", "Stub Scanner A", "fd00::2"),
        ("127.0.0.3", "STUB0002", "Stub Scanner B", "fd00::3"),
    };

    public static void Run()
    {
        if (NetworkInterface.GetAllNetworkInterfaces().Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
        {
            throw new InvalidOperationException("mDNS is announced only inside a network namespace holding loopback alone");
        }

        var group = new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353);
        var senders = Scanners.Select(s =>
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Parse(s.Address), 0));
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 1);
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, true);
            return (socket, packet: Response(s.Serial, s.Device, s.Ipv6));
        }).ToList();

        Console.WriteLine("mDNS: announcing " + string.Join(", ", Scanners.Select(s => s.Serial + "@" + s.Address)));
        while (true)
        {
            foreach (var (socket, packet) in senders)
            {
                socket.SendTo(packet, group);
            }
            Thread.Sleep(300);
        }
    }

    /// <summary>A DNS response holding one TXT record for _scanner._tcp.local.</summary>
    private static byte[] Response(string serial, string device, string ipv6)
    {
        var packet = new List<byte> { 0, 0, 0x84, 0x00, 0, 0, 0, 1, 0, 0, 0, 0 };
        foreach (var label in new[] { "_scanner", "_tcp", "local" })
        {
            packet.Add((byte)label.Length);
            packet.AddRange(Encoding.ASCII.GetBytes(label));
        }
        packet.AddRange(new byte[] { 0, 0, 16, 0, 1, 0, 0, 0x11, 0x94 });
        var rdata = new List<byte>();
        foreach (var entry in new[] { "SERIAL=" + serial, "device=" + device, "ipv6addr=" + ipv6 })
        {
            rdata.Add((byte)entry.Length);
            rdata.AddRange(Encoding.ASCII.GetBytes(entry));
        }
        packet.Add((byte)(rdata.Count >> 8));
        packet.Add((byte)rdata.Count);
        packet.AddRange(rdata);
        return packet.ToArray();
    }
}
