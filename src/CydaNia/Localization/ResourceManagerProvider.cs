using System;
using System.ComponentModel;

namespace CydaNia.Localization
{
    public static class ResourceManagerProvider
    {
        /// <summary>
        /// Gives the resource manager a form applies its resources from. There are no branded
        /// resources beside the form's own, so the form's own manager is kept.
        /// </summary>
        public static void GetResourceManager(Type formType, ComponentResourceManager current, ref ComponentResourceManager resources)
        {
            resources = current;
        }
    }
}
