/*
 * Shows the average frame rate every half second as text with two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFps : MonoBehaviour
{
    [SerializeField]
    private Text display;

    private double period = 1;
    private double frameCount;
    private double checkTime;

    private void OnEnable()
    {
        this.frameCount = 0;
        this.period = 0.5;
        this.checkTime = Time.realtimeSinceStartup + this.period;
        this.display.text = "-";
    }

    private void Update()
    {
        this.frameCount++;
        if (Time.realtimeSinceStartup >= this.checkTime)
        {
            // Time since the previous reading, since checkTime was set one period after it; e.g.
            // 31 frames over 0.52 s shows 59.62.
            double delta = Time.realtimeSinceStartup - this.checkTime + this.period;
            double fps = this.frameCount / delta;
            this.display.text = fps.ToString("F2");

            this.checkTime = Time.realtimeSinceStartup + this.period;
            this.frameCount = 0;
        }
    }
}
