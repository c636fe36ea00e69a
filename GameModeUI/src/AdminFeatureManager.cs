/*
 * Lets an operator open an admin login window with Left Shift plus F2. After a successful login it
 * reloads the "2.Strokes" scene and asks that scene's SceneLoader to load the map scene. Start
 * wires the login window's success, failure and close callbacks to this component, and the static
 * adminTask records which action a later success should run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdminFeatureManager : MonoBehaviour
{
    public enum ADMIN_TASK { GAMESTART, GAMELOAD, NONE };
    public static ADMIN_TASK adminTask = ADMIN_TASK.NONE;
    public GameObject WarningObject;


    private void Start()
    {
        AdminLogin login = GUIManager.Instance.GetUI< AdminLogin >( );
        login.SetLoginSuccessCallback( OnLogingSuccess );
        login.SetLoginFailureCallback( OnLoginFailure );
        login.SetLoginWindowCloseCallback( CloseLoginWindow );

        adminTask = ADMIN_TASK.NONE;
    }

    private void Update()
    {
        if ((Input.GetKey( KeyCode.LeftShift ) ) && ( Input.GetKeyDown( KeyCode.F2 ) ) )
        {
            GUIManager.Instance.ShowUI< AdminLogin >( );
            // OnLogingSuccess acts only on GAMELOAD, so this assignment is what makes a later
            // successful login load the game.
            adminTask = ADMIN_TASK.GAMELOAD;
            GUIManager.Instance.GetUI< AdminLogin >().HideJalviTixMessage();
        }
    }
    

    void OnLogingSuccess()
    {
        if(adminTask == ADMIN_TASK.GAMELOAD)
        {
            LoadGame();
            CloseLoginWindow();
        }
    }

    void OnLoginFailure()
    {
        WarningObject.GetComponent<UILabel>().text = "잘못된 비밀번호입니다.";
    }

    void CloseLoginWindow()
    {
        GUIManager.Instance.HideUI<AdminLogin>();
        WarningObject.GetComponent<UILabel>().text = "비밀번호를 입력해 주세요.";
    }

    void LoadGame()
    {
        // The handler is added before loading so that it sees this load, and AfterLoadedScene
        // removes itself so that later scene loads don't call it again.
        SceneManager.sceneLoaded += AfterLoadedScene;
        SceneManager.LoadScene( "2.Strokes" );
    }

    void AfterLoadedScene( Scene scene, LoadSceneMode mode )
    {
        SceneManager.sceneLoaded -= AfterLoadedScene;

        SceneLoader sceneLoader = FindObjectOfType< SceneLoader >( );
        if ( sceneLoader != null )
        {
            sceneLoader.LoadMapScene( );
        }
    }
}
