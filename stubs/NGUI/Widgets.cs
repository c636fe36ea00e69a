// Stand-in for the NGUI user-interface library's widgets: they hold the values the program sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISlider : MonoBehaviour
{
    public float value { get; set; }
}
