/* Stand-in for GetKeyState from Windows' user32.dll, which Genesis's Room Setter (formSetter) imports
   to see whether Shift is held. Mono has no such entry point; this answers VK_SHIFT from the X
   server's keyboard state (any other key reads as up). The Genesis build compiles it beside
   Genesis.exe as libuser32.so, and Genesis.exe.config maps user32.dll to it. */
#include <X11/Xlib.h>
#include <X11/keysym.h>

static int down(Display *d, char *keys, KeySym s)
{
	KeyCode k = XKeysymToKeycode(d, s);
	return k != 0 && (keys[k / 8] >> (k % 8) & 1);
}

short GetKeyState(int vk)
{
	char keys[32];
	short state = 0;
	Display *d;
	if (vk != 0x10 || !(d = XOpenDisplay(NULL)))
		return 0;
	XQueryKeymap(d, keys);
	if (down(d, keys, XK_Shift_L) || down(d, keys, XK_Shift_R))
		state = (short)0x8000;
	XCloseDisplay(d);
	return state;
}
