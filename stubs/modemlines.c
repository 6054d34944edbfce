/* Stand-in for the modem lines of a real serial port (LD_PRELOAD library).
 * The devices of this program are socat pty pairs (stubs/ptys.sh). Mono's SerialPort.Open
 * sets DTR/RTS with ioctls that a pty refuses ("Inappropriate ioctl for device"); this
 * library lets the modem-line ioctls succeed on such a file and passes every other call on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int rc;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	rc = real_ioctl(fd, request, arg);
	if (rc < 0 && (errno == ENOTTY || errno == EINVAL) &&
	    (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;
		errno = 0;
		return 0;
	}
	return rc;
}
