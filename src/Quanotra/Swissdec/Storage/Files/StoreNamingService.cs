/*
 * Singleton naming service that joins and splits names with System.IO path rules and the shared
 * case-insensitive comparer.
 */
using System;
using System.IO;

namespace Quanotra.Swissdec.Storage.Files
{
    public class StoreNamingService : IStoreNamingService
    {
        public static IStoreNamingService Instance
        {
            get
            {
                return StoreNamingService.instance;
            }
        }

        #region IStoreNamingService Members

        public StringComparer NameComparer => StoreLocation.NameComparer;

        public String Combine(String nodeName, String name)
        {
            return Path.Combine(nodeName, name);
        }

        public String Dissociate(String nodeName, String fullName)
        {
            // Drops the first nodeName.Length characters without checking that they match, then
            // trims leading separators. For example, node /data and full name /data/case/doc.xml
            // give case/doc.xml.
            return fullName.Substring(nodeName.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        #endregion

        private static readonly StoreNamingService instance = new StoreNamingService();
    }
}
