using System.Reflection;
using System.Resources;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Provides a resource manager to access all Error strings.
    /// </summary>
    public static class ResourceManagerProvider
    {
        /// <summary>
        /// Gets the error strings resource manager.
        /// </summary>
        /// <value>The error strings.</value>
        public static ResourceManager ErrorStrings
        {
            get
            {
                // All four managers are created once, when the class is first used, and shared by
                // every caller for the life of the application domain. Return the shared instance
                // rather than creating a new one, so resource sets already loaded for each culture
                // are reused.
                return _errorStrings;
            }
        }

        /// <summary>
        /// Gets the Strings resource manager.
        /// </summary>
        /// <value>The Strings.</value>
        public static ResourceManager Strings
        {
            get
            {
                // The base name must match the embedded resource name exactly. A wrong name is not
                // detected here: it only surfaces as a MissingManifestResourceException on the
                // first string lookup.
                return _componentStrings;
            }
        }

        /// <summary>
        /// Gets the hard-coded strings used in the model
        /// </summary>        
        /// <value>The Strings.</value>
        public static ResourceManager GeneratedEnumStrings
        {
            get
            {
                // Lookups use the caller's UI culture unless one is passed. If that culture has no
                // entry, the neutral resources of this assembly are used.
                return _modelGeneratedEnumStrings;
            }
        }

        /// <summary>
        /// Gets the hard-coded class strings used in the model
        /// </summary>                
        /// <value>The Strings.</value>
        public static ResourceManager GeneratedClassStrings
        {
            get
            {
                // Like the other managers, this one reads only resources embedded in the executing
                // assembly, not in the calling one.
                return _modelGeneratedClassStrings;
            }
        }

        /// <summary>The error string resource manager instance to return.</summary>
        private static readonly ResourceManager _errorStrings = new ResourceManager(
            baseName: "Cyretix.As.Oib.SiplacePro.Proxy.Resources.ErrorStrings",
            assembly: Assembly.GetExecutingAssembly());

        /// <summary>The component string resource manager instance to return.</summary>
        private static readonly ResourceManager _componentStrings = new ResourceManager(
            baseName: "Cyretix.As.Oib.SiplacePro.Proxy.Resources.Strings",
            assembly: Assembly.GetExecutingAssembly());

        /// <summary>The enum strings resource manager instance to return.</summary>
        private static readonly ResourceManager _modelGeneratedEnumStrings = new ResourceManager(
            baseName: "Cyretix.As.Oib.SiplacePro.Proxy.Resources.GeneratedEnumStrings",
            assembly: Assembly.GetExecutingAssembly());

        /// <summary>The class strings resource manager instance to return.</summary>
        private static readonly ResourceManager _modelGeneratedClassStrings = new ResourceManager(
            baseName: "Cyretix.As.Oib.SiplacePro.Proxy.Resources.GeneratedClassStrings",
            assembly: Assembly.GetExecutingAssembly());
    }
}
