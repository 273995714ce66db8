// Stand-in for the app's server (ads.json, the sticker and frame catalogues and their images) and
// for the web image search API, which cannot be reached here. It serves a data folder laid out as
// the server's paths; the catalogues are computed from the folders <name>/<version>/<n>.<type>
// beside them, and the search answers the files of the folder "search" whose names contain the
// query (with no "items" when none does).
// Usage: server [address, default http://127.0.0.1:5080/] [data folder, default ./data].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class StickerServer
{
    public static void Main(string[] args)
    {
        var app = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/",
            args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data"));
        Console.WriteLine("Serving on " + Address(app));
        app.WaitForShutdown();
    }

    /// <summary>
    /// Starts serving folder at url (port 0 takes a free port); Address gives the one taken.
    /// </summary>
    public static WebApplication Start(string url, string folder)
    {
        var root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var types = new FileExtensionContentTypeProvider();
        app.Map("/customsearch/v1", (HttpRequest request) =>
        {
            string query = request.Query["q"];
            var host = request.Scheme + "://" + request.Host + "/";
            var items = Directory.GetFiles(Path.Combine(root, "search")).Select(Path.GetFileName).Order()
                .Where(name => name.Contains(query ?? "", StringComparison.OrdinalIgnoreCase))
                .Select(name => new Dictionary<string, string> { ["link"] = host + "search/" + name, ["displayLink"] = request.Host.Host }).ToList();
            // As the API does, a search with no results answers with no "items" at all.
            var reply = new Dictionary<string, object>();
            if (items.Count > 0)
                reply["items"] = items;
            return Results.Text(JsonSerializer.Serialize(reply), "application/json");
        });
        app.Map("/{**path}", (string path) =>
        {
            var file = Path.GetFullPath(Path.Combine(root, path ?? ""));
            if (!file.StartsWith(root))
                return Results.NotFound();
            var name = Path.GetFileName(file);
            if (name == "StickerMaster.php" || name == "FrameMaster.php")
                return Results.Text(Catalogue(Path.GetDirectoryName(file), name.Replace("Master.php", "")), "application/json");
            if (!File.Exists(file))
                return Results.NotFound();
            return Results.File(file, types.TryGetContentType(file, out var type) ? type : "application/octet-stream");
        });
        app.Start();
        return app;
    }

    public static string Address(WebApplication app)
    {
        return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/";
    }

    /// <summary>
    /// {"StickerMaster":[...]} or {"FrameMaster":[...]}: one entry a folder, with its newest
    /// version folder, the count of its numbered images and their file type.
    /// </summary>
    static string Catalogue(string folder, string kind)
    {
        var entries = new List<Dictionary<string, string>>();
        foreach (var set in Directory.GetDirectories(folder).Order())
        {
            var version = Directory.GetDirectories(set).Select(Path.GetFileName).OrderBy(v => v.PadLeft(10, '0')).Last();
            var images = Directory.GetFiles(Path.Combine(set, version))
                .Where(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out _)).ToList();
            var id = (entries.Count + 1).ToString();
            entries.Add(new Dictionary<string, string>
            {
                [kind + "ID"] = id,
                [kind + "Name"] = Path.GetFileName(set),
                [kind + "Count"] = images.Count.ToString(),
                ["ImageVersion"] = version,
                ["FileType"] = Path.GetExtension(images.First()).TrimStart('.'),
                ["Sequence"] = id
            });
        }
        return JsonSerializer.Serialize(new Dictionary<string, object> { [kind + "Master"] = entries });
    }
}
