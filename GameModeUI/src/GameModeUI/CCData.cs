/*
 * Plain data holder for one club's display and wind settings; unlike CourseData, parCountByHole
 * starts null and must be assigned before use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameModeUI
{
    // 그린,홀 리스트는 현재 맵에 관해서만 표시
    public class CCData
    {
        public string ccNameKey;
        public string ccNameText;
        public string ccIntro;
        public int ccLevel;
        public Define.CCType ccType;
        public Define.CountryCode countryCode;
        public int theNumberOfHole;
        public Texture2D ccImage;

        public float windAngle;
        public float windSpeed;
        public Define.WindType windType;

        public Dictionary<int, int> parCountByHole;
    }
}
