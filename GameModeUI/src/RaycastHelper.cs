/*
 * Debug helper for probing the ground under this object. Pressing N casts a ray straight down from
 * height 1000 at the object's X and Z and logs the collider's name and its physics material name.
 * In the editor, OnDrawGizmos runs Check3, which sphere-casts downward on the Default layer only
 * when the object has moved. It keeps the hits and draws them as coloured spheres joined by lines.
 * Private helpers read terrain splat weights at a world point, pick the strongest layer, and build
 * a slash-separated transform path.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaycastHelper : MonoBehaviour
{
    Vector3 nowPos = Vector3.zero;
    /// <summary>
    /// Hits from the latest cast that found anything; Check1 and Check3 both fill and draw it.
    /// </summary>
    List<RaycastHit> rayhit = new List<RaycastHit>();

    RaycastHit hit;
    Terrain cTerrain;
    TerrainData cTerrainData;
    Vector3 vTerrainPos;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            Hit();
        }
    }

    private void Hit()
    {
        Vector3 newPos = transform.position;
        // A fixed start height lets the ray begin above the ground regardless of the object's own
        // height.
        newPos.y = 1000;
        if (Physics.Raycast(newPos, Vector3.down, out hit))
        {
            Debug.LogError(hit.collider.name);
            Debug.LogError(hit.collider.material.name);
        }
        else
        {
            Debug.LogError("Hit Noting");
        }
    }

    private string GetHistory(Transform mTran)
    {
        string history = "";
        // Prefixes each ancestor name: for Child under Root, history goes from "Child/" to
        // "Root/Child/", ending with a slash.
        for(Transform tran = mTran; tran != null; tran = tran.parent)
        {
            history = tran.name + "/" + history;
        }
        return history;
        
    }

    private int GetMainTexture(Vector3 worldPos)
    {
        float[] mix = GetTextureMix(worldPos);

        // Starting at 0 means all-zero weights return index 0, and ties keep the earlier layer.
        float maxMix = 0;
        int maxIndex = 0;
        
        for(int i=0; i<mix.Length; i++)
        {
            if(mix[i]>maxMix)
            {
                maxIndex = i;
                maxMix = mix[i];
            }
        }
        return maxIndex;
    }

    private float[] GetTextureMix(Vector3 worldPos)
    {
        // Takes the first active terrain unless its name marks it as a _far, _Far or _y0 tile, in
        // which case it takes the second.
        cTerrain = Terrain.activeTerrains[0];
        if(cTerrain.name.Contains("_far") || cTerrain.name.Contains("_Far") || cTerrain.name.Contains("_y0"))
        {
            cTerrain = Terrain.activeTerrains[1];
        }
        
        cTerrainData = cTerrain.terrainData;
        vTerrainPos = cTerrain.transform.position;
        
        // Maps the world offset to an alphamap cell; a terrain at x 0, 1000 wide, with
        // alphamapWidth 512, turns world x 250 into 0.25 * 512 = cell 128.
        int xMap = (int)(((worldPos.x - vTerrainPos.x) / cTerrainData.size.x) * cTerrainData.alphamapWidth);
        int xZap = (int)(((worldPos.z - vTerrainPos.z) / cTerrainData.size.z) * cTerrainData.alphamapHeight);

        float[,,] splatMapData = cTerrainData.GetAlphamaps(xMap, xZap, 1, 1);

        // A 1x1 read returns a [1,1,layers] array, so the upper bound of dimension 2 plus one
        // gives the layer count.
        float[] cellMix = new float[splatMapData.GetUpperBound(2) + 1];
        for(int i=0; i<cellMix.Length; i++)
        {
            cellMix[i] = splatMapData[0, 0, i];
        }

        return cellMix;
    }
    
    private void OnDrawGizmos()
    {
        Check3();
    }

    void Check1()
    {
        Vector3 pos = transform.position;

        if (nowPos != pos)
        {
            // A mask with only the Default layer's bit set.
            var layerMask = 1 << LayerMask.NameToLayer("Default");

            RaycastHit[] hitAll = Physics.RaycastAll(pos, Vector3.down, Mathf.Infinity, layerMask);

            // An empty result keeps the previous hits, so the drawing stays unchanged.
            if (hitAll.Length != 0)
            {
                rayhit.Clear();
                for (int i = 0, max = hitAll.Length; i < max; i++)
                {
                    rayhit.Add(hitAll[i]);
                }
            }

            nowPos = pos;
        }

        for (int i = 0, max = rayhit.Count; i < max; i++)
        {
            if (i != max - 1)
            {
                Gizmos.color = GetColor(i);
                Gizmos.DrawLine(rayhit[i].point, rayhit[i + 1].point);
            }

            Gizmos.DrawWireSphere(rayhit[i].point, 1f);
        }
    }

    void Check2()
    {
        Vector3 newPos = transform.position;
        newPos.y = 1000;
        // A 0.041-radius sphere cast from height 1000; the normal is drawn 10 units long at the
        // hit.
        if (Physics.SphereCast(newPos, 0.041f, Vector3.down, out hit))
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(hit.point, hit.point + (hit.normal * 10f));

            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(hit.point, 0.041f);
        }
    }

    void Check3()
    {
        Vector3 pos = transform.position;

        if (nowPos != pos)
        {
            var layerMask = 1 << LayerMask.NameToLayer("Default");

            // Same caching as Check1, but with a thin sphere cast, which can hit edges a
            // zero-width ray passes by.
            RaycastHit[] hitAll = Physics.SphereCastAll(pos, 0.041f, Vector3.down, Mathf.Infinity, layerMask);

            if (hitAll.Length != 0)
            {
                rayhit.Clear();
                for (int i = 0, max = hitAll.Length; i < max; i++)
                {
                    rayhit.Add(hitAll[i]);
                }
            }

            nowPos = pos;
        }

        for (int i = 0, max = rayhit.Count; i < max; i++)
        {
            // Colour is set before both the line and the sphere here, unlike in Check1.
            Gizmos.color = GetColor(i);

            if (i != max - 1)
            {   
                Gizmos.DrawLine(rayhit[i].point, rayhit[i + 1].point);
            }

            Gizmos.DrawWireSphere(rayhit[i].point, 1f);
        }
    }

    Color GetColor(int idx)
    {
        // Only the first four hits get distinct colours; every later index is drawn white.
        switch (idx)
        {
            case 0: return Color.red;
            case 1: return Color.blue;
            case 2: return Color.green;
            case 3: return Color.black;
        }

        return Color.white;
    }
}
