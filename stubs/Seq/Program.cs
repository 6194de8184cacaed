// STAND-IN: this program stands in for the Seq log server, which can't be had on these machines.
// It takes what Serilog.Sinks.Seq posts (POST /api/events/raw, newline-delimited CLEF JSON, one
// event a line), appends each event to a file and answers as Seq does: 201 with a small JSON body.
// Usage: SeqStandIn [port, default 5341] [events file, default seq-events.clef]
using System.Net;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 5341;
string eventsFile = args.Length > 1 ? args[1] : "seq-events.clef";

HttpListener listener = new HttpListener();
listener.Prefixes.Add($"http://localhost:{port}/");
listener.Start();
Console.WriteLine($"Seq stand-in on http://localhost:{port}/, events to {Path.GetFullPath(eventsFile)}");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    HttpListenerResponse response = context.Response;
    string answer = "{}";

    if (context.Request.HttpMethod == "POST" && context.Request.Url!.AbsolutePath.TrimEnd('/') == "/api/events/raw")
    {
        using StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
        string[] events = reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        File.AppendAllLines(eventsFile, events);
        response.StatusCode = (int)HttpStatusCode.Created;
        answer = "{\"MinimumLevelAccepted\":null}";
    }
    else
    {
        response.StatusCode = (int)HttpStatusCode.NotFound;
    }

    byte[] body = Encoding.UTF8.GetBytes(answer);
    response.ContentType = "application/json";
    response.ContentLength64 = body.Length;
    response.OutputStream.Write(body);
    response.Close();
}
