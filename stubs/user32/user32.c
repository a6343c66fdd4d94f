/* Stand-in for the Windows desktop's user32.dll: a plain libuser32.so over Xlib and XTest on the
   X display ($DISPLAY, Xvfb here), so that automated_launch's WindowOp and MouseOp run off Windows.
   It exports exactly the user32 functions that WindowOp and MouseOp declare; strings are UTF-8.
   HWND is the X window id, the top-level windows are the root window's children, a window's
   process is its _NET_WM_PID, caption and class are WM_NAME and WM_CLASS, and the mouse is XTest's.
   X has no thread input queues: a window's thread id is its process id, AttachThreadInput does nothing. */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/extensions/XTest.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
typedef int (*WNDENUMPROC)(Window, intptr_t);

#define WS_POPUP 0x80000000u
#define WS_VISIBLE 0x10000000u
#define WS_CLIPSIBLINGS 0x04000000u
#define WS_OVERLAPPEDWINDOW 0x00CF0000u
#define GWL_STYLE (-16)
#define BM_CLICK 0x00F5
#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define SW_HIDE 0

static Display *display;

/* A window that is gone is no reason to end the caller's process */
static int ignore_error(Display *d, XErrorEvent *e) { (void) d; (void) e; return 0; }

static Display *dpy(void)
{
    if (!display) {
        display = XOpenDisplay(NULL);
        XSetErrorHandler(ignore_error);
    }
    return display;
}

/* Children of a window, top of the stack first; free the result with XFree */
static Window *children(Window parent, unsigned int *count)
{
    Window root_ret, parent_ret, *list = NULL;
    *count = 0;
    if (!XQueryTree(dpy(), parent ? parent : DefaultRootWindow(dpy()), &root_ret, &parent_ret, &list, count))
        return NULL;
    for (unsigned int i = 0; i < *count / 2; i++) {
        Window w = list[i];
        list[i] = list[*count - 1 - i];
        list[*count - 1 - i] = w;
    }
    return list;
}

static BOOL attributes(Window w, XWindowAttributes *attr)
{
    return w && XGetWindowAttributes(dpy(), w, attr);
}

int GetWindowText(Window w, char *text, int max)
{
    XTextProperty prop;
    if (max <= 0) return 0;
    text[0] = 0;
    if (!w || !XGetWMName(dpy(), w, &prop)) return 0;
    int len = prop.nitems < (unsigned long) max ? (int) prop.nitems : max - 1;
    memcpy(text, prop.value, len);
    text[len] = 0;
    XFree(prop.value);
    return len;
}

int GetClassName(Window w, char *name, int max)
{
    XClassHint hint;
    if (max <= 0) return 0;
    name[0] = 0;
    if (!w || !XGetClassHint(dpy(), w, &hint)) return 0;
    strncat(name, hint.res_class, max - 1);
    XFree(hint.res_name);
    XFree(hint.res_class);
    return (int) strlen(name);
}

Window FindWindowEx(Window parent, Window after, const char *class_name, const char *window_name)
{
    unsigned int count;
    Window found = 0, *list = children(parent, &count);
    unsigned int i = 0;
    if (after)
        while (i < count && list[i++] != after);
    for (; i < count && !found; i++) {
        char text[512], cls[256];
        GetWindowText(list[i], text, sizeof text);
        GetClassName(list[i], cls, sizeof cls);
        if ((!class_name || !strcmp(cls, class_name)) && (!window_name || !strcmp(text, window_name)))
            found = list[i];
    }
    if (list) XFree(list);
    return found;
}

Window FindWindow(const char *class_name, const char *window_name)
{
    return FindWindowEx(0, 0, class_name, window_name);
}

BOOL EnumWindows(WNDENUMPROC proc, intptr_t param)
{
    unsigned int count;
    Window *list = children(0, &count);
    for (unsigned int i = 0; i < count && proc(list[i], param); i++);
    if (list) XFree(list);
    return 1;
}

uint32_t GetWindowThreadProcessId(Window w, uint32_t *pid)
{
    Atom type;
    int format;
    unsigned long items, left;
    unsigned char *data = NULL;
    uint32_t id = 0;
    if (w && XGetWindowProperty(dpy(), w, XInternAtom(dpy(), "_NET_WM_PID", False), 0, 1, False,
                                XA_CARDINAL, &type, &format, &items, &left, &data) == Success && data) {
        if (items) id = (uint32_t) *(unsigned long *) data;
        XFree(data);
    }
    if (pid) *pid = id;
    return id;
}

BOOL IsWindowVisible(Window w)
{
    XWindowAttributes attr;
    return attributes(w, &attr) && attr.map_state == IsViewable;
}

typedef struct { int32_t left, top, right, bottom; } RECT;

BOOL GetWindowRect(Window w, RECT *rect)
{
    XWindowAttributes attr;
    Window child;
    int x, y;
    memset(rect, 0, sizeof *rect);
    if (!attributes(w, &attr)) return 0;
    XTranslateCoordinates(dpy(), w, attr.root, 0, 0, &x, &y, &child);
    rect->left = x;
    rect->top = y;
    rect->right = x + attr.width;
    rect->bottom = y + attr.height;
    return 1;
}

int32_t GetWindowLong(Window w, int index)
{
    XWindowAttributes attr;
    RECT rect;
    if (index != GWL_STYLE || !attributes(w, &attr)) return 0;
    GetWindowRect(w, &rect);
    uint32_t style = WS_CLIPSIBLINGS;
    if (attr.map_state == IsViewable) style |= WS_VISIBLE;
    if (rect.left <= 0 && rect.top <= 0 && rect.right >= WidthOfScreen(attr.screen)
        && rect.bottom >= HeightOfScreen(attr.screen))
        style |= WS_POPUP;
    else
        style |= WS_OVERLAPPEDWINDOW;
    return (int32_t) style;
}

/* The top-level window (a child of the root) that holds w */
static Window top_level(Window w)
{
    Window root, parent, *list;
    unsigned int count;
    while (w > PointerRoot && XQueryTree(dpy(), w, &root, &parent, &list, &count)) {
        if (list) XFree(list);
        if (parent == root) return w;
        w = parent;
    }
    return 0;
}

Window GetForegroundWindow(void)
{
    Window focus;
    int revert;
    XGetInputFocus(dpy(), &focus, &revert);
    return top_level(focus);
}

Window SetFocus(Window w)
{
    Window focus;
    int revert;
    XGetInputFocus(dpy(), &focus, &revert);
    if (!IsWindowVisible(w)) return 0;
    XSetInputFocus(dpy(), w, RevertToPointerRoot, CurrentTime);
    XSync(dpy(), False);
    return focus > PointerRoot ? focus : 0;
}

BOOL SetForegroundWindow(Window w)
{
    if (!IsWindowVisible(w)) return 0;
    XRaiseWindow(dpy(), w);
    SetFocus(w);
    return 1;
}

BOOL ShowWindow(Window w, int cmd)
{
    BOOL was_visible = IsWindowVisible(w);
    if (cmd == SW_HIDE)
        XUnmapWindow(dpy(), w);
    else
        XMapWindow(dpy(), w);
    XSync(dpy(), False);
    return was_visible;
}

BOOL AttachThreadInput(uint32_t attach, uint32_t attach_to, BOOL on)
{
    (void) attach; (void) attach_to; (void) on;
    return 1;
}

BOOL SetCursorPos(int x, int y)
{
    XTestFakeMotionEvent(dpy(), -1, x, y, CurrentTime);
    XSync(dpy(), False);
    return 1;
}

void mouse_event(uint32_t flags, int32_t dx, int32_t dy, uint32_t data, uintptr_t extra)
{
    (void) dx; (void) dy; (void) data; (void) extra;
    if (flags & MOUSEEVENTF_LEFTDOWN) XTestFakeButtonEvent(dpy(), 1, True, CurrentTime);
    if (flags & MOUSEEVENTF_LEFTUP) XTestFakeButtonEvent(dpy(), 1, False, CurrentTime);
    XSync(dpy(), False);
}

/* BM_CLICK: a left click in the middle of the button */
intptr_t SendMessage(Window w, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    RECT rect;
    (void) wparam; (void) lparam;
    if (msg != BM_CLICK || !IsWindowVisible(w) || !GetWindowRect(w, &rect)) return 0;
    SetCursorPos((rect.left + rect.right) / 2, (rect.top + rect.bottom) / 2);
    mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
    return 0;
}
