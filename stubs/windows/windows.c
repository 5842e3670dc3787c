/*
 * Stand-in for the Windows host that VCFS runs on: one small library, loaded by Mono as
 * libshell32.so and libuser32.so, and linked by FolderDLL. It exports only what the project calls.
 *
 * Drives: the folder named by the setting WINDOWS_DRIVES holds one subfolder per drive letter;
 * "X:\a\b" is <WINDOWS_DRIVES>/X/a/b. A drive folder holding a file ".removable" is a removable
 * drive, the others are fixed, a letter with no folder has no root.
 * Shell namespace: the Desktop (C:\Users\<user>\Desktop) holds the user's profile, Public,
 * Computer, Network, Control Panel and Recycle Bin (the last four virtual: no path) and the Desktop
 * folder's subfolders; Computer holds one item per drive; a folder holds its subfolders.
 * An item id holds its kind and, for a folder, its whole path, so an id list means its last id.
 * Windows: user32 finds and raises X11 windows (DISPLAY) by their names; messages have no effect.
 */
#include "windows.h"

#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct { DWORD Data1; USHORT Data2, Data3; unsigned char Data4[8]; } GUID;
typedef struct { USHORT cb; USHORT kind; WCHAR path[1]; } SHITEMID;
typedef unsigned char ITEMIDLIST;

typedef struct {
    void *hIcon;
    int iIcon;
    DWORD dwAttributes;
    WCHAR szDisplayName[MAX_PATH];
    WCHAR szTypeName[80];
} SHFILEINFOW;

enum { K_DESKTOP, K_PATH, K_COMPUTER, K_NETWORK, K_CONTROLS, K_BITBUCKET };

#define SHGFI_SMALLICON 0x1
#define SHGFI_PIDL 0x8
#define SHGFI_DISPLAYNAME 0x200
#define SHGFI_SYSICONINDEX 0x4000

static const GUID IID_IUnknown = {0, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IShellFolder = {0x000214E6, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IEnumIDList = {0x000214F2, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};

/* ---- strings ---- */

static size_t wlen(const WCHAR *s) { size_t n = 0; while (s[n]) n++; return n; }

static void wcopy(WCHAR *dst, const WCHAR *src, size_t cap)
{
    size_t n = 0;
    for (; src[n] && n + 1 < cap; n++) dst[n] = src[n];
    dst[n] = 0;
}

static void to_utf8(const WCHAR *in, char *out, size_t cap)
{
    size_t o = 0;
    for (; *in && o + 4 < cap; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
}

static void from_utf8(const char *in, WCHAR *out, size_t cap)
{
    const unsigned char *s = (const unsigned char *)in;
    size_t o = 0;
    while (*s && o + 2 < cap) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*s & 0xC0) == 0x80) c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF); }
        else out[o++] = (WCHAR)c;
    }
    out[o] = 0;
}

/* ---- drives ---- */

static const char *user_name(void)
{
    const char *u = getenv("USERNAME");
    if (!u || !*u) u = getenv("USER");
    return u && *u ? u : "User";
}

/* The Unix path of a Windows path "X:\...", or 0 when it names no drive. */
static int unix_path(const WCHAR *win, char *out, size_t cap)
{
    const char *drives = getenv("WINDOWS_DRIVES");
    char utf8[4 * MAX_PATH];
    if (!drives || !win || !win[0] || win[1] != ':' || !isalpha(win[0])) return 0;
    to_utf8(win + 2, utf8, sizeof utf8);
    for (char *p = utf8; *p; p++) if (*p == '\\') *p = '/';
    snprintf(out, cap, "%s/%c%s", drives, toupper(win[0]), utf8);
    return 1;
}

static int is_dir(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

UINT GetDriveTypeW(LPCWSTR root)
{
    char path[4 * MAX_PATH], flag[4 * MAX_PATH + 16];
    WCHAR drive[3] = {root ? root[0] : 0, ':', 0};
    if (!root || !unix_path(drive, path, sizeof path)) return DRIVE_NO_ROOT_DIR;
    if (!is_dir(path)) return DRIVE_NO_ROOT_DIR;
    snprintf(flag, sizeof flag, "%s/.removable", path);
    return access(flag, F_OK) == 0 ? DRIVE_REMOVABLE : DRIVE_FIXED;
}

DWORD GetFileAttributesW(LPCWSTR name)
{
    char path[4 * MAX_PATH];
    struct stat st;
    DWORD attributes = 0;
    if (!unix_path(name, path, sizeof path) || stat(path, &st) != 0) return INVALID_FILE_ATTRIBUTES;
    if (S_ISDIR(st.st_mode)) attributes |= FILE_ATTRIBUTE_DIRECTORY;
    const char *base = strrchr(path, '/');
    if (base && base[1] == '.') attributes |= FILE_ATTRIBUTE_HIDDEN;
    if (lstat(path, &st) == 0 && S_ISLNK(st.st_mode)) attributes |= FILE_ATTRIBUTE_REPARSE_POINT;
    return attributes;
}

/* ---- memory ---- */

void *CoTaskMemAlloc(size_t cb) { return malloc(cb); }
void CoTaskMemFree(void *pv) { free(pv); }

/* ---- special folders (Windows 7 layout) ---- */

static int folder_path(int csidl, WCHAR *out)
{
    static const struct { int csidl; const char *path; } table[] = {
        {0x00, "%P\\Desktop"}, {0x10, "%P\\Desktop"}, {0x05, "%P\\Documents"},
        {0x0d, "%P\\Music"}, {0x0e, "%P\\Videos"}, {0x27, "%P\\Pictures"}, {0x28, "%P"},
        {0x06, "%P\\Favorites"}, {0x1f, "%P\\Favorites"},
        {0x1a, "%P\\AppData\\Roaming"}, {0x1c, "%P\\AppData\\Local"},
        {0x0b, "%R\\Start Menu"}, {0x02, "%R\\Start Menu\\Programs"},
        {0x07, "%R\\Start Menu\\Programs\\Startup"}, {0x30, "%R\\Start Menu\\Programs\\Administrative Tools"},
        {0x08, "%R\\Recent"}, {0x09, "%R\\SendTo"}, {0x13, "%R\\Network Shortcuts"},
        {0x15, "%R\\Templates"}, {0x1b, "%R\\Printer Shortcuts"}, {0x21, "%R\\Cookies"},
        {0x20, "%L\\Temporary Internet Files"}, {0x22, "%L\\History"}, {0x3b, "%L\\Burn\\Burn"},
        {0x23, "C:\\ProgramData"}, {0x16, "C:\\ProgramData\\Microsoft\\Windows\\Start Menu"},
        {0x17, "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs"},
        {0x18, "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\Startup"},
        {0x2f, "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\Administrative Tools"},
        {0x2d, "C:\\ProgramData\\Microsoft\\Windows\\Templates"},
        {0x19, "C:\\Users\\Public\\Desktop"}, {0x2e, "C:\\Users\\Public\\Documents"},
        {0x35, "C:\\Users\\Public\\Music"}, {0x36, "C:\\Users\\Public\\Pictures"}, {0x37, "C:\\Users\\Public\\Videos"},
        {0x24, "C:\\Windows"}, {0x25, "C:\\Windows\\System32"}, {0x29, "C:\\Windows\\SysWOW64"},
        {0x14, "C:\\Windows\\Fonts"}, {0x38, "C:\\Windows\\resources"},
        {0x26, "C:\\Program Files"}, {0x2a, "C:\\Program Files (x86)"},
        {0x2b, "C:\\Program Files\\Common Files"}, {0x2c, "C:\\Program Files (x86)\\Common Files"},
    };
    for (size_t i = 0; i < sizeof table / sizeof table[0]; i++) {
        if (table[i].csidl != (csidl & 0xFF)) continue;
        const char *p = table[i].path;
        char path[4 * MAX_PATH];
        const char *prefix = p[1] == 'P' ? "" : p[1] == 'R' ? "\\AppData\\Roaming\\Microsoft\\Windows" : "\\AppData\\Local\\Microsoft\\Windows";
        if (p[0] == '%') snprintf(path, sizeof path, "C:\\Users\\%s%s%s", user_name(), prefix, p + 2);
        else snprintf(path, sizeof path, "%s", p);
        from_utf8(path, out, MAX_PATH);
        return 1;
    }
    return 0;
}

HRESULT SHGetFolderPathW(HWND hwnd, int csidl, HANDLE token, DWORD flags, LPWSTR path)
{
    if (folder_path(csidl, path)) return S_OK;
    path[0] = 0;
    return E_FAIL;
}

/* ---- item id lists ---- */

static size_t id_list_size(const ITEMIDLIST *pidl)
{
    size_t size = 0;
    while (pidl && ((const SHITEMID *)(pidl + size))->cb) size += ((const SHITEMID *)(pidl + size))->cb;
    return size;
}

static const SHITEMID *last_id(const ITEMIDLIST *pidl)
{
    const SHITEMID *last = 0;
    for (size_t at = 0; pidl && ((const SHITEMID *)(pidl + at))->cb; at += ((const SHITEMID *)(pidl + at))->cb)
        last = (const SHITEMID *)(pidl + at);
    return last;
}

static ITEMIDLIST *make_id(USHORT kind, const WCHAR *path)
{
    size_t n = path ? wlen(path) : 0;
    USHORT cb = (USHORT)(2 * sizeof(USHORT) + (n + 1) * sizeof(WCHAR));
    ITEMIDLIST *pidl = calloc(1, cb + sizeof(USHORT));
    SHITEMID *id = (SHITEMID *)pidl;
    id->cb = cb;
    id->kind = kind;
    if (path) memcpy(id->path, path, n * sizeof(WCHAR));
    return pidl;
}

ITEMIDLIST *ILCombine(const ITEMIDLIST *first, const ITEMIDLIST *second)
{
    size_t a = id_list_size(first), b = id_list_size(second);
    ITEMIDLIST *pidl = calloc(1, a + b + sizeof(USHORT));
    if (a) memcpy(pidl, first, a);
    if (b) memcpy(pidl + a, second, b);
    return pidl;
}

HRESULT SHGetSpecialFolderLocation(HWND hwnd, int csidl, ITEMIDLIST **ppidl)
{
    WCHAR path[MAX_PATH];
    switch (csidl) {
    case 0x00: *ppidl = calloc(1, sizeof(USHORT)); return S_OK;
    case 0x11: *ppidl = make_id(K_COMPUTER, 0); return S_OK;
    case 0x12: *ppidl = make_id(K_NETWORK, 0); return S_OK;
    case 0x03: *ppidl = make_id(K_CONTROLS, 0); return S_OK;
    case 0x0a: *ppidl = make_id(K_BITBUCKET, 0); return S_OK;
    }
    if (!folder_path(csidl, path)) { *ppidl = 0; return E_INVALIDARG; }
    *ppidl = make_id(K_PATH, path);
    return S_OK;
}

BOOL SHGetPathFromIDListW(const ITEMIDLIST *pidl, LPWSTR path)
{
    const SHITEMID *id = last_id(pidl);
    if (!id) return folder_path(0x10, path);
    if (id->kind != K_PATH) return FALSE;
    wcopy(path, id->path, MAX_PATH);
    return TRUE;
}

void *SHGetFileInfoW(const void *pathOrPidl, DWORD attributes, SHFILEINFOW *info, UINT size, UINT flags)
{
    const SHITEMID *id = (flags & SHGFI_PIDL) ? last_id(pathOrPidl) : 0;
    static const char *names[] = {"Desktop", 0, "Computer", "Network", "Control Panel", "Recycle Bin"};
    static const int icons[] = {34, 3, 15, 17, 35, 31};
    int kind = id ? id->kind : (flags & SHGFI_PIDL) ? K_DESKTOP : K_PATH;
    const WCHAR *path = id ? id->path : (flags & SHGFI_PIDL) ? 0 : pathOrPidl;
    char name[4 * MAX_PATH];
    int icon = icons[kind];
    if (kind == K_PATH) {
        size_t n = wlen(path);
        if (n == 3 && path[1] == ':') {
            int removable = GetDriveTypeW(path) == DRIVE_REMOVABLE;
            snprintf(name, sizeof name, "%s (%c:)", removable ? "Removable Disk" : "Local Disk", (char)path[0]);
            icon = removable ? 7 : 8;
        } else {
            const WCHAR *base = path + n;
            while (base > path && base[-1] != '\\') base--;
            to_utf8(base, name, sizeof name);
        }
    } else {
        snprintf(name, sizeof name, "%s", names[kind]);
    }
    memset(info, 0, size < sizeof *info ? size : sizeof *info);
    if (flags & SHGFI_DISPLAYNAME) from_utf8(name, info->szDisplayName, MAX_PATH);
    if (flags & SHGFI_SYSICONINDEX) info->iIcon = icon;
    return (void *)1; /* TRUE, or the system image list's handle with SHGFI_SYSICONINDEX */
}

/* ---- IShellFolder and IEnumIDList ---- */

typedef struct Object Object;
typedef HRESULT (*Method)();
typedef struct Object {
    const Method *vtbl;
    LONG refs;
    ITEMIDLIST *pidl;       /* folder: its id list from the Desktop */
    ITEMIDLIST **children;  /* enumerator: the ids it hands out */
    size_t count, next;
} Object;

static HRESULT QueryInterface(Object *self, const GUID *iid, void **out);
static DWORD AddRef(Object *self) { return ++self->refs; }
static DWORD Release(Object *self)
{
    if (--self->refs) return self->refs;
    for (size_t i = 0; i < self->count; i++) free(self->children[i]);
    free(self->children);
    free(self->pidl);
    free(self);
    return 0;
}
static HRESULT NotImplemented(void) { return E_NOTIMPL; }

static void add_child(Object *list, USHORT kind, const WCHAR *path)
{
    list->children = realloc(list->children, (list->count + 1) * sizeof *list->children);
    list->children[list->count++] = make_id(kind, path);
}

static int by_name(const void *a, const void *b) { return strcasecmp(*(char *const *)a, *(char *const *)b); }

/* Adds the subfolders of the folder "parent" (a Windows path), by name; hidden ones are left out. */
static void add_subfolders(Object *list, const WCHAR *parent)
{
    char dir[4 * MAX_PATH], full[8 * MAX_PATH], *names[4096];
    size_t n = 0;
    DIR *d;
    struct dirent *e;
    if (!unix_path(parent, dir, sizeof dir) || !(d = opendir(dir))) return;
    while ((e = readdir(d)) && n < 4096) {
        snprintf(full, sizeof full, "%s/%s", dir, e->d_name);
        if (e->d_name[0] != '.' && is_dir(full)) names[n++] = strdup(e->d_name);
    }
    closedir(d);
    qsort(names, n, sizeof *names, by_name);
    for (size_t i = 0; i < n; i++) {
        WCHAR path[MAX_PATH];
        size_t len = wlen(parent);
        wcopy(path, parent, MAX_PATH);
        if (len && path[len - 1] != '\\' && len + 1 < MAX_PATH) path[len++] = '\\';
        from_utf8(names[i], path + len, MAX_PATH - len);
        add_child(list, K_PATH, path);
        free(names[i]);
    }
}

static HRESULT Next(Object *self, DWORD celt, ITEMIDLIST **out, DWORD *fetched)
{
    DWORD got = 0;
    for (; got < celt && self->next < self->count; got++, self->next++)
        out[got] = ILCombine(self->children[self->next], 0);
    if (fetched) *fetched = got;
    return got == celt ? S_OK : S_FALSE;
}

static HRESULT EnumObjects(Object *self, HWND hwnd, DWORD flags, Object **out);
static HRESULT BindToObject(Object *self, const ITEMIDLIST *pidl, void *bc, const GUID *iid, void **out);

static const Method folder_vtbl[] = {
    (Method)QueryInterface, (Method)AddRef, (Method)Release, NotImplemented /* ParseDisplayName */,
    (Method)EnumObjects, (Method)BindToObject, NotImplemented, NotImplemented, NotImplemented,
    NotImplemented, NotImplemented, NotImplemented, NotImplemented};
static const Method enum_vtbl[] = {
    (Method)QueryInterface, (Method)AddRef, (Method)Release, (Method)Next,
    NotImplemented /* Skip */, NotImplemented /* Reset */, NotImplemented /* Clone */};

static Object *new_object(const Method *vtbl, ITEMIDLIST *pidl)
{
    Object *o = calloc(1, sizeof *o);
    o->vtbl = vtbl;
    o->refs = 1;
    o->pidl = pidl;
    return o;
}

static HRESULT QueryInterface(Object *self, const GUID *iid, void **out)
{
    const GUID *own = self->vtbl == folder_vtbl ? &IID_IShellFolder : &IID_IEnumIDList;
    if (!memcmp(iid, &IID_IUnknown, sizeof *iid) || !memcmp(iid, own, sizeof *iid)) {
        AddRef(self);
        *out = self;
        return S_OK;
    }
    *out = 0;
    return E_NOINTERFACE;
}

static HRESULT EnumObjects(Object *self, HWND hwnd, DWORD flags, Object **out)
{
    const SHITEMID *id = last_id(self->pidl);
    Object *list = new_object(enum_vtbl, 0);
    WCHAR path[MAX_PATH];
    char profile[4 * MAX_PATH];
    if (!id) {
        snprintf(profile, sizeof profile, "C:\\Users\\%s", user_name());
        from_utf8(profile, path, MAX_PATH);
        add_child(list, K_PATH, path);
        from_utf8("C:\\Users\\Public", path, MAX_PATH);
        add_child(list, K_PATH, path);
        for (USHORT kind = K_COMPUTER; kind <= K_BITBUCKET; kind++) add_child(list, kind, 0);
        folder_path(0x10, path);
        add_subfolders(list, path);
    } else if (id->kind == K_COMPUTER) {
        for (WCHAR letter = 'A'; letter <= 'Z'; letter++) {
            WCHAR root[4] = {letter, ':', '\\', 0};
            if (GetDriveTypeW(root) != DRIVE_NO_ROOT_DIR) add_child(list, K_PATH, root);
        }
    } else if (id->kind == K_PATH) {
        add_subfolders(list, id->path);
    }
    *out = list;
    return S_OK;
}

static HRESULT BindToObject(Object *self, const ITEMIDLIST *pidl, void *bc, const GUID *iid, void **out)
{
    Object *folder;
    HRESULT hr;
    if (memcmp(iid, &IID_IShellFolder, sizeof *iid)) { *out = 0; return E_NOINTERFACE; }
    folder = new_object(folder_vtbl, ILCombine(self->pidl, pidl));
    hr = QueryInterface(folder, iid, out);
    Release(folder);
    return hr;
}

HRESULT SHGetDesktopFolder(void **out)
{
    *out = new_object(folder_vtbl, calloc(1, sizeof(USHORT)));
    return S_OK;
}

/* ---- windows over X11 ---- */

static Display *display(void)
{
    static Display *d;
    if (!d) d = XOpenDisplay(0);
    return d;
}

static int ignore_errors(Display *d, XErrorEvent *e) { return 0; }

static void window_class(Display *d, Window w, char *out, size_t cap)
{
    out[0] = 0;
    while (w) {
        XClassHint hint;
        Window root, parent, *children = 0;
        unsigned int n;
        if (XGetClassHint(d, w, &hint)) {
            snprintf(out, cap, "%s", hint.res_class ? hint.res_class : "");
            XFree(hint.res_name);
            XFree(hint.res_class);
            return;
        }
        if (!XQueryTree(d, w, &root, &parent, &children, &n)) return;
        if (children) XFree(children);
        w = parent == root ? 0 : parent;
    }
}

static int window_name(Display *d, Window w, char *out, size_t cap)
{
    Atom type, utf8 = XInternAtom(d, "UTF8_STRING", False);
    int format;
    unsigned long count, left;
    unsigned char *data = 0;
    char *name = 0;
    out[0] = 0;
    if (XGetWindowProperty(d, w, XInternAtom(d, "_NET_WM_NAME", False), 0, 1024, False, utf8,
                           &type, &format, &count, &left, &data) == Success && data) {
        snprintf(out, cap, "%s", (char *)data);
        XFree(data);
        return 1;
    }
    if (XFetchName(d, w, &name) && name) {
        snprintf(out, cap, "%s", name);
        XFree(name);
        return 1;
    }
    return 0;
}

static Window find_window(Display *d, Window w, const char *cls, const char *title)
{
    char name[1024], wclass[256];
    XWindowAttributes a;
    Window root, parent, *children = 0, found = 0;
    unsigned int n;
    if (window_name(d, w, name, sizeof name) && !strcmp(name, title)
        && XGetWindowAttributes(d, w, &a) && a.map_state == IsViewable) {
        window_class(d, w, wclass, sizeof wclass);
        if (!cls || !*cls || !strcmp(cls, wclass)) return w;
    }
    if (!XQueryTree(d, w, &root, &parent, &children, &n)) return 0;
    for (unsigned int i = 0; i < n && !found; i++) found = find_window(d, children[i], cls, title);
    if (children) XFree(children);
    return found;
}

/* Finds a shown window by its title (and class, when one is given). */
HWND FindWindowW(LPCWSTR className, LPCWSTR windowName)
{
    Display *d = display();
    char cls[256] = "", title[1024] = "";
    Window found;
    if (!d || !windowName) return 0;
    if (className) to_utf8(className, cls, sizeof cls);
    to_utf8(windowName, title, sizeof title);
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    found = find_window(d, DefaultRootWindow(d), cls, title);
    XSync(d, False);
    XSetErrorHandler(old);
    return (HWND)found;
}

int GetClassNameW(HWND hwnd, LPWSTR out, int max)
{
    Display *d = display();
    char cls[256] = "";
    if (!d || max <= 0) return 0;
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    XSync(d, False);
    window_class(d, (Window)hwnd, cls, sizeof cls);
    XSync(d, False);
    XSetErrorHandler(old);
    from_utf8(cls, out, (size_t)max);
    return (int)wlen(out);
}

/* Raises the shown window (its top-level window) and gives it the focus. */
BOOL SetForegroundWindow(HWND hwnd)
{
    Display *d = display();
    Window w = (Window)hwnd, root, parent, *children = 0;
    unsigned int n;
    XWindowAttributes a;
    BOOL done = FALSE;
    if (!d || !w) return FALSE;
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    while (XQueryTree(d, w, &root, &parent, &children, &n) && parent != root) {
        if (children) XFree(children);
        children = 0;
        w = parent;
    }
    if (children) XFree(children);
    if (XGetWindowAttributes(d, w, &a) && a.map_state == IsViewable) {
        XEvent e = {0};
        e.xclient.type = ClientMessage;
        e.xclient.window = w;
        e.xclient.message_type = XInternAtom(d, "_NET_ACTIVE_WINDOW", False);
        e.xclient.format = 32;
        e.xclient.data.l[0] = 2;
        XSendEvent(d, DefaultRootWindow(d), False, SubstructureRedirectMask | SubstructureNotifyMask, &e);
        XRaiseWindow(d, w);
        XSetInputFocus(d, w, RevertToParent, CurrentTime);
        done = TRUE;
    }
    XSync(d, False);
    XSetErrorHandler(old);
    return done;
}

/* Accepted; no message reaches a window of Mono's. */
long SendMessageW(HWND hwnd, UINT msg, uintptr_t wParam, intptr_t lParam) { return 0; }
