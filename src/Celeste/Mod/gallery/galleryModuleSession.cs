/*
 * Declares the module's per-session data type, adding no fields of its own.
 */
namespace Celeste.Mod.gallery;

public class galleryModuleSession : EverestModuleSession { }
