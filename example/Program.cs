// Does Everest's part for the gallery mod: loads it, renders one chapter panel, prints the texture
// paths drawn and unloads it. Usage:
// dotnet run --project example -- <map SID> <mode: Normal|BSide|CSide> <completed: true|false>
using System;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.gallery;

galleryModule module = new();
module._Settings = (EverestModuleSettings)Activator.CreateInstance(module.SettingsType);
module._Session = (EverestModuleSession)Activator.CreateInstance(module.SessionType);
module._SaveData = (EverestModuleSaveData)Activator.CreateInstance(module.SaveDataType);
Everest.Content.Root = AppContext.BaseDirectory;
module.Load();
OuiChapterPanel panel = new() { Area = new AreaKey { SID = args[0], Mode = Enum.Parse<AreaMode>(args[1]) } };
panel.DisplayedStats.Modes[(int)panel.Area.Mode].Completed = bool.Parse(args[2]);
panel.Render();
Console.WriteLine(string.Join(Environment.NewLine, panel.Drawn));
module.Unload();
