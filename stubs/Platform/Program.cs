// Stand-in for the platform's web server: mix menu, manifests, mix files, demo settings, debug/moderation posts, live data hub.
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.StaticFiles;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls($"http://127.0.0.1:{Environment.GetEnvironmentVariable("PLATFORM_PORT") ?? "5080"}");
}
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.AddSignalR();
var app = builder.Build();

var data = Environment.GetEnvironmentVariable("PLATFORM_DATA") ?? Path.Combine(app.Environment.ContentRootPath, "data");
var postedLog = Path.Combine(data, "posted.log");
var types = new FileExtensionContentTypeProvider();
var logLock = new object();
Console.WriteLine($"Platform stand-in data: {data}");

string Host(HttpRequest r) => $"{r.Scheme}://{r.Host}";

JsonObject LoadMix(string id, HttpRequest r)
{
    var file = Path.Combine(data, id, "mix.json");
    if (id != Path.GetFileName(id) || !File.Exists(file))
    {
        return null;
    }
    var mix = JsonNode.Parse(File.ReadAllText(file)).AsObject();
    string Url(string f) => f.StartsWith("data:") || f.Contains("://") ? f : $"{Host(r)}/api/mixes/files/{id}/{f}";
    mix["id"] = id;
    mix["fileName"] = Url((string)mix["fileName"]);
    mix["thumbnail"] = Url((string)mix["thumbnail"]);
    mix["includes"] = new JsonArray(mix["includes"].AsArray().Select(i => (JsonNode)Url((string)i)).ToArray());
    mix["manifestUrl"] = $"{Host(r)}/api/mixes/manifest/{id}";
    return mix;
}

app.MapGet("/api/mixes/menu", (HttpRequest r) =>
{
    var key = r.Query["api-key"].ToString().Trim();
    var users = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "users.json"))).AsObject();
    var ids = users[key]?.AsArray().Select(i => (string)i) ?? [];
    var items = new JsonArray(ids.Select(id => (JsonNode)LoadMix(id, r)).Where(m => m != null).ToArray());
    return Results.Text(new JsonObject { ["menuItems"] = items }.ToJsonString(), "application/json");
});

app.MapGet("/api/mixes/manifest/{id}", (string id, HttpRequest r) =>
{
    var mix = LoadMix(id, r);
    if (mix == null)
    {
        return Results.NotFound();
    }
    var name = WebUtility.HtmlEncode((string)mix["name"]);
    var html = $"<!DOCTYPE html>\n<html>\n<head><title>{name}</title></head>\n<body>\n<h1>{name}</h1>\n" +
               $"<script type=\"text/plain\">{mix.ToJsonString()}</script>\n</body>\n</html>\n";
    return Results.Content(html, "text/html");
});

app.MapGet("/api/mixes/files/{id}/{name}", (string id, string name, HttpRequest r) =>
{
    var file = Path.Combine(data, id, name);
    if (id != Path.GetFileName(id) || name != Path.GetFileName(name) || name == "mix.json" || !File.Exists(file))
    {
        return Results.NotFound();
    }
    if (name.EndsWith(".js"))
    {
        return Results.Text(File.ReadAllText(file).Replace("__PLATFORM__", Host(r)), "application/javascript");
    }
    return Results.File(File.ReadAllBytes(file), types.TryGetContentType(name, out var type) ? type : "application/octet-stream");
});

app.MapGet("/api/demo/settings", () => Results.Text(File.ReadAllText(Path.Combine(data, "demo-settings.json")), "application/json"));

async Task<IResult> Keep(HttpRequest r)
{
    var body = await new StreamReader(r.Body).ReadToEndAsync();
    var line = $"{DateTime.UtcNow:O} {r.Path} {body.ReplaceLineEndings(" ")}";
    lock (logLock)
    {
        File.AppendAllText(postedLog, line + "\n");
    }
    Console.WriteLine(line);
    return Results.Ok();
}

app.MapPost("/api/debug", Keep);
app.MapPost("/api/moderation", Keep);
app.MapHub<LiveDataHub>("/liveDataHub");
app.Run();

class LiveDataHub : Hub
{
    private static string Key(string mixId, string group) => $"{mixId}/{group}";

    public Task Join(string mixId, string group) => Groups.AddToGroupAsync(Context.ConnectionId, Key(mixId, group));

    public Task Leave(string mixId, string group) => Groups.RemoveFromGroupAsync(Context.ConnectionId, Key(mixId, group));

    public Task SendData(string mixId, string group, JsonElement data) =>
        Clients.Group(Key(mixId, group)).SendAsync("ReceiveData", group, data);

    public Task SendDataToOthers(string mixId, string group, JsonElement data) =>
        Clients.OthersInGroup(Key(mixId, group)).SendAsync("ReceiveData", group, data);
}
