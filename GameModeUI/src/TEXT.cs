/// <summary>
/// Ids of the texts in StreamingAssets/Text/&lt;language&gt;/text.xml; each value is the Idx of its
/// text, so (int)TXT_20046 reads text 20046.
/// </summary>
public enum TEXT
{
    TXT_20046 = 20046,
    TXT_20047 = 20047,
    TXT_20048 = 20048,
    TXT_20049 = 20049,
    TXT_20050 = 20050,
    TXT_20051 = 20051,
    TXT_20052 = 20052,
    TXT_20067 = 20067,
    TXT_20068 = 20068,
    TXT_20069 = 20069,
}
