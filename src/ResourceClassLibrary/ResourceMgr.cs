using System;
using System.Resources;

namespace ResourceClassLibrary
{
    /// <summary>
    /// Gives the user interface strings held in the embedded Strings resources.
    /// </summary>
    public static class ResourceMgr
    {
        private static ResourceManager resourceManager =
            new ResourceManager("ResourceClassLibrary.Strings", typeof(ResourceMgr).Assembly);

        /// <summary>
        /// Returns the string stored under the given name, or null when there is none.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetString(string name)
        {
            return resourceManager.GetString(name);
        }
    }
}
