/* Stand-in for a serial port's modem-control lines (DTR, RTS, CTS, ...) on a pseudo-terminal.
 * A pty has no such lines, so TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail on it and Mono's SerialPort
 * cannot open it. Loaded with LD_PRELOAD, this keeps the lines' state per descriptor instead, so a
 * socat pty pair can play the serial device. Every other ioctl goes to the C library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == 0 || fd < 0 || fd >= 4096 || (errno != ENOTTY && errno != EINVAL) || !isatty(fd))
        return rc;
    int *bits = (int *)arg;
    switch (request) {
    case TIOCMGET: *bits = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; return 0;
    case TIOCMSET: lines[fd] = *bits; return 0;
    case TIOCMBIS: lines[fd] |= *bits; return 0;
    case TIOCMBIC: lines[fd] &= ~*bits; return 0;
    }
    return rc;
}
