namespace TA.Manager
{
    /// <summary>
    /// Play data of the TA game. Progress, coins and stars are kept by ELNOVO's DataMgr, which has
    /// loaded them at start, so a session has nothing more to load.
    /// </summary>
    public class scDataManager
    {
        public static void LoadPlayData() { }
    }
}
