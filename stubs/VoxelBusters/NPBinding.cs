// Stand-in for VoxelBusters Native Plugins: NPBinding, the entry to its notification and game services.
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static NotificationService NotificationService { get; } = new NotificationService();
    public static GameServices GameServices { get; } = new GameServices();
}
