// A plain stand-in for the target's web server and its rtexecsvc Console service: it serves the
// Silverlight build's output folder, and the console text is what is typed on its standard input.
// Usage: rtexecsvc WEBROOT [PORT]
using System.Net;
using System.Text;

string webRoot = args[0];
string port = args.Length > 1 ? args[1] : "8080";
var console = new StringBuilder();

var listener = new HttpListener();
listener.Prefixes.Add($"http://localhost:{port}/");
listener.Start();
Console.WriteLine($"Listening on http://localhost:{port}/ and serving {Path.GetFullPath(webRoot)}");

new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        lock (console)
            console.Append(line).Append('\n');
    }
}) { IsBackground = true }.Start();

while (true)
{
    HttpListenerContext context = listener.GetContext();
    HttpListenerResponse response = context.Response;
    string path = context.Request.Url.AbsolutePath;
    byte[] body;
    if (path == "/rtexecsvc/Console")
    {
        if (uint.TryParse(context.Request.QueryString["pos"], out uint pos))
        {
            string answer;
            lock (console)
                answer = console.Length + "\n" + (pos < console.Length ? console.ToString((int)pos, console.Length - (int)pos) : "");
            body = Encoding.UTF8.GetBytes(answer);
            response.ContentType = "text/plain; charset=utf-8";
            // Each answer holds what was written up to now, so none may be taken from a cache.
            response.Headers["Cache-Control"] = "no-cache";
        }
        else
        {
            body = [];
            response.StatusCode = 400;
        }
    }
    else
    {
        string file = Path.Combine(webRoot, Uri.UnescapeDataString(path.TrimStart('/')));
        if (File.Exists(file))
        {
            body = File.ReadAllBytes(file);
            response.ContentType = Path.GetExtension(file) switch
            {
                ".xap" => "application/x-silverlight-app",
                ".html" => "text/html",
                _ => "application/octet-stream",
            };
        }
        else
        {
            body = [];
            response.StatusCode = 404;
        }
    }
    response.ContentLength64 = body.Length;
    response.OutputStream.Write(body);
    response.Close();
}
