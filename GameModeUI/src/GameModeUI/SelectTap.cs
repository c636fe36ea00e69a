using System;
using UnityEngine;

namespace GameModeUI
{
    /// <summary>
    /// 2020-09-08 select course & golfers page에서 사용하던 GameManager
    /// </summary>
    [Serializable]
    public class SelectTap
    {
    }
}
