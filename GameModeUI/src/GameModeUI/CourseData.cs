/*
 * Describes one selectable course and turns its enum fields into UI strings: localized names come
 * from TextLoader by id, and sprite names are fixed strings chosen by switch. Each switch has a
 * default, so an unlisted enum value still yields a usable name instead of null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameModeUI
{
    public class CourseData
    {
        public string ccNameKey;
        public int totalHoleCount;
        public string text;
        public bool bOpen;
        public int gameTime;

        public Define.CountryCode countryCode;
        public string intro;

        public int ccLevel;
        public Define.CCType ccType;
        public int courseLevel;
        public int popularity; // 인기도
        

        public Texture ccTexture;

        /// <summary>
        /// Both collections start empty rather than null, so callers can add holes and pars without
        /// a null check.
        /// </summary>
        public List<int> holeOrder = new List<int>();

        public Dictionary<int, int> parCountByHole = new Dictionary<int, int>();

        // 이 코스의 타입 이름
        public string GetCCTypeName()
        {
            // Types without their own case fall back to text id 12000; Forest has no case here, so
            // it gets that fallback too.
            switch (ccType)
            {
                case Define.CCType.River:
                    return TextLoader.Get(12001);
                case Define.CCType.Hilly:
                    return TextLoader.Get(12002);
                case Define.CCType.Mountain:
                    return TextLoader.Get(12003);
                case Define.CCType.Coast:
                    return TextLoader.Get(12004);
                case Define.CCType.City:
                    return TextLoader.Get(12005);
                case Define.CCType.DrivingRange:
                    return TextLoader.Get(12007);
                default:
                    return TextLoader.Get(12000);
            }
        }

        public string GetCCTypeImageName()
        {
            // Forest and any unlisted type share the forest sprite name.
            switch (ccType)
            {
                case Define.CCType.Forest:
                    return "menu_cc_item_type_forest";
                case Define.CCType.River:
                    return "menu_cc_item_type_river";
                case Define.CCType.Hilly:
                    return "menu_cc_item_type_hilly";
                case Define.CCType.Mountain:
                    return "menu_cc_item_type_mountain";
                case Define.CCType.Coast:
                    return "menu_cc_item_type_coast";
                case Define.CCType.City:
                    return "menu_cc_item_type_city";
                case Define.CCType.DrivingRange:
                    return "menu_cc_item_type_practice";
                default:                    
                    return "menu_cc_item_type_forest";
            }
        }

        public string GetCountryImageName()
        {
            // Unlisted countries fall back to the same sprite name as KOR.
            switch (countryCode)
            {
                case Define.CountryCode.KOR:
                    return "menu_cc_country_kor";
                case Define.CountryCode.JAPAN:
                    return "menu_cc_country_japan";
                case Define.CountryCode.USA:
                    return "menu_cc_country_USA";
                case Define.CountryCode.AUST:
                    return "menu_cc_country_Australia";
                case Define.CountryCode.DOMI:
                    return "menu_cc_country_Dominican_Republic";
                default:
                    return "menu_cc_country_kor";
            }
        }

        public string GetCountryText()
        {
            // Returns the enum member name, e.g. CountryCode.USA gives "USA", not a localized
            // string.
            return countryCode.ToString();
        }

        public string GetUIHoleText()
        {
            // Text 1109 is used as a format string with totalHoleCount as argument {0}, so a count
            // of 18 fills that placeholder with "18".
            return string.Format(TextLoader.Get(1109), totalHoleCount);
        }
    }
}
