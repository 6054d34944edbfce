/* Stand-in for coredll.dll, the Windows CE system library, for the calls the program makes
 * (BradaTia.OS.Core, NetworkClass). Built as libcoredll.so and mapped to "coredll.dll" by
 * BradaTia.dll.config. It never reboots or changes this machine: calls that would act on the
 * system (reboot, clock, user) are recorded as a line in coredll.log in the working folder.
 * GetActiveWindow answers from the program's X display (Xlib): the window manager's active
 * top-level (the root's _NET_ACTIVE_WINDOW) is Mono's frame of a form, whose child window is the
 * form's Handle; 0 when no window is active. */
#include <stdio.h>
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

static void record(const char *what, unsigned long value)
{
	FILE *log = fopen("coredll.log", "a");
	if (log) {
		fprintf(log, "%s 0x%lX\n", what, value);
		fclose(log);
	}
}

void *GetDC(void *hwnd) { return (void *)1; }
int ReleaseDC(void *hwnd, void *dc) { return 1; }
int BitBlt(void *dst, int x, int y, int w, int h, void *src, int xs, int ys, uint32_t rop) { return 1; }
int GetLastError(void) { return 0; }

void *GetActiveWindow(void)
{
	static Display *display;
	Window active = 0, root, parent, *children = NULL;
	Atom type;
	int format;
	unsigned long count, left;
	unsigned char *data = NULL;
	unsigned int n = 0;

	if (!display && !(display = XOpenDisplay(NULL)))
		return (void *)0;
	if (XGetWindowProperty(display, DefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", False),
			0, 1, False, XA_WINDOW, &type, &format, &count, &left, &data) == Success && data) {
		if (count == 1)
			active = *(Window *)data;
		XFree(data);
	}
	if (active && XQueryTree(display, active, &root, &parent, &children, &n) && n > 0)
		active = children[0];
	if (children)
		XFree(children);
	return (void *)active;
}

void *FindWindow(const char *cls, const char *title) { return (void *)0; }

int NTLMSetUserInfo(const char *user, const char *password)
{
	record("NTLMSetUserInfo", 0);
	return 1;
}

int SetLocalTime(const uint16_t *systemtime)
{
	record("SetLocalTime", systemtime[0]);
	return 1;
}

int KernelIoControl(int32_t code, void *in, int32_t inSize, void *out, int32_t outSize, int32_t *returned)
{
	record("KernelIoControl", (uint32_t)code);
	if (returned) *returned = 0;
	return 1;
}

/* NDIS device calls of NetworkClass: there is no adapter to rebind. */
int CreateFile(const char *name, uint32_t access, uint32_t share, void *security, uint32_t creation, uint32_t flags, void *templ) { return -1; }
int DeviceIoControl(int dev, uint32_t code, void *in, uint32_t inSize, void *out, uint32_t outSize, uint32_t *returned, void *overlapped) { return 0; }
int CloseHandle(int handle) { return 1; }
