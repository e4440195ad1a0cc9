/*
 * Part of the device stand-in (see synth_standin.py): an LD_PRELOAD library that lets Mono's
 * SerialPort open a pseudo-terminal. SerialPort.Open sets DTR and RTS, which a pty refuses
 * ("Inappropriate ioctl for device"); here the modem-line ioctls succeed on a pty, TIOCMGET
 * reporting no lines set. Every other call goes to the C library's ioctl unchanged.
 * Build: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && (request == TIOCMGET || request == TIOCMSET ||
			     request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return result;
}
