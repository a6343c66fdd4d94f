/* Stand-in for a game's launcher, dialog or game window, for automated_launch's tests and start.
   Copied under the process name a job waits for (Fallout4Launcher, Fallout4, Blacklist_DX11_game, ...):
     NAME TITLE full|normal [BUTTON X Y [COMMAND ARG...]]
   shows a top-level window with that title, full screen or 800x600 at (100, 50), and optionally a
   child button (its text as window name, class "Button") centered at (X, Y) of the window.
   A click on the button starts COMMAND and ends the window. */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

extern char **environ;

static void set_name(Display *d, Window w, const char *name, const char *class_name)
{
    XClassHint hint = { (char *) name, (char *) class_name };
    XChangeProperty(d, w, XA_WM_NAME, XInternAtom(d, "UTF8_STRING", False), 8, PropModeReplace,
                    (const unsigned char *) name, (int) strlen(name));
    XSetClassHint(d, w, &hint);
}

int main(int argc, char **argv)
{
    if (argc < 3) {
        fprintf(stderr, "usage: %s TITLE full|normal [BUTTON X Y [COMMAND ARG...]]\n", argv[0]);
        return 2;
    }
    Display *d = XOpenDisplay(NULL);
    if (!d) {
        fprintf(stderr, "%s: no X display\n", argv[0]);
        return 1;
    }
    int screen = DefaultScreen(d);
    int full = !strcmp(argv[2], "full");
    Window w = XCreateSimpleWindow(d, RootWindow(d, screen), full ? 0 : 100, full ? 0 : 50,
                                   full ? DisplayWidth(d, screen) : 800, full ? DisplayHeight(d, screen) : 600,
                                   0, 0, WhitePixel(d, screen));
    const char *name = strrchr(argv[0], '/') ? strrchr(argv[0], '/') + 1 : argv[0];
    set_name(d, w, argv[1], name);
    long pid = getpid();
    XChangeProperty(d, w, XInternAtom(d, "_NET_WM_PID", False), XA_CARDINAL, 32, PropModeReplace,
                    (unsigned char *) &pid, 1);

    Window button = 0;
    if (argc >= 6) {
        button = XCreateSimpleWindow(d, w, atoi(argv[4]) - 20, atoi(argv[5]) - 10, 40, 20, 0, 0,
                                     BlackPixel(d, screen));
        set_name(d, button, argv[3], "Button");
        XSelectInput(d, button, ButtonReleaseMask);
    }
    XMapSubwindows(d, w);
    XMapWindow(d, w);
    XFlush(d);

    for (;;) {
        XEvent e;
        XNextEvent(d, &e);
        if (e.type == ButtonRelease && e.xbutton.window == button) {
            pid_t child;
            if (argc > 6 && posix_spawnp(&child, argv[6], NULL, NULL, argv + 6, environ) != 0)
                fprintf(stderr, "%s: can't start %s\n", name, argv[6]);
            XCloseDisplay(d);
            return 0;
        }
    }
}
