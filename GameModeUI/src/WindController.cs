/*
 * Builds a wind vector for each hole of the loaded course and applies a chosen hole's wind to the
 * ball and the scene's WindZone. Initialize must run after CCInfo has loaded, because it reads the
 * wind speed, angle, type and hole count from CCInfo's shared instance. With no WindZone every
 * hole gets zero wind; otherwise each hole gets the base wind rotated and scaled at random within
 * limits set by the wind type.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindController : Singleton<WindController>
{
	const float weakDirAngle = 3f;
	const float normalDirAngle = 8f;
	const float strongDirAngle = 15f;

	Vector3 worldWind;
	/// <summary>
	/// Keyed from 1 to the hole count; for a missing key the getters log an error and return zero.
	/// </summary>
	Dictionary<int, Vector3> holeWinds;

	Define.WindType windType;
	WindZone windZone;

	protected override void Init()
	{
	}

	protected override void Destructor()
	{

	}

	public void Initialize ()
	{
		windZone = GameObject.FindObjectOfType<WindZone>();
        windType = CCInfo.Instance.windType;

		holeWinds = new Dictionary<int, Vector3>();
		if(windZone == null)
		{
			worldWind = Vector3.zero;
            for (int hole = 1; hole <= CCInfo.Instance.TheNumberOfHole; ++hole)
			{
                holeWinds.Add(hole, Vector3.zero);
			}
		}
		else
		{
			windZone.mode = WindZoneMode.Directional;
			worldWind = GetWind(CCInfo.Instance.windSpeed, CCInfo.Instance.windAngle);

            for (int hole = 1; hole <= CCInfo.Instance.TheNumberOfHole; ++hole)
			{
                holeWinds.Add(hole, GetHoleWind(CCInfo.Instance.windType, worldWind));
			}
		}
	}

	/// <summary>
	/// Example for Normal: the direction turns by up to 8 degrees either way about the up axis, and
	/// the length is scaled by a factor between 0.9 and 1.1, so a wind of length 10 ends between 9
	/// and 11. None leaves the wind unchanged, and any unlisted type uses the Strong limits.
	/// </summary>
	Vector3 GetHoleWind(Define.WindType windType, Vector3 baseWind)
	{
		Quaternion rot;
		float mag = baseWind.magnitude;
		float ratio;

		switch(windType)
		{
		case Define.WindType.None:
			rot = Quaternion.identity;
			ratio = 0f;
			break;
		case Define.WindType.Weak:
			rot = Quaternion.AngleAxis(UnityEngine.Random.Range(-weakDirAngle, weakDirAngle), Vector3.up);
			ratio = 0.05f;
			break;
		case Define.WindType.Normal:
			rot = Quaternion.AngleAxis(UnityEngine.Random.Range(-normalDirAngle, normalDirAngle), Vector3.up);
			ratio = 0.1f;
			break;
		case Define.WindType.Strong:
		default:
			rot = Quaternion.AngleAxis(UnityEngine.Random.Range(-strongDirAngle, strongDirAngle), Vector3.up);
			ratio = 0.2f;
			break;
		}
		
		ratio = Random.Range(-ratio, ratio);
		
		baseWind = rot * baseWind;
		baseWind = baseWind.normalized * mag * (1f + ratio);

		return baseWind;
	}

	void SetWind(int hole, float speed, float angle)
	{
		if(!holeWinds.ContainsKey(hole)) holeWinds.Add(hole, Vector3.zero);
		holeWinds[hole] = GetWind(speed, angle);
	}

	Vector3 GetWind(float speed, float angle)
	{
		// Angle 0 points along +Z and positive angles turn clockwise seen from above, so speed 5
		// at angle 90 gives (5, 0, 0).
		Vector3 wind = Quaternion.AngleAxis(angle, Vector3.up) * (Vector3.forward * speed);
		return wind;
	}

	float GetWindAngle(int hole)
	{
		if(holeWinds.ContainsKey(hole))
		{
			// Vector3.Angle gives an unsigned value from 0 to 180, so winds at 90 and 270 both
			// report 90.
			return Vector3.Angle(Vector3.forward, holeWinds[hole]);
		}

		Debug.LogError("something is wrong : no wind in " + hole + " hole");
		return 0f;
	}

	float GetWindSpeed(int hole)
	{
		if (holeWinds.ContainsKey(hole))
		{
			return holeWinds[hole].magnitude;
		}

		Debug.LogError("something is wrong : no wind in " + hole + " hole");
		return 0f;
	}

	public Vector3 GetWind(int hole)
	{
		if (holeWinds.ContainsKey(hole))
		{
			return holeWinds[hole];
		}

		Debug.LogError("something is wrong : no wind in " + hole + " hole");
		return Vector3.zero;
	}

	public void UpdateWind(int hole)
	{
		if(windZone != null)
		{
			Vector3 wind = GetWind(hole);
            Ball.Instance.windData = wind;
            // Example: a magnitude of 8 gives 0.4, and anything from 20 up is capped at 1.
            windZone.windMain = Mathf.Min(wind.magnitude * 0.05f, 1f);
            switch(windType)
			{
			case Define.WindType.None:
				windZone.windTurbulence = 0;
				windZone.windPulseFrequency = 0;
				windZone.windPulseMagnitude = 0;
				break;
			case Define.WindType.Weak:
				windZone.windTurbulence = 0.05f;
				windZone.windPulseFrequency = 0.1f;
				windZone.windPulseMagnitude = 0.2f;
				break;
			case Define.WindType.Normal:
				windZone.windTurbulence = 0.1f;
				windZone.windPulseFrequency = 0.2f;
				windZone.windPulseMagnitude = 0.4f;
				break;
			case Define.WindType.Strong:
				windZone.windTurbulence = 0.2f;
				windZone.windPulseFrequency = 0.3f;
				windZone.windPulseMagnitude = 0.6f;
				break;
			}
		}
	}
}
