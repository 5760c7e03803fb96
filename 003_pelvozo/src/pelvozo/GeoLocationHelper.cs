using System;
using System.Collections.Generic;
using System.Globalization;

namespace pelvozo
{
    /// <summary>
    /// Country names and their ISO 3166 two-letter codes, from the regions the framework knows.
    /// Countries are stored by code and shown by name.
    /// </summary>
    public class GeoLocationHelper
    {
        private static readonly Lazy<GeoLocationHelper> instance = new Lazy<GeoLocationHelper>(() => new GeoLocationHelper());

        private readonly Dictionary<string, RegionInfo> regionsByIso2 = new Dictionary<string, RegionInfo>(StringComparer.OrdinalIgnoreCase);

        private GeoLocationHelper()
        {
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    var region = new RegionInfo(culture.Name);
                    if (region.TwoLetterISORegionName.Length == 2 && !regionsByIso2.ContainsKey(region.TwoLetterISORegionName))
                        regionsByIso2.Add(region.TwoLetterISORegionName, region);
                }
                catch (ArgumentException)
                {
                    // A culture without a region of its own.
                }
            }
        }

        public static GeoLocationHelper Instance { get { return instance.Value; } }

        /// <summary>
        /// The two-letter code of a country given by its name (shown, English or native) or code.
        /// Any other text is returned as given, trimmed; null gives an empty string.
        /// </summary>
        public string GetISO2ByCountryName(string countryName)
        {
            if (string.IsNullOrWhiteSpace(countryName)) return string.Empty;
            var name = countryName.Trim();
            foreach (var region in regionsByIso2.Values)
            {
                if (string.Equals(region.DisplayName, name, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(region.EnglishName, name, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(region.NativeName, name, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(region.TwoLetterISORegionName, name, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(region.ThreeLetterISORegionName, name, StringComparison.OrdinalIgnoreCase))
                    return region.TwoLetterISORegionName;
            }
            return name;
        }

        /// <summary>
        /// The shown name of a country given by its two-letter code. Any other text is returned as
        /// given; null gives an empty string.
        /// </summary>
        public string GetCountryNameByISO2(string iso2)
        {
            if (string.IsNullOrWhiteSpace(iso2)) return string.Empty;
            RegionInfo region;
            return regionsByIso2.TryGetValue(iso2.Trim(), out region) ? region.DisplayName : iso2;
        }
    }
}
