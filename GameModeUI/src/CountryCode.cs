using System.Globalization;

/// <summary>
/// The two-letter code of the country this machine is set to, such as "KR"; the advert screen picks
/// its images by it.
/// </summary>
public static class CountryCode
{
    public static string country_code = string.Empty;

    public static void GetCountryCode()
    {
        country_code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
