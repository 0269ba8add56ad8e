/* Part of the stand-in for the PEX interface (stubs/), used for runs and tests over a serial line:
 * socat gives a pty as the serial device, and Mono's SerialPort sets the modem lines, which a pty
 * refuses (ENOTTY, "Inappropriate ioctl for device"). Loaded with LD_PRELOAD, this wraps ioctl so
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC succeed on a terminal that refuses them (TIOCMGET reports
 * DTR, RTS, CTS, DSR and CD on); every other call goes to the real ioctl unchanged.
 * Build: gcc -shared -fPIC -o stubs/libptymodem.so stubs/pty_modem.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/libptymodem.so mono ... */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && isatty(fd)) {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return result;
}
