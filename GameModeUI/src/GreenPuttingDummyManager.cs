using UnityEngine;
using System.Collections.Generic;
using static Define;
/// <summary>
/// Works out the ground type under the putting spots. Setup runs only in putting mode.
/// </summary>
public class GreenPuttingDummyManager : MonoBehaviour {

    public static GreenPuttingDummyManager i = null;
    public List<GreenPuttingDummyRoot> rootGreenPuttingDummy = new List<GreenPuttingDummyRoot>();

	#region MEMBER_VARIABLES
	Terrain cTerrain;
	TerrainData cTerrainData;
	Vector3 vTerrainPos;

    public int green_count;
	#endregion

	void Awake()
	{
		i = this;

        // i is set before the mode check, so other modes can still reach this instance.
        if (NewUIModeSelect.I.mode != NewUIModeSelect.MODE.Putting)
        {
            return;
        }

		SetTerrain();


        green_count = 0;

        for (int i = 0; i < rootGreenPuttingDummy.Count; ++i )
        {
            if (null != rootGreenPuttingDummy[i])
            {
                green_count ++;
                rootGreenPuttingDummy[i].SetDummyGreenAttribute();
            }
        }

        // The maximum range is taken only from the first root, and this throws if the list is
        // empty.
        UiPuttingSetting.i.SetMaxRange(rootGreenPuttingDummy[0].GetMaxRange() );



	}

    void Start()
    {
        if (NewUIModeSelect.I.mode != NewUIModeSelect.MODE.Putting)
        {
            gameObject.SetActive( false );
        }
    }

	void SetTerrain()
	{
		if (cTerrain == null)
		{
			if (Terrain.activeTerrains.Length > 0)
			{
				cTerrain = Terrain.activeTerrains[0];
                // A first terrain whose name marks it as far or y0 is skipped for the second,
                // which assumes a second terrain exists.
                if (cTerrain.name.Contains("_far") || cTerrain.name.Contains("_Far") || cTerrain.name.Contains("_y0") )
                {
                    cTerrain = Terrain.activeTerrains[1];
                }
				cTerrainData = cTerrain.terrainData;
				vTerrainPos = cTerrain.transform.position;				
			}
		}
	}

    Define.GroundAttributes GetObjectAttribute(string objectName)
    {
        // Any name containing "GRN_" counts as green. Every other name is reported as TeeHead.
        if (objectName.Contains("GRN_"))
            return GroundAttributes.green;

        else
            return GroundAttributes.TeeHead;
    }

	#region Get Texture Data
	/// <summary>
	/// Returns an array containing the relative mix of textures
	/// on the main terrain at this world position.
	/// The number of values in the array will equal the number
	/// of textures added to the terrain.
	/// </summary>
	public float[] GetTextureMix(Vector3 worldPos)
	{
		if (cTerrain == null)
		{
			cTerrain = Terrain.activeTerrains[0];
            if (cTerrain.name.Contains("_far") || cTerrain.name.Contains("_Far") ||  cTerrain.name.Contains("_y0") )
            {
                cTerrain = Terrain.activeTerrains[1];
            }
                Debug.Log("...... " + cTerrain.name);
			cTerrainData = cTerrain.terrainData;
			vTerrainPos = cTerrain.transform.position;
		}

		// calculate which splat map cell the worldPos falls within (ignoring y)
		int mapX = (int)(((worldPos.x - vTerrainPos.x) / cTerrainData.size.x) * cTerrainData.alphamapWidth);
		int mapZ = (int)(((worldPos.z - vTerrainPos.z) / cTerrainData.size.z) * cTerrainData.alphamapHeight);

		// get the splat data for this cell as a 1x1xN 3d array (where N = number of textures)
		float[,,] splatmapData = cTerrainData.GetAlphamaps(mapX, mapZ, 1, 1);
		
		// extract the 3D array data to a 1D array:
		float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

		for (int n = 0; n < cellMix.Length; n++) 
		{
			cellMix[n] = splatmapData[0, 0, n];
		}

		return cellMix;
	}

	/// <summary>
	/// Returns the index of the most dominant texture
	/// on the main terrain at this world position.
	/// </summary>
	public int GetMainTexture(Vector3 worldPos)
	{
		float[] mix = GetTextureMix(worldPos);

		// On ties the lowest index wins. When every weight is zero, the result is 0.
		float maxMix = 0;
		int maxIndex = 0;

		// loop through each mix value and find the maximum
		for (int n = 0; n < mix.Length; n++)
		{
			if (mix[n] > maxMix)
			{
				maxIndex = n;
				maxMix = mix[n];
			}
		}

		return maxIndex;
	}
	#endregion 

	#region Get Terrain Attribute

	/// <summary>
	/// Returns the attributes of the terrain texture
	/// </summary>
	public Define.GroundAttributes GetTerrainTextureType(Vector3 pos)
	{
		int textureIndex = GetMainTexture(pos);

        if( null != cTerrainData.terrainLayers[textureIndex].diffuseTexture )
        {
            return GetObjectAttribute( cTerrainData.terrainLayers[textureIndex].diffuseTexture.name );
        }

        return Define.GroundAttributes.TeeHead;
	}

	public Define.GroundAttributes GetGreenAttribute(RaycastHit hit)
	{
		// Only an object named exactly "terrain" (in any letter case) is checked by texture. Every
		// other object is judged by its own name.
		if (hit.transform.name.ToLower() == "terrain")
		{

			return GetTerrainTextureType(hit.point);
		}
        else
        {
            return GetObjectAttribute( hit.transform.name );
        }
	}
	#endregion

}
