namespace DalviVia.CE.App.Configuration
{
    /// <summary>
    /// Holds the product's configuration, registered once at start.
    /// </summary>
    public static class ConfigurationManager
    {
        private static IConfiguration _configuration;

        public static void Register(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// The registered configuration; with none registered, every feature is off.
        /// </summary>
        public static IConfiguration Open()
        {
            return _configuration ?? new Configuration();
        }
    }
}
