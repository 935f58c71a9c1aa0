// Shared HTTP pieces of the scanner stand-ins: a loopback HttpListener loop and a small
// multipart/form-data reader for the uploads the program sends.
using System.Net;
using System.Text;

namespace ScannerStub;

public record Part(string Name, string FileName, byte[] Data)
{
    public string Text => Encoding.UTF8.GetString(Data);
}

public static class Http
{
    /// <summary>Serves http://127.0.0.1:port/ with the handler until the process ends.</summary>
    public static void Serve(int port, string what, Action<HttpListenerContext> handler, bool basicAuthentication = false)
    {
        var listener = new HttpListener();
        if (basicAuthentication) listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"{what}: http://127.0.0.1:{port}/");
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                handler(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    public static byte[] Body(HttpListenerRequest request)
    {
        using var memory = new MemoryStream();
        request.InputStream.CopyTo(memory);
        return memory.ToArray();
    }

    public static void Send(HttpListenerResponse response, byte[] body, string contentType)
    {
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body);
    }

    public static void SendText(HttpListenerResponse response, string text, string contentType = "application/json")
    {
        Send(response, Encoding.UTF8.GetBytes(text), contentType);
    }

    /// <summary>The parts of a multipart/form-data body.</summary>
    public static List<Part> Multipart(HttpListenerRequest request, byte[] body)
    {
        string boundary = "--" + System.Text.RegularExpressions.Regex.Match(request.ContentType, "boundary\\s*=\\s*\"?([^\";]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups[1].Value;
        byte[] mark = Encoding.ASCII.GetBytes(boundary);
        var parts = new List<Part>();
        int pos = IndexOf(body, mark, 0);
        while (pos >= 0)
        {
            int start = pos + mark.Length;
            if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-') break;
            int headerEnd = IndexOf(body, "\r\n\r\n"u8.ToArray(), start);
            int next = IndexOf(body, mark, headerEnd);
            if (headerEnd < 0 || next < 0) break;
            string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
            int dataStart = headerEnd + 4, dataEnd = next - 2; // CRLF before the next boundary
            parts.Add(new Part(Attribute(headers, "name"), Attribute(headers, "filename"), body[dataStart..dataEnd]));
            pos = next;
        }
        return parts;
    }

    private static string Attribute(string headers, string name)
    {
        string key = " " + name + "=";
        int i = headers.IndexOf(key, StringComparison.Ordinal);
        if (i < 0) return null;
        i += key.Length;
        if (headers[i] == '"') return headers[(i + 1)..headers.IndexOf('"', i + 1)];
        int end = headers.IndexOfAny(new[] { ';', '\r', '\n' }, i);
        return headers[i..(end < 0 ? headers.Length : end)];
    }

    public static int IndexOf(byte[] data, byte[] pattern, int from)
    {
        if (from < 0) return -1;
        for (int i = from; i <= data.Length - pattern.Length; i++)
        {
            if (data.AsSpan(i, pattern.Length).SequenceEqual(pattern)) return i;
        }
        return -1;
    }

    /// <summary>A small zip holding one text file, standing for what a scanner exports.</summary>
    public static byte[] Zip(string entryName, string content)
    {
        using var memory = new MemoryStream();
        using (var zip = new System.IO.Compression.ZipArchive(memory, System.IO.Compression.ZipArchiveMode.Create, true))
        {
            using var writer = new StreamWriter(zip.CreateEntry(entryName).Open());
            writer.Write(content);
        }
        return memory.ToArray();
    }
}
