/*
 * Collects per-country geographic data from the system geo enumeration. GetGeoLocations runs the
 * enumeration, whose callback stores each ID in _geoIds, then queries every stored ID field by
 * field into GeoLocation records. GetCountryNames calls it and turns the friendly names into a
 * sorted, cased list. Both methods clear and refill lists owned by the instance and return those
 * same lists, so a later call changes what earlier callers hold, and concurrent calls would
 * interleave on them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace PrineVio
{
    public class GeoLocationHelper
    {
        private readonly SysGeoLocation.EnumGeoInfoProc _callback;
        private readonly List<string> _countryNames;
        private readonly List<int> _geoIds;
        private readonly List<GeoLocation> _geoLocations;
        /// <summary>
        /// Captured once in the constructor, so text stays in the culture current at construction
        /// even if the culture changes later.
        /// </summary>
        private readonly int _lcid;

        public GeoLocationHelper()
        {
            _geoLocations = new List<GeoLocation>();
            _countryNames = new List<string>();
            _geoIds = new List<int>();
            // Created once and reused, so every enumeration passes the same delegate instance.
            _callback = EnumGeoInfoCallback;
            _lcid = CultureInfo.CurrentCulture.LCID;
        }

        public IEnumerable<GeoLocation> GetGeoLocations()
        {
            if (_geoLocations.Count != 0) _geoLocations.Clear();
            _geoIds.Clear();
            
            SysGeoLocation.EnumSystemGeoID(16, 0, _callback);

            foreach (var geoId in _geoIds)
            {
                // Each field is a separate query; only the LCID query passes 0 as the language
                // instead of _lcid.
                _geoLocations.Add(new GeoLocation
                                   {
                                       Nation = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_NATION, _lcid),
                                       Latitude = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LATITUDE, _lcid),
                                       Longitude = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LONGITUDE, _lcid),
                                       ISO2 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_ISO2, _lcid),
                                       ISO3 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_ISO3, _lcid),
                                       Rfc1766 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_RFC1766, _lcid),
                                       Lcid = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LCID, 0),
                                       FriendlyName = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_FRIENDLYNAME, _lcid),
                                       OfficialName = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_OFFICIALNAME, _lcid),
                                       TimeZones = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_TIMEZONES, _lcid),
                                       OfficialLanguages = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_OFFICIALLANGUAGES, _lcid)
                                   });
            }

            return _geoLocations;
        }

        public IEnumerable<string> GetCountryNames(CharacterCasing characterCasing)
        {
            if (_geoLocations.Count != 0) _geoLocations.Clear();
            _countryNames.Clear();

            GetGeoLocations();

            foreach (var geoLocation in _geoLocations)
            {
                switch (characterCasing)
                {
                    // Normal casing falls to this branch and keeps the text as returned.
                    // FriendlyName is never null because GetGeoInfo always returns a builder's
                    // text.
                    default:
                        _countryNames.Add(geoLocation.FriendlyName);
                        break;

                    case CharacterCasing.Upper:
                        _countryNames.Add(geoLocation.FriendlyName.ToUpperInvariant());
                        break;

                    case CharacterCasing.Lower:
                        _countryNames.Add(geoLocation.FriendlyName.ToLowerInvariant());
                        break;
                } 
            }
            // Sorting uses the default string comparison of the current culture.
            _countryNames.Sort();

            return _countryNames;
        }

        private static string GetGeoInfo(int location, SysGeoLocation.SYSGEOTYPE geoType, int langId)
        {
            var value = new StringBuilder();

            // The first call passes a zero length and uses the result as the needed buffer size;
            // zero or less returns the empty builder's text.
            var size = SysGeoLocation.GetGeoInfo(location, geoType, value, 0, langId);

            if (size <= 0) return value.ToString();

            value.Capacity = size;
            SysGeoLocation.GetGeoInfo(location, geoType, value, size, langId);

            return value.ToString();
        }

        private bool EnumGeoInfoCallback(int geoId)
        {
            // A zero ID is not stored and gets false; every other ID is appended in enumeration
            // order and gets true.
            if (geoId == 0) return false;

            _geoIds.Add(geoId);

            return true;
        }
    }
}
