// Stands in for the kernel32 geographical location API (EnumSystemGeoID, GetGeoInfo), which is not
// on Linux: the locations are the regions of the framework's specific cultures (RegionInfo), with
// the same calls and the same answers for the types the wizard reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PrineVio
{
    public class GeoLocation
    {
        public string Nation { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string ISO2 { get; set; }
        public string ISO3 { get; set; }
        public string Rfc1766 { get; set; }
        public string Lcid { get; set; }
        public string FriendlyName { get; set; }
        public string OfficialName { get; set; }
        public string TimeZones { get; set; }
        public string OfficialLanguages { get; set; }
    }

    public static class SysGeoLocation
    {
        public enum SYSGEOTYPE
        {
            GEO_NATION = 1,
            GEO_LATITUDE = 2,
            GEO_LONGITUDE = 3,
            GEO_ISO2 = 4,
            GEO_ISO3 = 5,
            GEO_RFC1766 = 6,
            GEO_LCID = 7,
            GEO_FRIENDLYNAME = 8,
            GEO_OFFICIALNAME = 9,
            GEO_TIMEZONES = 10,
            GEO_OFFICIALLANGUAGES = 11
        }

        public delegate bool EnumGeoInfoProc(int geoId);

        private static List<CultureInfo> regions;

        /// <summary>
        /// One culture per region, sorted by the region's English name; a region's id is its place
        /// in that list plus one.
        /// </summary>
        private static List<CultureInfo> Regions()
        {
            if (regions == null)
            {
                SortedDictionary<string, CultureInfo> byName = new SortedDictionary<string, CultureInfo>();
                foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    try
                    {
                        RegionInfo r = new RegionInfo(ci.Name);
                        if (r.TwoLetterISORegionName.Length == 2 && !byName.ContainsKey(r.EnglishName))
                            byName.Add(r.EnglishName, ci);
                    }
                    catch (ArgumentException) { }
                }
                regions = new List<CultureInfo>(byName.Values);
            }
            return regions;
        }

        /// <summary>
        /// Calls lpGeoEnumProc with every location id until it returns false.
        /// </summary>
        public static int EnumSystemGeoID(int geoClass, int parentGeoId, EnumGeoInfoProc lpGeoEnumProc)
        {
            for (int i = 0; i < Regions().Count; i++)
                if (!lpGeoEnumProc(i + 1)) break;
            return 1;
        }

        /// <summary>
        /// Writes the value into lpGeoData when cchData is large enough; returns the length it
        /// needs with the terminator, 0 for an unknown id.
        /// </summary>
        public static int GetGeoInfo(int location, SYSGEOTYPE geoType, StringBuilder lpGeoData, int cchData, int langId)
        {
            if (location < 1 || location > Regions().Count) return 0;
            CultureInfo ci = Regions()[location - 1];
            RegionInfo r = new RegionInfo(ci.Name);
            string value;
            switch (geoType)
            {
                case SYSGEOTYPE.GEO_ISO2: value = r.TwoLetterISORegionName; break;
                case SYSGEOTYPE.GEO_ISO3: value = r.ThreeLetterISORegionName; break;
                case SYSGEOTYPE.GEO_RFC1766: value = ci.Name; break;
                case SYSGEOTYPE.GEO_LCID: value = ci.LCID.ToString("X4"); break;
                case SYSGEOTYPE.GEO_NATION: value = location.ToString(); break;
                case SYSGEOTYPE.GEO_FRIENDLYNAME:
                case SYSGEOTYPE.GEO_OFFICIALNAME: value = r.EnglishName; break;
                default: value = ""; break;
            }
            if (cchData >= value.Length + 1)
            {
                lpGeoData.Length = 0;
                lpGeoData.Append(value);
            }
            return value.Length + 1;
        }
    }
}
