/*
 * Holds the application's localized string resources and the culture they are read in, limited to
 * a fixed set of supported cultures. Initialize applies the culture saved in Settings.
 * ChangeCulture switches the culture and records it back into Settings. GetString looks strings up
 * by enum name in the active culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixribex.Wlsc.Properties;
using Livet;

namespace Ixribex.Wlsc.Models
{
    internal class ResourceService : Singleton<ResourceService>, IBootstrap, IDisposable
    {
        private static readonly string ResourcesPropertyName = "Resources";

        /// <summary>
        /// The order here is the order of SupportedCultures.
        /// </summary>
        private readonly string[] _supportedCultureNames = { "ja-JP", "en-US" };
        private readonly IReadOnlyCollection<System.Globalization.CultureInfo> _supportedCultures;
        public IReadOnlyCollection<System.Globalization.CultureInfo> SupportedCultures
        {
            get
            {
                return _supportedCultures;
            }
        }

        private readonly Properties.Resources _resources = new Properties.Resources();
        public Properties.Resources Resources
        {
            get
            {
                return _resources;
            }
        }

        /// <summary>
        /// A name the runtime does not recognize becomes null and is filtered out, so
        /// SupportedCultures may hold fewer entries than the name array.
        /// </summary>
        public ResourceService()
        {
            // サポートしている文化情報だけのリスト
            _supportedCultures = _supportedCultureNames
                .Select(x =>
                {
                    try
                    {
                        return System.Globalization.CultureInfo.GetCultureInfo(x);
                    }
                    catch (System.Globalization.CultureNotFoundException)
                    {
                        return null;
                    }
                })
                .Where(x => x != null)
                .ToList();
        }

        public string GetString(ResourceStrings id)
        {
            // The enum member's name is the resource key; for example,
            // ResourceStrings.Generic_CustomScreen reads the entry named Generic_CustomScreen.
            return Resources.ResourceManager.GetString(id.ToString(), Resources.Culture);
        }

        /// <summary>
        /// An unknown, empty or null name matches nothing, so Culture becomes null and lookups use
        /// the current UI culture, and Settings then stores null. Raising a change on Resources
        /// makes bindings through that property re-read their strings.
        /// </summary>
        public void ChangeCulture(string name)
        {
            Resources.Culture = SupportedCultures.SingleOrDefault(x => x.Name == name);
            Settings.Current.Culture = Resources.Culture == null ? null : Resources.Culture.Name;
            this.RaisePropertyChanged(ResourcesPropertyName);
        }

        /// <summary>
        /// Requires Settings.Current to be loaded first, which App.OnStartup does.
        /// </summary>
        public void Initialize(string[] args)
        {
            ChangeCulture(Settings.Current.Culture);
        }

        public void Dispose()
        {
        }
    }
}
