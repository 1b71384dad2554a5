namespace DorreRio.Constants
{
    public static class NamespaceConstants
    {
        // Constants
        private const string assemblyName = "DorreRio.";
        /// <summary>
        /// Yields "DorreRio.Views"; the trailing dot in assemblyName supplies the separator.
        /// </summary>
        public const string ViewNamespace = assemblyName + "Views";
        public const string ViewModelNamespace = assemblyName + "ViewModels";

        // Database
        public const string EntitityNamespace = assemblyName + "Entities";
    }
}
