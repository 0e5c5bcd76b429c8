/*
 * Declares the module's settings type, which has no options of its own.
 */
using Celeste.Mod;

namespace Celeste.Mod.gallery;

public class galleryModuleSettings : EverestModuleSettings
{

}
