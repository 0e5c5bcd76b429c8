/*
 * Swaps the chapter-select card and card-top textures for maps whose displayed mode is completed.
 * It uses paths from the "card" and "cardtop" attributes of the Map entry whose SID matches the
 * map in an XML content asset. IL_Render patches the panel's Render method so that each use of the
 * two texture path literals is routed through ChangeTexture or ChangeTopTexture. Load attaches the
 * patch and Unload removes it. Each lookup reloads and rescans the XML.
 */
using System;
using System.Xml;
using Mono.Cecil.Cil;
using MonoMod.Cil;

namespace Celeste.Mod.gallery;

public class galleryModule : EverestModule {
    public static galleryModule Instance { get; private set; }

    public override Type SettingsType => typeof(galleryModuleSettings);
    public static galleryModuleSettings Settings => (galleryModuleSettings)Instance._Settings;

    public override Type SessionType => typeof(galleryModuleSession);
    public static galleryModuleSession Session => (galleryModuleSession)Instance._Session;

    public override Type SaveDataType => typeof(galleryModuleSaveData);
    public static galleryModuleSaveData SaveData => (galleryModuleSaveData)Instance._SaveData;

    public galleryModule() {
        Instance = this;
        Logger.SetLogLevel(nameof(galleryModule), LogLevel.Verbose);
    }

    /// <summary>
    /// After each matching ldstr the path sits on the stack; pushing argument 0, the panel in this
    /// instance method, fits the delegate's (string, panel) signature, and its return value
    /// replaces the literal.
    /// </summary>
    public static void IL_Render(ILContext il) {
        var cursor = new ILCursor(il);
        while (cursor.TryGotoNext(MoveType.After, instr => instr.MatchLdstr("areaselect/card"))) {
            cursor.Emit(OpCodes.Ldarg_0);
            cursor.EmitDelegate<Func<string, OuiChapterPanel, string>>(ChangeTexture);
        }
        // Rewinds so the second search covers the whole method again; MatchLdstr compares the
        // exact string, so the first loop never stops on "areaselect/cardtop".
        cursor.Index = 0;
        while (cursor.TryGotoNext(MoveType.After, instr => instr.MatchLdstr("areaselect/cardtop"))) {
            cursor.Emit(OpCodes.Ldarg_0);
            cursor.EmitDelegate<Func<string, OuiChapterPanel, string>>(ChangeTopTexture);
        }
    }
    private static string ChangeTexture(string mtexture, OuiChapterPanel self) {
        // Modes is indexed by the panel's current mode, so a completed A-side leaves an
        // uncompleted B-side on the default art.
        if (!self.DisplayedStats.Modes[(int)self.Area.Mode].Completed) return mtexture;
        XmlDocument doc = new();
        using (var stream = Everest.Content.Get("Graphics/TheGallery/tart/MapSignatures").Stream) doc.Load(stream);
        foreach (XmlElement node in doc.SelectNodes("//Map")) {
            string SID = node.GetAttribute("SID");
            // The first Map whose SID matches wins; with no match, the original path is kept.
            if (AreaData.Get(self.Area).SID != SID) continue;
            return node.GetAttribute("card");
        }
        return mtexture;
    }
    private static string ChangeTopTexture(string mtexture, OuiChapterPanel self) {
        if (!self.DisplayedStats.Modes[(int)self.Area.Mode].Completed) return mtexture;
        XmlDocument doc = new();
        using (var stream = Everest.Content.Get("Graphics/TheGallery/tart/MapSignatures").Stream) doc.Load(stream);
        foreach (XmlElement node in doc.SelectNodes("//Map")) {
            string SID = node.GetAttribute("SID");
            if (AreaData.Get(self.Area).SID != SID) continue;
            return node.GetAttribute("cardtop");
        }
        return mtexture;
    }

    public override void Load() {
        IL.Celeste.OuiChapterPanel.Render += IL_Render;
    }

    public override void Unload() {
        IL.Celeste.OuiChapterPanel.Render -= IL_Render;
    }
}
