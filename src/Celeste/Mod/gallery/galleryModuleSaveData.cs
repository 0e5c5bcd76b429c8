/*
 * Declares the module's save data type, adding no fields of its own.
 */
namespace Celeste.Mod.gallery;

public class galleryModuleSaveData : EverestModuleSaveData { }
