using UnityEngine;

public class UI_Game_SwingMotion : IGUI {
	public Material SwingVideoMeshMat;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {


	}

	/// <summary>
	/// A null material is skipped.
	/// </summary>
	private void ApplyMapping(Texture texture)
	{
		if (SwingVideoMeshMat != null)
		{
			SwingVideoMeshMat.mainTexture = texture;
		}
	}

}
