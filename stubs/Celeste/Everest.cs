// Stand-in for the game Celeste and its mod loader Everest, which cannot be had here: only what the
// gallery mod calls. It draws nothing; a chapter panel records the texture paths it would draw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Mono.Cecil;
using MonoMod.Cil;

namespace Celeste {
    public enum AreaMode { Normal, BSide, CSide }

    public struct AreaKey {
        public string SID;
        public AreaMode Mode;
    }

    public class AreaData {
        public string SID;
        /// <summary>
        /// Returns a new AreaData carrying only the SID, unlike Celeste, which returns the loaded
        /// data for that area.
        /// </summary>
        public static AreaData Get(AreaKey area) => new() { SID = area.SID };
    }

    public class AreaModeStats { public bool Completed; }

    public class AreaStats { public AreaModeStats[] Modes = { new(), new(), new() }; }

    public class OuiChapterPanel {
        public AreaKey Area;
        public AreaStats DisplayedStats = new();
        public readonly List<string> Drawn = new();

        public void Render() {
            if (IL.Celeste.OuiChapterPanel.Patched != null) IL.Celeste.OuiChapterPanel.Patched(this);
            else orig_Render();
        }

        // The vanilla body, which the IL hooks rewrite.
        private void orig_Render() {
            Draw("areaselect/card");
            Draw("areaselect/cardtop");
        }

        private void Draw(string texture) => Drawn.Add(texture);
    }
}

namespace Celeste.Mod {
    public enum LogLevel { Verbose }

    public static class Logger {
        public static readonly Dictionary<string, LogLevel> Levels = new();
        public static void SetLogLevel(string tag, LogLevel level) => Levels[tag] = level;
    }

    public class EverestModuleSettings { }
    public class EverestModuleSession { }
    public class EverestModuleSaveData { }

    public abstract class EverestModule {
        public EverestModuleSettings _Settings;
        public EverestModuleSession _Session;
        public EverestModuleSaveData _SaveData;
        public abstract Type SettingsType { get; }
        public abstract Type SessionType { get; }
        public abstract Type SaveDataType { get; }
        public abstract void Load();
        public abstract void Unload();
    }

    public class ModAsset { public Stream Stream; }

    public static class Everest {
        public static class Content {
            // The mod's folder.
            public static string Root;

            // A mod file's asset path is its path in the mod's folder, less its extension.
            public static ModAsset Get(string path) =>
                Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories)
                    .Where(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/') == path)
                    .Select(f => new ModAsset { Stream = File.OpenRead(f) }).FirstOrDefault();
        }
    }
}

namespace IL.Celeste {
    // The IL hook event of OuiChapterPanel.Render: each change of manipulators rebuilds Render as a
    // dynamic method from its vanilla body, rewritten by every manipulator.
    public static class OuiChapterPanel {
        private static readonly List<ILContext.Manipulator> manipulators = new();
        internal static Action<global::Celeste.OuiChapterPanel> Patched;
        private static readonly Dictionary<short, OpCode> opcodes =
            typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(op => op.Value);

        public static event ILContext.Manipulator Render {
            add { manipulators.Add(value); Apply(); }
            remove { manipulators.Remove(value); Apply(); }
        }

        private static void Apply() {
            Patched = null;
            if (manipulators.Count == 0) return;
            Type type = typeof(global::Celeste.OuiChapterPanel);
            using ModuleDefinition module = ModuleDefinition.ReadModule(type.Assembly.Location);
            ILContext il = new(module.GetType(type.FullName).Methods.First(m => m.Name == "orig_Render"));
            manipulators.ForEach(manipulator => manipulator(il));
            DynamicMethod render = new("Render", null, new[] { type }, type, true);
            ILGenerator gen = render.GetILGenerator();
            foreach (var instr in il.Method.Body.Instructions) {
                // Only string and method operands are carried over, and any other operand is
                // emitted without one. MonoMod's IL hooks keep every instruction with its operand.
                OpCode op = opcodes[instr.OpCode.Value];
                if (instr.Operand is string text) gen.Emit(op, text);
                else if (instr.Operand is MethodReference method)
                    gen.Emit(op, il.Delegates.GetValueOrDefault(method) ?? (MethodInfo)type.Module.ResolveMethod(method.MetadataToken.ToInt32()));
                else gen.Emit(op);
            }
            Patched = render.CreateDelegate<Action<global::Celeste.OuiChapterPanel>>();
        }
    }
}
