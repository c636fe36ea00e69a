/*
 * Shows the launch data and flight distances of the current shot. Update polls Ball each frame:
 * new sensor data is read once through the static Ball.bNewShotDataAvailable flag, and flight
 * distances are pushed while the ball moves. bResetShotData marks that the next shot should start
 * from a zeroed display. Distances also go to the UiShotRange, UiShotCarryRange and UiShotInfo
 * displays.
 */
using UnityEngine;

public class UI_ShotInfo : IGUI
{
    [SerializeField] private UILabel titleBallSpeed;
    [SerializeField] private UILabel titleShotAngle;
    [SerializeField] private UILabel titleSideAngle;
    [SerializeField] private UILabel titleBackSpin;
    [SerializeField] private UILabel titleSideSpin;
    [SerializeField] private UILabel titleCarryDistance;
    [SerializeField] private UILabel titleTotalDistance;
    
    [SerializeField] private UILabel ballSpeed;
    [SerializeField] private UILabel shotAngle;
    [SerializeField] private UILabel sideAngle;
    [SerializeField] private UILabel backSpin;
    [SerializeField] private UILabel sideSpin;
    [SerializeField] private UILabel carryDistance;
    [SerializeField] private UILabel totalDistance;

    /// <summary>
    /// True while the display should be zeroed before the next shot's data is shown; set on enable
    /// and once a finished shot has carry.
    /// </summary>
    private bool bResetShotData = false;
    
    public override void Init()
    {
        base.Init();
    }

    void OnEnable()
    {
        bResetShotData = true;
        ResetData();
    }

    private void OnDisable()
    {
        ResetData();
    }

    void SetShotDataFromSensor(float ballspeed, float launchAngle, float sideAngle, float backSpin, float sidespin)
    {
       
        // All values use one decimal place: 152.36 shows as "152.4".
        this.ballSpeed.text = ballspeed.ToString("0.0");
        shotAngle.text = launchAngle.ToString("0.0");
        this.sideAngle.text = sideAngle.ToString("0.0");
        this.backSpin.text = backSpin.ToString("0.0");
        this.sideSpin.text = sidespin.ToString("0.0");
       
    }

    void SetFlightInformation(float carry, float total, float apex)
    {
        // If the carry label is not assigned, both labels are looked up by GameObject name; only
        // carryDistance is checked.
        if (carryDistance == null)
        {
            carryDistance = GameObject.Find("Lbl_Carry").GetComponent<UILabel>();
            totalDistance = GameObject.Find("lbl_Total").GetComponent<UILabel>();
        }

        this.carryDistance.text = carry.ToString("0.0");
        this.totalDistance.text = total.ToString("0.0");

        UiShotRange.i.SetRange(total);
        UiShotCarryRange.i.SetRange(carry, apex);

        UiShotInfo.i.SetShotRange(total);
        UiShotInfo.i.SetCarryRange(carry);
    }

    private void Update()
    {
        if (Ball.Instance == null) return;

        if (Ball.bNewShotDataAvailable)
        {
            if (bResetShotData)
            {
                ResetData();
            }

            // Clearing the static flag means each new shot is read once here.
            Ball.bNewShotDataAvailable = false;

            SetShotDataFromSensor(Ball.Instance.GetShotSpeed(), Ball.Instance.GetShotLaunchAngle(),
                                Ball.Instance.GetShotSideAngle(), Ball.Instance.GetBackSpin(), Ball.Instance.GetSideSpin());

            bResetShotData = false;
        }

        if (Ball.Instance.IsMoving())
        {
            SetFlightInformation(Ball.Instance.carryDistance, Ball.Instance.TotalDistance, Ball.Instance.heightDistance);
        }
        else
        {
            // Once a shot with carry has stopped, the next sensor data first clears the previous
            // shot's numbers.
            if (bResetShotData == false
                && Ball.Instance.carryDistance > 0f)
            {
                bResetShotData = true;
            }
        }
    }

    void ResetData()
    {
        SetShotDataFromSensor(0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
        

        if (Ball.Instance != null)
        {
            // Writes 0 into Ball's own TotalDistance, not only into this display; carry and apex
            // keep their values.
            Ball.Instance.TotalDistance = 0f;

            SetFlightInformation(Ball.Instance.carryDistance, Ball.Instance.TotalDistance, Ball.Instance.heightDistance);
        }

    }
}
