/* Stand-in for the Windows user32 calls the program makes: finding a window by name and posting it messages. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Windows that exist are named in STANDIN_WINDOWS (comma-separated titles or classes); the handle of
 * the n-th name is n (1-based), and 0 means no window. */
static intptr_t window_handle(const char *cls, const char *title)
{
    const char *list = getenv("STANDIN_WINDOWS");
    if (!list || !*list || (!cls && !title))
        return 0;
    intptr_t n = 1;
    for (const char *p = list;; n++) {
        size_t len = strcspn(p, ",");
        if ((!cls || (strlen(cls) == len && !strncmp(p, cls, len))) &&
            (!title || (strlen(title) == len && !strncmp(p, title, len))))
            return n;
        if (!p[len])
            return 0;
        p += len + 1;
    }
}

static int window_count(void)
{
    const char *list = getenv("STANDIN_WINDOWS");
    int n = list && *list ? 1 : 0;
    for (; list && *list; list++)
        n += *list == ',';
    return n;
}

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return (void *)window_handle(lpClassName, lpWindowName);
}

#define KEPT 8
static struct { unsigned msg; int wParam, lParam; } kept[KEPT];
static int posted;

/* Delivers to a live window only: logs "hwnd msg wParam lParam" to STANDIN_USER32_LOG and keeps it. */
int PostMessage(void *hWnd, unsigned Msg, int wParam, int lParam)
{
    intptr_t h = (intptr_t)hWnd;
    if (h < 1 || h > window_count())
        return 0;
    const char *path = getenv("STANDIN_USER32_LOG");
    FILE *f = path && *path ? fopen(path, "a") : NULL;
    if (f) {
        fprintf(f, "%ld %u %d %d\n", (long)h, Msg, wParam, lParam);
        fclose(f);
    }
    kept[posted % KEPT].msg = Msg;
    kept[posted % KEPT].wParam = wParam;
    kept[posted % KEPT].lParam = lParam;
    posted++;
    return 1;
}

/* Test-only: the back-th most recent delivered message (0 = last) of the last 8; 1 if there is one. */
int StandIn_User32_Message(int back, unsigned *msg, int *wParam, int *lParam)
{
    if (back < 0 || back >= KEPT || back >= posted)
        return 0;
    int i = (posted - 1 - back) % KEPT;
    *msg = kept[i].msg;
    *wParam = kept[i].wParam;
    *lParam = kept[i].lParam;
    return 1;
}

/* Test-only: the last delivered message; 1 if there is one. */
int StandIn_User32_LastMessage(unsigned *msg, int *wParam, int *lParam)
{
    return StandIn_User32_Message(0, msg, wParam, lParam);
}
