// Stand-in for VoxelBusters Native Plugins: namespaces the game imports but takes nothing from.
namespace VoxelBusters.Utility
{
    internal static class NamespaceHolder
    {
    }
}

namespace VoxelBusters.Utility.UnityGUI.MENU
{
    internal static class NamespaceHolder
    {
    }
}

namespace VoxelBusters.NativePlugins.DemoApp
{
    internal static class NamespaceHolder
    {
    }
}
