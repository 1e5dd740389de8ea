// Stand-in for the game's web server, run on this machine (127.0.0.1, --urls). The leaderboard keeps
// each player's best score per game code in memory; the notice list names the banner images in
// notice/ (blank placeholders). The game's addresses name its maker's host: run the game with
// http_proxy pointing here and its requests arrive at this server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServer
{
    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        Dictionary<string, Dictionary<string, long>> best = new Dictionary<string, Dictionary<string, long>>();
        string folder = Path.Combine(AppContext.BaseDirectory, "notice");

        // Answers "1 30 <rank> <total>": a flag of success, the refresh time, the rank and the player count.
        app.MapGet("/leaderboard/add.php", (HttpRequest request) =>
        {
            string code = request.Query["gamecode"], uuid = request.Query["uuid"];
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(uuid) || !long.TryParse(request.Query["score"], out long score)) return "error";
            lock (best)
            {
                if (!best.TryGetValue(code, out Dictionary<string, long> scores)) best[code] = scores = new Dictionary<string, long>();
                scores[uuid] = scores.TryGetValue(uuid, out long old) ? Math.Max(old, score) : score;
                int rank = 1 + scores.Values.Count(s => s > scores[uuid]);
                return "1 30 " + rank + " " + scores.Count;
            }
        });
        app.MapGet("/notice/list.txt", (HttpRequest request) => string.Concat(Directory.GetFiles(folder, "*.png").OrderBy(f => f)
            .Select(f => "http://" + request.Host + "/notice/" + Path.GetFileName(f) + "\n")));
        app.MapGet("/notice/{file}", (string file) =>
        {
            string path = Path.Combine(folder, Path.GetFileName(file));
            return File.Exists(path) ? Results.Bytes(File.ReadAllBytes(path), "image/png") : Results.NotFound();
        });
        return app;
    }

    public static void Main(string[] args) { Build(args).Run(); }
}
