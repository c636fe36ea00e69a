/*
 * Drives the secret-mode screen. It keeps a 1024-wide render texture into which SetProjectorImage
 * copies a horizontally offset slice of an incoming texture, and it toggles the in-game or putting
 * widgets as secret mode turns on or off. The offset comes from the settings and is recomputed on
 * each setting-change event, and the loading-end event re-applies the widget state. The last
 * awakened instance is reachable through the static i. SetActive notifies ChangeSecretMode only
 * when the active state actually changes.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;
using BRAVATIA.Event;


public class SecretModeUI : UiRoot
{
	public UITexture uiProjectorTex;
	Texture texBackBuffer;

	public GameObject inGame;
	public GameObject inGamePutting;

	public static SecretModeUI i;
	public static int sideMovePosX;
	protected override void Awake()
	{
		ui = UI.SecretMode;
		base.Awake ();
		i = this;
		texBackBuffer = null;
		// Each handler is removed before being registered, the same pair that OnDestroy removes.
		EventManager.Remove( EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange );
		EventManager.Register( EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange );
		EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
		EventManager.Register(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
	}
	protected override void Start()
	{
		// Runs the setting handler once with no arguments to compute the offset and create the
		// buffer, then starts hidden.
		Event_VSE_SettingDataChange( null );
		gameObject.SetActive( false );
	}

	public void UpdateSecretModePos()
	{
		
	}

	private void OnEnable()
	{
		// The regular GUI is shown only while secret mode is off.
		GUIManager.Instance.ShowGUI(!VSE_Setting.i.GetSecretMode());
	}

	private void OnDisable()
	{
	}

	private void OnDestroy()
	{
		i = null;
		Destroy( texBackBuffer );
		EventManager.Remove( EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange );
		EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
	}


	public void Event_VSE_SettingDataChange(object[] args)
	{
		if (VSE_Setting.i == null || VSE_Setting.i.vse_data == null)
		{
			sideMovePosX = 0;
		}
		else
		{
			sideMovePosX	= VSE_Setting.i.GetScreenMoveLength();
		}
		// Only a negative move length produces an offset: it is doubled and made positive, so -10
		// gives 20. Zero or a positive length gives 0.
		if(sideMovePosX >= 0)
		{
			sideMovePosX	= 0;
		}
		else
		{
			sideMovePosX	*= -2;
		}

		if (null == texBackBuffer)
		{
			// Created only once; later setting changes only update the offset.
			texBackBuffer	= new RenderTexture(1024, Define.ScreenRenderTextureHeight, 32, Define.ScreenRenderTextureFormat);
		}
	}

	public void Event_EndLoadingSceneStroke(object[] args)
	{
		SetActiveInGameUi(VSE_Setting.i.bSecretMode);
	}

	public override void SetActive(bool active)
	{
		// Becomes active only when secret mode is on and activation is requested; every other call
		// deactivates.
		if (VSE_Setting.i.GetSecretMode() && active)
		{
			if (false == gameObject.activeSelf)
			{
				SetActiveInGameUi(true);
				EventManager.Notify(EventEnum.ChangeSecretMode);
			}
			base.SetActive(true);
			switch (UiModeSelect.i.mode)
			{
				case UiModeSelect.MODE.DravingRange: break;
				case UiModeSelect.MODE.GreenAttack: break;
				case UiModeSelect.MODE.CoursTeeShot: break;
				case UiModeSelect.MODE.Course: break;
				case UiModeSelect.MODE.Putting: break;
				case UiModeSelect.MODE.Pro: break;
				case UiModeSelect.MODE.FieldTraining: break;
				default: break;
			}
		}
		else
		{
			if (gameObject.activeSelf)
			{
				SetActiveInGameUi(false);
				EventManager.Notify(EventEnum.ChangeSecretMode);
			}
			base.SetActive(false);
		}
	}


	public void SetProjectorImage(Texture texture)
	{
		// Copies a 1024 by ScreenRenderTextureHeight block from mip 0 of the source, starting at x
		// = sideMovePosX, to the buffer's origin. The source must therefore be at least
		// sideMovePosX + 1024 pixels wide.
		Graphics.CopyTexture(texture, 0, 0, sideMovePosX, 0, 1024, Define.ScreenRenderTextureHeight, texBackBuffer, 0, 0, 0, 0);
		uiProjectorTex.mainTexture = texBackBuffer;
	}

	public void SetActiveInGameUi(bool active)
	{
		inGame.SetActive(active);
		// Putting mode swaps which root is shown: inGame is turned off and inGamePutting takes the
		// requested state. Other modes leave inGamePutting off.
		inGamePutting.SetActive(false);
		switch (UiModeSelect.i.mode)
		{
			case UiModeSelect.MODE.DravingRange: break;
			case UiModeSelect.MODE.GreenAttack: break;
			case UiModeSelect.MODE.CoursTeeShot: break;
			case UiModeSelect.MODE.Course: break;
			case UiModeSelect.MODE.Putting:
				{
					inGame.SetActive(false);
					inGamePutting.SetActive(active);
				}
				break;
			case UiModeSelect.MODE.Pro: break;
			case UiModeSelect.MODE.FieldTraining: break;
			default: break;
		}
		return;
	}
}
