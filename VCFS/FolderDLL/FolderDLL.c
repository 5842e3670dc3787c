/*
 * FolderDLL: the native helper of VCFS, for what the shell and the system know of folders and
 * drives. Strings are UTF-16 (CharSet.Unicode on the managed side).
 */
#include <windows.h>
#include <string.h>

/*
 * Finds the running dialog by its title and brings it to the front.
 * Returns FALSE when no such window is shown.
 */
BOOL DoTwice(LPCWSTR formName)
{
    HWND hWnd = FindWindowW(NULL, formName);
    if (NULL == hWnd)
    {
        return FALSE;
    }
    SetForegroundWindow(hWnd);
    return TRUE;
}

/*
 * The path of the special folder csidl, written to path (MAX_PATH characters) and returned in
 * memory the caller frees; an empty string when the shell has no folder for it.
 */
LPWSTR GetBlackListPath(int csidl, LPWSTR path)
{
    LPWSTR result;
    size_t length;
    if (!SUCCEEDED(SHGetFolderPathW(NULL, csidl, NULL, SHGFP_TYPE_CURRENT, path)))
    {
        path[0] = 0;
    }
    for (length = 0; path[length]; length++)
    {
    }
    result = (LPWSTR)CoTaskMemAlloc((length + 1) * sizeof(WCHAR));
    memcpy(result, path, (length + 1) * sizeof(WCHAR));
    return result;
}

/*
 * The kind of the drive "X:": 1 removable or CD, 0 fixed, -1 otherwise.
 */
int IsDriveRemoveable(LPCWSTR pFolder)
{
    WCHAR root[4] = {0, ':', '\\', 0};
    root[0] = pFolder[0];
    switch (GetDriveTypeW(root))
    {
    case DRIVE_REMOVABLE:
    case DRIVE_CDROM:
        return 1;
    case DRIVE_FIXED:
        return 0;
    default:
        return -1;
    }
}

/*
 * 1 for an existing folder that is not hidden, a system folder or a junction; else 0.
 */
int IsFolderSelectable(LPCWSTR pFolder)
{
    DWORD attributes = GetFileAttributesW(pFolder);
    if (INVALID_FILE_ATTRIBUTES == attributes || !(attributes & FILE_ATTRIBUTE_DIRECTORY))
    {
        return 0;
    }
    if (attributes & (FILE_ATTRIBUTE_HIDDEN | FILE_ATTRIBUTE_SYSTEM | FILE_ATTRIBUTE_REPARSE_POINT))
    {
        return 0;
    }
    return 1;
}
