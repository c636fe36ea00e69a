using UnityEngine;
using UnityEngine.UI;

public class BallSignScript : MonoBehaviour
{
    public float BlinkTimeEdit = 0.45f;
    float BlinkTime;
    bool BlinkState = true;
    Image GuiTextureComp;
    bool PreservedHide;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Hides itself on its first frame, so Update and the blink fields do nothing until it is
        // activated again.
        gameObject.SetActive(false);
    }

    public void Show()
    {
    }

    public void Hide()
    {
        // Only sets a flag; the object stays in whatever active state it already has.
        PreservedHide = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
