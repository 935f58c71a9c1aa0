// Stand-in for the scanner agent beside a USB scanner (what src/ResAgentClient/AgentClient.cs
// requests): the service information, the settings/localize/jobs file and the log file (asked
// for, polled by Status, downloaded; encrypted as the client's D19Crypto expects when a scanner
// password is set), the one-shot and the resumable upload. With --user, Basic authentication
// is required. What it receives it keeps in its data folder.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace ScannerStub;

public class AgentScanner
{
    private const int COLLECTINGLOGS = 1, COMPLETE = 2;
    private readonly string dataDir;
    private readonly string scannerPassword;
    private readonly string user;
    private readonly string userPassword;
    private readonly string serial;
    private int status;
    private string requested;
    private readonly Dictionary<string, (string SubType, MemoryStream Data)> uploads = new();

    public AgentScanner(string dataDir, string scannerPassword, string user, string userPassword, string serial)
    {
        this.dataDir = dataDir;
        this.scannerPassword = scannerPassword;
        this.user = user;
        this.userPassword = userPassword;
        this.serial = serial;
        Directory.CreateDirectory(dataDir);
        if (!File.Exists(DataFile("settings.json")))
        {
            File.WriteAllText(DataFile("settings.json"), new JsonObject { ["buzzer"] = new JsonObject { ["volume"] = 1 }, ["power"] = new JsonObject { ["auto_off"] = 1 } }.ToJsonString());
        }
        if (!File.Exists(DataFile("jobs.zip"))) File.WriteAllBytes(DataFile("jobs.zip"), Http.Zip("jobs.json", "{\"jobs\":[{\"name\":\"USB Job\"}]}"));
        if (!File.Exists(DataFile("log.zip"))) File.WriteAllBytes(DataFile("log.zip"), Http.Zip("agent.log", "stand-in agent log " + serial));
    }

    public bool RequiresLogin => user != null;

    public string DataFile(string name) => Path.Combine(dataDir, name);

    private JsonObject ServiceInfo() => new()
    {
        ["Status"] = status,
        ["DeviceInfo"] = new JsonObject
        {
            ["ceDvInfoDeviceName"] = "Stub USB " + serial,
            ["ceDvInfoSerialNumber"] = serial,
            ["ceDvInfoHostName"] = "stand-in-host",
            ["ceDvInfofirmVersion"] = "9.8.7",
            ["ceDvInfoScanCount"] = 2468,
            ["ceDvInfoRollerCount"] = 1357,
            ["ceDvInfoTimeStamp"] = "20261213120000",
            ["ScanHistory"] = new JsonArray(),
            ["ErrorHistory"] = new JsonArray(),
            ["UpdateHistory"] = new JsonArray(),
        },
        ["ScannerInfo"] = new JsonObject { ["ceDRDriverVersion"] = "1.0.0", ["ceDRCOTVersion"] = "2.0.0", ["Plugins"] = new JsonArray() },
        ["SystemInfo"] = new JsonObject { ["ceModuleVersion"] = "3.0.0" },
    };

    /// <summary>The file last asked for: settings (6), jobs (5), localize (100 and up), or the log.</summary>
    private byte[] RequestedFile() => requested switch
    {
        "log" => File.ReadAllBytes(DataFile("log.zip")),
        "5" => File.ReadAllBytes(DataFile("jobs.zip")),
        "6" => File.ReadAllBytes(DataFile("settings.json")),
        _ => Encoding.UTF8.GetBytes(new JsonObject { ["BUZZER"] = "Buzzer", ["VOLUME"] = "Volume", ["POWER"] = "Power", ["AUTO_OFF"] = "Auto off" }.ToJsonString()),
    };

    public void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        string path = request.Url.AbsolutePath;
        Console.WriteLine($"AGENT {request.HttpMethod} {path}");
        if (RequiresLogin && !(context.User?.Identity is HttpListenerBasicIdentity id && id.Name == user && id.Password == userPassword))
        {
            response.StatusCode = 401;
            response.AddHeader("WWW-Authenticate", "Basic realm=\"agent\"");
            return;
        }
        string[] segments = path.Trim('/').Split('/');
        byte[] body = Http.Body(request);

        if (request.HttpMethod == "GET" && path == "/ScannerService/Info/Scanner")
        {
            Http.SendText(response, ServiceInfo().ToJsonString());
            if (status == COLLECTINGLOGS) status = COMPLETE;
        }
        else if (request.HttpMethod == "PUT" && path == "/ScannerService/Info/Scanner")
        {
            requested = "log";
            status = COLLECTINGLOGS;
            Http.SendText(response, new JsonObject { ["Status"] = status }.ToJsonString());
        }
        else if (request.HttpMethod == "PUT" && path.StartsWith("/ScannerService/Info/Scanner/") && segments.Length == 5)
        {
            requested = segments[4];
            status = COLLECTINGLOGS;
            Http.SendText(response, new JsonObject { ["Status"] = status }.ToJsonString());
        }
        else if (request.HttpMethod == "GET" && path == "/ScannerService/Info/Scanner/File")
        {
            byte[] file = RequestedFile();
            Http.Send(response, requested != "log" && scannerPassword.Length > 0 ? Encrypt(file) : file, "application/octet-stream");
            status = 0;
        }
        else if (request.HttpMethod == "PUT" && path.StartsWith("/ScannerService/Update/") && segments.Length == 4 && segments[2] != "Resumable")
        {
            Keep(segments[3], body);
            Http.SendText(response, new JsonObject { ["Status"] = COMPLETE }.ToJsonString());
        }
        else if (request.HttpMethod == "POST" && path == "/ScannerService/Update/Resumable")
        {
            var announce = JsonNode.Parse(body);
            string fileId = Guid.NewGuid().ToString("N");
            uploads[fileId] = (announce["SubType"].ToString(), new MemoryStream());
            Http.SendText(response, new JsonObject { ["FileID"] = fileId }.ToJsonString());
        }
        else if (request.HttpMethod == "PUT" && path.StartsWith("/ScannerService/Update/Resumable/") && uploads.TryGetValue(segments[3], out var upload))
        {
            // Content-Range: start-end/length
            string[] range = request.Headers["Content-Range"].Split('-', '/');
            upload.Data.Position = long.Parse(range[0]);
            upload.Data.Write(body);
            if (long.Parse(range[1]) >= long.Parse(range[2]))
            {
                Keep(upload.SubType, upload.Data.ToArray());
                uploads.Remove(segments[3]);
            }
            Http.SendText(response, new JsonObject { ["Status"] = COMPLETE }.ToJsonString());
        }
        else
        {
            response.StatusCode = 404;
        }
    }

    /// <summary>Keeps a received file as upload_{subtype}_{n}.</summary>
    private void Keep(string subType, byte[] data)
    {
        int n = Directory.GetFiles(dataDir, $"upload_{subType}_*").Length + 1;
        File.WriteAllBytes(DataFile($"upload_{subType}_{n}"), data);
    }

    /// <summary>"Salted__", an 8-byte salt, then AES-256-CBC with key and IV from PBKDF2-SHA256 (1 round) of SHA-256(scanner password) as lower-case hex.</summary>
    private byte[] Encrypt(byte[] plain)
    {
        string key = Convert.ToHexString(SHA256.HashData(Encoding.ASCII.GetBytes(scannerPassword))).ToLowerInvariant();
        byte[] salt = RandomNumberGenerator.GetBytes(8);
        byte[] kiv = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(key), salt, 1, HashAlgorithmName.SHA256, 48);
        using var aes = Aes.Create();
        aes.Key = kiv[..32];
        byte[] cipher = aes.EncryptCbc(plain, kiv[32..48]);
        return [.. Encoding.ASCII.GetBytes("Salted__"), .. salt, .. cipher];
    }
}
