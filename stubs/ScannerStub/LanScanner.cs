// Stand-in for a LAN scanner's web API (what src/ResNetworkClient/NetworkClient.cs requests):
// token and password session, the information resources, settings GET/PUT, jobs file GET/PUT,
// log file GET, version-up GET/POST, root and server certificate POST, localize GET.
// What it is sent is kept in its data folder, so an export returns what an import put.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace ScannerStub;

public class LanScanner
{
    private readonly string dataDir;
    private readonly string password;
    private readonly string serial;
    private readonly HashSet<string> tokens = new();
    private readonly HashSet<string> sessions = new();

    public LanScanner(string dataDir, string password, string serial)
    {
        this.dataDir = dataDir;
        this.password = password;
        this.serial = serial;
        Directory.CreateDirectory(dataDir);
        if (!File.Exists(DataFile("settings.json")))
        {
            File.WriteAllText(DataFile("settings.json"), new JsonObject
            {
                ["buzzer"] = new JsonObject { ["volume"] = 2 },
                ["date"] = new JsonObject { ["format"] = 1 },
                ["power"] = new JsonObject { ["auto_off"] = 1, ["time"] = 240 },
            }.ToJsonString());
        }
        if (!File.Exists(DataFile("jobs.zip"))) File.WriteAllBytes(DataFile("jobs.zip"), Http.Zip("jobs.json", "{\"jobs\":[{\"name\":\"Job 1\"}]}"));
        if (!File.Exists(DataFile("log.zip"))) File.WriteAllBytes(DataFile("log.zip"), Http.Zip("scanner.log", "stand-in scanner log " + serial));
    }

    public string DataFile(string name) => Path.Combine(dataDir, name);

    private static string Result(int result, JsonNode info = null)
    {
        var reply = new JsonObject { ["result"] = result.ToString() };
        if (info != null) reply["info"] = info;
        return reply.ToJsonString();
    }

    private JsonNode Info(string resource) => resource switch
    {
        "hardware" => new JsonObject { ["product"] = "Stub LAN Scanner", ["serial"] = serial, ["mac_wired"] = "02:00:00:00:00:01", ["mac_wireless"] = "-", ["ssid"] = "-", ["security"] = "-" },
        "device" => new JsonObject { ["name"] = "Stub LAN " + serial },
        "scancount" => new JsonObject { ["total"] = 12345, ["current"] = 678 },
        "roller" => new JsonObject { ["count"] = 4321, ["status"] = 0 },
        "version" => new JsonObject { ["MAIN"] = "1.2.3", ["SUB1"] = "4.5", ["SUB2"] = "6.7" },
        "network/v4" => new JsonObject { ["dhcp"] = "1", ["ip"] = "127.0.0.1", ["mask"] = "255.0.0.0", ["gateway"] = "127.0.0.1", ["static_ip"] = "127.0.0.1", ["static_mask"] = "255.0.0.0", ["static_gateway"] = "127.0.0.1" },
        "network/v6" => new JsonObject { ["dhcp"] = "0", ["ip"] = "::1", ["len"] = "128", ["gateway"] = "::", ["static_ip"] = "::1", ["static_len"] = "128", ["static_gateway"] = "::" },
        "setting" => JsonNode.Parse(File.ReadAllText(DataFile("settings.json"))),
        _ => null,
    };

    public void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        string path = request.Url.AbsolutePath.TrimEnd('/');
        string sid = request.QueryString["sid"];
        byte[] body = Http.Body(request);
        Console.WriteLine($"LAN {request.HttpMethod} {path}");
        if (!path.StartsWith("/api/"))
        {
            response.StatusCode = 404;
            return;
        }

        if (path.StartsWith("/api/localize/"))
        {
            var localize = new JsonObject();
            foreach (var key in new[] { "buzzer", "volume", "date", "format", "power", "auto_off", "time" }) localize[key.ToUpperInvariant()] = key.Replace('_', ' ');
            Http.SendText(response, localize.ToJsonString());
            return;
        }

        switch (request.HttpMethod + " " + path)
        {
            case "GET /api/token":
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                tokens.Add(token);
                Http.SendText(response, new JsonObject { ["result"] = "0", ["token"] = token }.ToJsonString());
                return;
            case "POST /api/session":
                var login = JsonNode.Parse(body);
                string given = (string)login["token"];
                string expected = Convert.ToHexString(SHA256.HashData(Encoding.ASCII.GetBytes(given + password))).ToLowerInvariant();
                if (!tokens.Remove(given) || (string)login["password"] != expected)
                {
                    Http.SendText(response, Result(2));
                    return;
                }
                string newSid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                sessions.Add(newSid);
                Http.SendText(response, new JsonObject { ["result"] = "0", ["sid"] = newSid }.ToJsonString());
                return;
            case "PUT /api/session":
                Http.SendText(response, Result(sessions.Remove((string)JsonNode.Parse(body)["sid"]) ? 0 : 3));
                return;
        }

        // Uploads carry the session in the body: a "sid" field of JSON or a "sid" part.
        List<Part> parts = request.ContentType?.StartsWith("multipart/form-data") == true ? Http.Multipart(request, body) : new();
        if (request.HttpMethod == "PUT" && path == "/api/setting")
        {
            sid = (string)JsonNode.Parse(body)["sid"];
        }
        sid ??= parts.FirstOrDefault(p => p.Name == "sid")?.Text;
        if (sid == null || !sessions.Contains(sid))
        {
            Http.SendText(response, Result(3));
            return;
        }
        Part file = parts.FirstOrDefault(p => p.Name == "file");

        switch (request.HttpMethod + " " + path)
        {
            case "PUT /api/setting":
                var settings = JsonNode.Parse(body).AsObject();
                settings.Remove("sid");
                File.WriteAllText(DataFile("settings.json"), settings.ToJsonString());
                Http.SendText(response, Result(0));
                return;
            case "GET /api/jobs/file":
                const string boundary = "StandInJobsBoundary";
                var jobs = new MemoryStream();
                jobs.Write(Encoding.ASCII.GetBytes($"--{boundary}\r\nContent-Disposition: form-data; name=\"result\"\r\n\r\n{{\"result\":\"0\"}}\r\n--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"jobs.zip\"\r\nContent-Type: application/zip\r\n\r\n"));
                jobs.Write(File.ReadAllBytes(DataFile("jobs.zip")));
                jobs.Write(Encoding.ASCII.GetBytes($"\r\n--{boundary}--\r\n"));
                Http.Send(response, jobs.ToArray(), "multipart/form-data; boundary=" + boundary);
                return;
            case "GET /api/log/file":
                const string logBoundary = "----------StandInLogBoundary";
                var log = new MemoryStream();
                log.Write(Encoding.ASCII.GetBytes($"{logBoundary}\r\nContent-Disposition: form-data; name=\"result\"\r\n\r\n{{\"result\":\"0\"}}\r\n{logBoundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"log.zip\"\r\n\r\n"));
                log.Write(File.ReadAllBytes(DataFile("log.zip")));
                log.Write(Encoding.ASCII.GetBytes($"\r\n{logBoundary}--\r\n"));
                Http.Send(response, log.ToArray(), "multipart/form-data; boundary=" + logBoundary);
                return;
            case "GET /api/versionup":
                Http.SendText(response, Result(0));
                return;
            case "PUT /api/jobs/file":
                File.WriteAllBytes(DataFile("jobs.zip"), file.Data);
                Http.SendText(response, Result(0));
                return;
            case "POST /api/versionup":
                File.WriteAllBytes(DataFile("firmware_" + Path.GetFileName(file.FileName)), file.Data);
                Http.SendText(response, Result(0));
                return;
            case "POST /api/cert/root/files":
            case "POST /api/cert/server/files":
                File.WriteAllBytes(DataFile("cert_" + path.Split('/')[3] + "_" + Path.GetFileName(file.FileName)), file.Data);
                Http.SendText(response, Result(0));
                return;
        }

        JsonNode info = request.HttpMethod == "GET" ? Info(path.Substring("/api/".Length)) : null;
        Http.SendText(response, info == null ? Result(1) : Result(0, info));
    }
}
