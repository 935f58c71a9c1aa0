// Stand-in for the second LAN family's web menu (what src/ResNetworkClientForS150/WebMenuClient.cs
// requests): login with the job password (a cookie), the job list read and registered with the
// job password (a job list that is not a JSON array is refused with an internal code), the
// firmware upload (after login), and the device information. What it receives it keeps in its
// data folder.
using System.Net;
using System.Text.Json.Nodes;

namespace ScannerStub;

public class WebMenuScanner
{
    private readonly string dataDir;
    private readonly string jobPassword;
    private readonly string serial;
    private readonly HashSet<string> cookies = new();

    /// <summary>The internal code answered, with result -2, for a job list that is not a JSON array.</summary>
    public const int InvalidJobList = 4;

    public WebMenuScanner(string dataDir, string jobPassword, string serial)
    {
        this.dataDir = dataDir;
        this.jobPassword = jobPassword;
        this.serial = serial;
        Directory.CreateDirectory(dataDir);
        if (!File.Exists(DataFile("jobs.json"))) File.WriteAllText(DataFile("jobs.json"), "[{\"job_id\":1,\"name\":\"Web Job\"}]");
    }

    public string DataFile(string name) => Path.Combine(dataDir, name);

    private JsonObject Device() => new()
    {
        ["product_id"] = "Stub WebMenu Scanner", ["serial_number"] = serial, ["product_rev"] = "5.4.3", ["Version"] = "2.1",
        ["Dhcp"] = "true", ["SubnetMask"] = "255.0.0.0", ["DefaultGateway"] = "127.0.0.1", ["PowerOffTime"] = "true", ["Mdns"] = "false", ["pin_Enable"] = "false",
        ["Ability"] = "true", ["V1"] = "true", ["V3"] = "false", ["Location"] = "stand-in rack", ["AuthTrap"] = "false",
        ["ca_Enable"] = "false", ["ca_IpAddress"] = "-", ["ca_Port"] = "0", ["ca_Ssl"] = "false", ["ca_user"] = "-",
        ["ScanHistory"] = new JsonArray(new JsonObject { ["JobNumber"] = "1", ["OutputMethod"] = "Folder", ["State"] = "OK", ["ErrorInfo"] = "-" }),
    };

    public void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        string path = request.Url.AbsolutePath;
        byte[] body = Http.Body(request);
        Console.WriteLine($"WEBMENU {request.HttpMethod} {path}");
        switch (request.HttpMethod + " " + path)
        {
            case "GET /webmenu/api/device":
                Http.SendText(response, Device().ToJsonString());
                return;
            case "POST /webmenu/login":
                var form = System.Web.HttpUtility.ParseQueryString(System.Text.Encoding.UTF8.GetString(body));
                if (form["password"] != jobPassword)
                {
                    response.StatusCode = 401;
                    return;
                }
                string session = Guid.NewGuid().ToString("N");
                cookies.Add(session);
                response.AppendCookie(new Cookie("session", session, "/"));
                Http.SendText(response, "{\"result\":0}");
                return;
            case "PUT /webmenu/api/jobs":
                var put = JsonNode.Parse(body);
                if ((string)put["job_password"] != jobPassword)
                {
                    Http.SendText(response, "{\"result\":-1}");
                }
                else if (put["get_only"] != null)
                {
                    Http.SendText(response, "{\"jobs\":" + File.ReadAllText(DataFile("jobs.json")) + "}");
                }
                else if (put["jobs"] is not JsonArray)
                {
                    Http.SendText(response, "{\"result\":-2,\"internal_code\":\"" + InvalidJobList + "\"}");
                }
                else
                {
                    File.WriteAllText(DataFile("jobs.json"), put["jobs"].ToJsonString());
                    Http.SendText(response, "{\"result\":0}");
                }
                return;
            case "POST /webmenu/api/firmware":
                if (request.Cookies["session"] == null || !cookies.Contains(request.Cookies["session"].Value))
                {
                    response.StatusCode = 401;
                    return;
                }
                var part = Http.Multipart(request, body).Single();
                File.WriteAllBytes(DataFile("firmware_" + Path.GetFileName(part.FileName)), part.Data);
                Http.SendText(response, "{\"result\":0}");
                return;
        }
        response.StatusCode = 404;
    }
}
