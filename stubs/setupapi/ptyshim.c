/*
 * LD_PRELOAD shim for the settings program under Mono: Mono's SerialPort sets the modem lines
 * (RTS/DTR) with ioctls that a pseudo-terminal refuses, so SerialPort.Open fails on the headset
 * stand-in's terminal. On a terminal, this lets those four ioctls succeed (TIOCMGET reads no lines).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == NULL) real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result < 0 && isatty(fd)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET) *(int *)argument = 0;
        return 0;
    }
    return result;
}
