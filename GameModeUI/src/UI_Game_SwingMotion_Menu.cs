/*
 * Switches the pause, play and close button sprites among their normal, hover and down names as
 * pointer events arrive. Clicking close also hides this menu through GUIManager.
 */
using UnityEngine;

public class UI_Game_SwingMotion_Menu : IGUI
{
	public Material SwingVideoMeshMat;
	public UISprite Pause_Img;
	public UISprite Play_Img;
	public UISprite Close_Img;

	// Use this for initialization
	void Start()
	{

	}

	public void Game_SwingMotion_Menu_Pause_OnClick()
	{
		// Click, press and release all leave the down sprite; only the out event restores the
		// normal sprite.
		Pause_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Pause_OnOver()
	{
		Pause_Img.spriteName = "button_hover";
	}

	public void Game_SwingMotion_Menu_Pause_OnOut()
	{
		Pause_Img.spriteName = "button_normal";
	}

	public void Game_SwingMotion_Menu_Pause_OnPress()
	{
		Pause_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Pause_OnRelease()
	{
		Pause_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Play_OnClick()
	{
		Play_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Play_OnOver()
	{
		Play_Img.spriteName = "button_hover";
	}

	public void Game_SwingMotion_Menu_Play_OnOut()
	{
		Play_Img.spriteName = "button_normal";
	}

	public void Game_SwingMotion_Menu_Play_OnPress()
	{
		Play_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Play_OnRelease()
	{
		Play_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Close_OnClick()
	{
		// The menu is hidden first, and the close sprite is then set to down on the hidden object.
		GUIManager.Instance.HideUI<UI_Game_SwingMotion_Menu>();
		Close_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Close_OnOver()
	{
		Close_Img.spriteName = "button_hover";
	}

	public void Game_SwingMotion_Menu_Close_OnOut()
	{
		Close_Img.spriteName = "button_normal";
	}

	public void Game_SwingMotion_Menu_Close_OnPress()
	{
		Close_Img.spriteName = "button_down";
	}

	public void Game_SwingMotion_Menu_Close_OnRelease()
	{
		Close_Img.spriteName = "button_down";
	}

	// Update is called once per frame
	void Update()
	{
	}

    private void OnDestroy ()
    {
    }

    private void ApplyMapping(Texture texture)
	{
		if (SwingVideoMeshMat != null)
		{
			SwingVideoMeshMat.mainTexture = texture;
		}
	}
}
