/*
 * Starts fastcgi-mono-server4 and nginx once for the class, fetches the gallery pages over HTTP
 * and checks fragments of the HTML they return.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Xunit;

// Starts the gallery the README's way, on ports of its own, and ends it after the tests.
public class GalleryServers : IDisposable {
    /// <summary>
    /// Goes four folders up from the test binaries. Under a tests/bin/configuration/framework
    /// layout, this is the folder above tests, where nginx.conf and src/gallery are read.
    /// </summary>
    static readonly string Root = Path.GetFullPath("../../../../", AppContext.BaseDirectory);
    readonly Process[] servers;

    public GalleryServers() {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // The copied config has its ports moved from 8080 and 9000 to 18080 and 19000, so these
        // servers need not share ports with a gallery already running. Passing the temporary
        // folder with -p makes nginx resolve relative paths there.
        File.WriteAllText(dir + "/nginx.conf",
            File.ReadAllText(Root + "nginx.conf").Replace(":8080", ":18080").Replace(":9000", ":19000"));
        servers = new[] {
            Process.Start("fastcgi-mono-server4", $"/applications=/:{Root}src/gallery /socket=tcp:127.0.0.1:19000"),
            Process.Start("nginx", $"-p {dir} -c nginx.conf -e stderr"),
        };
    }

    public void Dispose() {
        // Kill(true) ends each server's whole process tree, so child processes such as nginx
        // workers end with it.
        foreach (Process server in servers) server.Kill(true);
    }
}

public class WebTests : IClassFixture<GalleryServers> {
    // Waits for the servers and the first compilation of the page.
    static string Get(string path) {
        // A failed fetch with tries from 0 to 59 is caught and followed by a 2 s sleep. That is 60
        // retries, about two minutes of waiting. On the 61st failure the filter is false, so the
        // exception reaches the test.
        for (int tries = 0; ; tries++) {
            try {
                return new HttpClient().GetStringAsync("http://127.0.0.1:18080/" + path).Result;
            } catch (AggregateException) when (tries < 60) {
                Thread.Sleep(2000);
            }
        }
    }

    [Fact]
    public void DefaultListsTheThumbnails() {
        string page = Get("Default.aspx");
        // Label1 holds the count of images listed, 2 for hill.jpg and lake.jpg.
        Assert.Contains("<span id=\"Label1\">2</span>", page);
        foreach (string name in new[] { "hill.jpg", "lake.jpg" })
            Assert.Contains($"<a href='popup.aspx?img=images/{name}'><img src='images/thumb/{name}'>", page);
    }

    [Fact]
    public void PopupShowsTheDescriptionOfTheImage() {
        Assert.Contains("<span id=\"lblDesc\">A lake at dawn.</span>", Get("popup.aspx?img=images/lake.jpg"));
        // An image with no description gets the fallback text rather than an empty label or an
        // error.
        Assert.Contains("<span id=\"lblDesc\">No description.</span>", Get("popup.aspx?img=images/none.jpg"));
    }
}
