// Stand-in for scanners answering mDNS: listens on 224.0.0.251:5353 and answers each query for
// _scanner._tcp.local at once, as a responder does, with one DNS response per scanner holding a
// TXT record (SERIAL=, device=, and ipv6addr= for a scanner that has an IPv6 address) sent to
// 224.0.0.251:5353, each from its own loopback address (127.0.0.2, 127.0.0.3), which the program
// then takes as the scanner's IPv4 address. It refuses to run unless every network interface is
// loopback, so nothing leaves the machine.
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
        ("127.0.0.3", "STUB0002", "Stub Scanner B", null),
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

        var listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        listener.Bind(new IPEndPoint(IPAddress.Any, group.Port));
        listener.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(group.Address, IPAddress.Loopback));

        Console.WriteLine("mDNS: answering for " + string.Join(", ", Scanners.Select(s => s.Serial + "@" + s.Address)));
        var query = new byte[512];
        while (true)
        {
            int length = listener.Receive(query);
            // A query (QR bit clear) naming _scanner; the responses sent to the group come back here too.
            if (length < 12 || (query[2] & 0x80) != 0 || !Encoding.ASCII.GetString(query, 0, length).Contains("_scanner")) continue;
            Console.WriteLine("mDNS: query answered");
            foreach (var (socket, packet) in senders)
            {
                socket.SendTo(packet, group);
            }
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
        foreach (var entry in new[] { "SERIAL=" + serial, "device=" + device, "ipv6addr=" + ipv6 }.Where(e => !e.EndsWith("=")))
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
