/* Stand-in for the two Win32 calls the plug-in makes (user32 SetParent, kernel32
 * GetPrivateProfileString), which Mono does not provide on Linux. Mapped by a <dllmap> in
 * BusManagerWrapper.dll.config. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <X11/Xlib.h>

/* Reparents the child's X window into the parent's; returns the parent, or 0 without a display. */
void *SetParent(void *child, void *parent)
{
    Display *d = XOpenDisplay(NULL);
    if (!d)
        return 0;
    XReparentWindow(d, (Window)child, (Window)parent, 0, 0);
    XMapWindow(d, (Window)child);
    XSync(d, False);
    XCloseDisplay(d);
    return parent;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

/* Copies the value of key in [section] of an INI file, else the default; returns its length. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    char line[1024], *p, *eq;
    const char *val = def ? def : "";
    int in = 0, found = 0, n;
    FILE *f = fopen(file, "r");
    if (f) {
        while (!found && fgets(line, sizeof line, f)) {
            p = trim(line);
            if (*p == '[') {
                if ((eq = strchr(p, ']')))
                    *eq = 0;
                in = strcasecmp(trim(p + 1), section) == 0;
            } else if (in && (eq = strchr(p, '='))) {
                *eq = 0;
                if (strcasecmp(trim(p), key) == 0) {
                    val = trim(eq + 1);
                    found = 1;
                }
            }
        }
        fclose(f);
    }
    if (size <= 0)
        return 0;
    n = (int)strlen(val);
    if (n > size - 1)
        n = size - 1;
    memmove(buf, val, n);
    buf[n] = 0;
    return n;
}
