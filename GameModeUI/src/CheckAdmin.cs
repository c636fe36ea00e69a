using UnityEngine;
using System.Security.Principal;
using System.Diagnostics;

/// <summary>
/// On startup, makes sure the game runs with administrator rights; if not, it starts a new elevated
/// copy and quits this one.
/// </summary>
public class CheckAdmin : MonoBehaviour
{
    void Awake()
    {
        if (!IsAdministrator())
        {
            UnityEngine.Debug.Log("관리자 권한이 아닙니다. 관리자 권한으로 재실행합니다.");
            // The relaunch quits this process even if elevation is refused, so the game never goes
            // on without administrator rights.
            RelaunchAsAdmin();
        }
        else
        {
            UnityEngine.Debug.Log("관리자 권한으로 정상 실행되었습니다.");
        }
    }

    // 현재 관리자 권한으로 실행 중인지 3줄로 체크
    bool IsAdministrator()
    {
        // WindowsIdentity works only on Windows, so this check assumes a Windows build.
        WindowsIdentity identity = WindowsIdentity.GetCurrent();
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    // 관리자 권한(UAC)으로 자기 자신을 재실행 후 종료
    void RelaunchAsAdmin()
    {
        // 1. 실행 설정 세팅
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.UseShellExecute = true; // runas 하려면 셸 실행 모드 켜야 함
        // Keeps the same working directory, so relative paths resolve the same way in the new
        // process.
        startInfo.WorkingDirectory = System.Environment.CurrentDirectory;

        // 2. 현재 유니티 실행 파일 경로
        startInfo.FileName = Process.GetCurrentProcess().MainModule.FileName;

        // 3. runas 로 관리자 권한 요청
        startInfo.Verb = "runas";

        // 4. 새 관리자 권한 프로세스 실행
        try
        {
            // Process.Start throws if elevation fails or is declined. This is caught and logged
            // before the quit below.
            Process.Start(startInfo);
        }
        catch (System.Exception e)
        {
            // 사용자가 UAC 팝업에서 '아니요(N)'를 누르면 오류 발생
            UnityEngine.Debug.LogError("사용자가 관리자 권한 실행을 취소했습니다: " + e.Message);
        }

        // 5. 현재 (권한 없는) 프로세스 종료
        Application.Quit();
    }
}
