// Stand-in for MonoMod's namespaces that the plugin imports: it uses nothing from them, so each
// holds one type for its using line to compile.
namespace MonoMod.Cil
{
    public class ILContext
    {
    }
}

namespace MonoMod.RuntimeDetour
{
    public class Hook
    {
    }
}
