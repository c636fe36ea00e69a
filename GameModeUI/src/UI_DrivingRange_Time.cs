/*
 * Countdown panel for a timed driving-range session: Init sets the localized title, and the
 * remaining time can be set as seconds or as ready-made text.
 */
using UnityEngine;

public class UI_DrivingRange_Time : IGUI
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel remainTimeLabel;

    public override void Init()
    {
        base.Init();
        titleLabel.text = TextLoader.Get(20079);
    }

    
    public void SetRemainTimeUI(int remainSecond)
    {
        // Splits seconds into minutes and seconds, each padded to two digits: 125 gives "02:05",
        // and 6000 gives "100:00" because D2 is only a minimum width.
        var remainMinute = remainSecond / 60;
        var remainSec = remainSecond - (remainMinute * 60);

        remainTimeLabel.text = string.Format("{0}:{1}", remainMinute.ToString("D2"), remainSec.ToString("D2"));
    }

    public void SetRemainTimeUI(string text)
    {
        remainTimeLabel.text = text;
    }

    public void SetRollUI(string text)
    {
        return;
    }

    public void SetTiltUI(string text)
    {
        return;
    }
}
