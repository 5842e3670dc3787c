/*
 * Stand-in for the Windows SDK headers: only the types, constants and functions of shell32,
 * user32 and kernel32 that FolderDLL calls. The functions come from the stand-in library built
 * from windows.c (loaded as libshell32.so and libuser32.so). Strings are UTF-16, as on Windows.
 */
#ifndef WINDOWS_STANDIN_H
#define WINDOWS_STANDIN_H

#include <stddef.h>
#include <stdint.h>
#include <uchar.h>

typedef int BOOL;
typedef uint16_t USHORT;
typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef int32_t LONG;
typedef int32_t HRESULT;
typedef char16_t WCHAR;
typedef WCHAR *LPWSTR;
typedef const WCHAR *LPCWSTR;
typedef void *HWND;
typedef void *HANDLE;

#define TRUE 1
#define FALSE 0
#define MAX_PATH 260
#define S_OK ((HRESULT)0)
#define S_FALSE ((HRESULT)1)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define SUCCEEDED(hr) ((HRESULT)(hr) >= 0)

#define DRIVE_UNKNOWN 0
#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_REMOVABLE 2
#define DRIVE_FIXED 3
#define DRIVE_CDROM 5

#define INVALID_FILE_ATTRIBUTES ((DWORD)0xFFFFFFFF)
#define FILE_ATTRIBUTE_HIDDEN 0x00000002
#define FILE_ATTRIBUTE_SYSTEM 0x00000004
#define FILE_ATTRIBUTE_DIRECTORY 0x00000010
#define FILE_ATTRIBUTE_REPARSE_POINT 0x00000400

#define SHGFP_TYPE_CURRENT 0

/* kernel32 */
UINT GetDriveTypeW(LPCWSTR lpRootPathName);
DWORD GetFileAttributesW(LPCWSTR lpFileName);
/* ole32 */
void *CoTaskMemAlloc(size_t cb);
void CoTaskMemFree(void *pv);
/* shell32 */
HRESULT SHGetFolderPathW(HWND hwnd, int csidl, HANDLE hToken, DWORD dwFlags, LPWSTR pszPath);
/* user32 */
HWND FindWindowW(LPCWSTR lpClassName, LPCWSTR lpWindowName);
BOOL SetForegroundWindow(HWND hWnd);

#endif
