namespace IxreNex.Abstractions.Stats
{
    /// <summary>
    /// Expone la instancia del registro de estadísticas.
    /// </summary>
    public static class StatsRegistryAccessor
    {
        /// <summary>
        /// Starts null and stays null until a caller assigns it, so readers must handle a missing
        /// registry.
        /// </summary>
        private static IRequestStatsRegistry _instance;

        public static IRequestStatsRegistry Instance
        {
            get => _instance;
            set => _instance = value;
        }
    }
}
