/* Stand-in for the Windows kernel32 calls the program makes: the debugger output line goes to
 * standard error, and setting the DLL search folder is accepted. */
#include <stdio.h>

void OutputDebugString(const char *message)
{
    fprintf(stderr, "[OutputDebugString] %s\n", message ? message : "");
}

int SetDllDirectory(const char *path)
{
    (void)path;
    return 1;
}
