/*
 * Runs the example program, which loads the gallery module and renders a chapter panel, and checks
 * the card textures it printed for several areas, modes and completion states. It also checks the
 * module's log level and settings, session and save data types, then renders a panel directly once
 * the example is done.
 */
using System;
using System.IO;
using System.Reflection;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.gallery;
using Xunit;

public class ModTests {
    static readonly string[] Vanilla = { "areaselect/card", "areaselect/cardtop" };

    // Runs the example, which does the host's part, and gives the texture paths it printed.
    static string[] Run(params string[] args) {
        // Console.SetOut redirects the output of the whole process, so every line the example
        // prints is captured. The split drops empty lines, so a trailing newline adds no entry.
        StringWriter output = new();
        Console.SetOut(output);
        Assembly.Load("example").EntryPoint.Invoke(null, new object[] { args });
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void CardIsSwappedForACompletedListedMapUntilUnload() {
        // A completed B-side of a listed map gets the gallery's card and card top in place of both
        // vanilla textures.
        Assert.Equal(new[] { "areaselect/TheGallery/city", "areaselect/TheGallery/city_top" },
            Run("Celeste/1-ForsakenCity", "BSide", "true"));
        // The render closed what it read: the file can be opened with no sharing.
        File.Open(Everest.Content.Root + "/Graphics/TheGallery/tart/MapSignatures.xml", FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
        Assert.Equal(Vanilla, Run("Celeste/1-ForsakenCity", "Normal", "false"));
        Assert.Equal(Vanilla, Run("Celeste/2-OldSite", "Normal", "true"));

        Assert.Equal(LogLevel.Verbose, Logger.Levels["galleryModule"]);
        Assert.IsType<galleryModuleSettings>(galleryModule.Settings);
        Assert.IsType<galleryModuleSession>(galleryModule.Session);
        Assert.IsType<galleryModuleSaveData>(galleryModule.SaveData);

        // Rendered outside the example, a completed listed map must still draw the vanilla card,
        // which holds only if no hook is left on Render.
        OuiChapterPanel panel = new() { Area = new AreaKey { SID = "Celeste/1-ForsakenCity" } };
        panel.DisplayedStats.Modes[0].Completed = true;
        panel.Render();
        Assert.Equal(Vanilla, panel.Drawn);
    }
}
