/*
 * coredll.c - stand-in for the phone's Windows CE OS libraries.
 *
 * On the phone BriroLix P/Invokes coredll.dll, aygshell.dll, sms.dll (and
 * user32 once). Those are parts of Windows CE / Windows Mobile and are not
 * to be had on this Linux host, so this one plain shared library
 * (libcoredll.so) answers for all of them, the way this host would: there
 * are no CE windows, no cursor, no device id, no SMS, no browser to start.
 * The only thing that answers with real data is SHGetSpecialFolderPath,
 * which hands back a real folder on this machine.
 *
 * Mono maps the DLL names to this library with <dllmap> entries in
 * BriroLixLogic.dll.config (see coredll.targets).
 *
 * Marshalling notes (Mono on Linux x86_64, as declared in
 * 006_BriroLix/src/BriroLixLogic/General/GlobalFunctions.cs and
 * 006_BriroLix/src/BriroLixLogic/HomeScreen/HomeScreenIntegration.cs):
 *   - no CharSet given anywhere, so every string / StringBuilder is
 *     CharSet.Ansi, which Mono on Linux marshals as UTF-8 (char *);
 *   - C# bool / Boolean (no MarshalAs) is a 4-byte Win32 BOOL (int);
 *   - IntPtr is pointer-sized, int / uint / enum are 32-bit;
 *   - byte[] and ref int arrive as plain pointers.
 * Where C# declares overloads of one function (SendMessage, SHSetInputContext)
 * the arguments that differ between them are not read.
 */

#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define BOOL_FALSE 0
#define BOOL_TRUE 1
#define MAX_PATH 260 /* StringBuilder(260) in GetHomeLayoutFolder */

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_NOT_SUPPORTED 50
#define E_FAIL ((int32_t)0x80004005)

static int last_error = 0;

static void set_last_error(int win32_error, int errno_value)
{
    last_error = win32_error;
    errno = errno_value; /* what Marshal.GetLastWin32Error reads (SetLastError=true) */
}

/* ---------------------------------------------------------------- coredll */

/* int FindWindow(string lpClassName, string lpWindowName): no such window. */
EXPORT int FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name;
    (void)window_name;
    return 0;
}

/* SendMessage(IntPtr|int hWnd, int|uint Message, int|uint wParam, int|uint lParam)
 * returns int: nobody to receive the message. */
EXPORT int SendMessage(void *hwnd, unsigned int message, unsigned int wparam, unsigned int lparam)
{
    (void)hwnd;
    (void)message;
    (void)wparam;
    (void)lparam;
    return 0;
}

/* IntPtr GetFocus(): no focused CE window. */
EXPORT void *GetFocus(void)
{
    return NULL;
}

/* IntPtr GetDesktopWindow(): no CE desktop (the caller then skips SendMessage). */
EXPORT void *GetDesktopWindow(void)
{
    return NULL;
}

/* int LoadCursor(int Instance, int nCursorNum): no cursor resources. */
EXPORT int LoadCursor(int instance, int cursor)
{
    (void)instance;
    (void)cursor;
    return 0;
}

/* int SetCursor(int nCursorNum): returns the previous cursor, there was none. */
EXPORT int SetCursor(int cursor)
{
    (void)cursor;
    return 0;
}

/* Boolean KernelIoControl(Int32 IoControlCode, IntPtr InputBuffer,
 *     Int32 InputBufferSize, Byte[] OutputBuffer, Int32 OutputBufferSize,
 *     ref Int32 BytesReturned)
 * No device id on this host: FALSE, nothing written
 * (GlobalFunctions.GetDeviceID then returns null and the caller falls back
 * to GetRandomDeviceID). */
EXPORT int KernelIoControl(int code, void *in_buf, int in_size,
                           unsigned char *out_buf, int out_size, int *bytes_returned)
{
    (void)code;
    (void)in_buf;
    (void)in_size;
    (void)out_buf;
    (void)out_size;
    if (bytes_returned != NULL)
        *bytes_returned = 0;
    set_last_error(ERROR_NOT_SUPPORTED, ENOSYS);
    return BOOL_FALSE;
}

/* int CreateProcess(string imageName, string cmdLine, IntPtr, IntPtr,
 *     int boolInheritHandles, int dwCreationFlags, IntPtr lpEnvironment,
 *     IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi)   [SetLastError=true]
 * No CE program (iexplore.exe, ...) to start here: 0, file not found. */
EXPORT int CreateProcess(const char *image_name, const char *cmd_line,
                         void *process_attributes, void *thread_attributes,
                         int inherit_handles, int creation_flags,
                         void *environment, void *current_dir,
                         unsigned char *startup_info, void *process_info)
{
    (void)image_name;
    (void)cmd_line;
    (void)process_attributes;
    (void)thread_attributes;
    (void)inherit_handles;
    (void)creation_flags;
    (void)environment;
    (void)current_dir;
    (void)startup_info;
    (void)process_info;
    set_last_error(ERROR_FILE_NOT_FOUND, ENOENT);
    return 0;
}

/* int GetLastError(): the error left by the last failing call above. */
EXPORT int GetLastError(void)
{
    return last_error;
}

/* Make every missing folder of path (like mkdir -p). 0 on success. */
static int make_folders(const char *path)
{
    char buf[MAX_PATH];
    char *p;
    struct stat st;

    if (strlen(path) >= sizeof buf)
        return -1;
    strcpy(buf, path);
    for (p = buf + 1; *p != '\0'; p++) {
        if (*p != '/')
            continue;
        *p = '\0';
        if (mkdir(buf, 0755) != 0 && errno != EEXIST)
            return -1;
        *p = '/';
    }
    if (mkdir(buf, 0755) != 0 && errno != EEXIST)
        return -1;
    return (stat(buf, &st) == 0 && S_ISDIR(st.st_mode)) ? 0 : -1;
}

/* Boolean SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath,
 *     int nFolder, bool fCreate)
 * lpszPath is a UTF-8 buffer (CharSet.Ansi) of MAX_PATH bytes. Every folder
 * asked for is one folder of this host, in whose Home subfolder the caller
 * looks for the home-screen layouts (as in the phone's \Application Data\Home):
 * $BRIROLIX_SPECIAL_FOLDER if set, else $HOME/.brirolix/Windows; it is
 * created if missing. */
EXPORT int SHGetSpecialFolderPath(void *hwnd_owner, char *path, int folder, int create)
{
    char buf[MAX_PATH];
    const char *env = getenv("BRIROLIX_SPECIAL_FOLDER");
    const char *home;
    struct passwd *pw;
    int n;

    (void)hwnd_owner;
    (void)folder;
    (void)create;
    if (path == NULL)
        return BOOL_FALSE;
    path[0] = '\0';

    if (env != NULL && env[0] != '\0') {
        n = snprintf(buf, sizeof buf, "%s", env);
    } else {
        home = getenv("HOME");
        if (home == NULL || home[0] == '\0') {
            pw = getpwuid(getuid());
            home = pw != NULL ? pw->pw_dir : NULL;
        }
        if (home == NULL)
            return BOOL_FALSE;
        n = snprintf(buf, sizeof buf, "%s/.brirolix/Windows", home);
    }
    if (n < 0 || n >= (int)sizeof buf)
        return BOOL_FALSE;
    while (n > 1 && buf[n - 1] == '/') /* no trailing slash: the caller appends "\\Home\\file" */
        buf[--n] = '\0';

    if (make_folders(buf) != 0)
        return BOOL_FALSE;
    memcpy(path, buf, (size_t)n + 1);
    return BOOL_TRUE;
}

/* --------------------------------------------------------------- aygshell */

/* UInt32 SHOnPluginDataChange(ref Guid pclsidPlugin): no home screen to tell. */
EXPORT unsigned int SHOnPluginDataChange(const void *plugin_guid)
{
    (void)plugin_guid;
    return 0;
}

/* int SHSetInputContext(IntPtr hwnd, SHIC_FEATURE dwFeature, string lpValue)
 * int SHSetInputContext(IntPtr hwnd, SHIC_FEATURE dwFeature, ref int lpValue)
 * No CE input panel: 0, nothing read or written. */
EXPORT int SHSetInputContext(void *hwnd, int feature, const void *value)
{
    (void)hwnd;
    (void)feature;
    (void)value;
    return 0;
}

/* -------------------------------------------------------------------- sms */

/* IntPtr SmsGetPhoneNumber(IntPtr psmsaAddress): no SIM, no phone number.
 * Returns the HRESULT E_FAIL (sign-extended, as the declared IntPtr). */
EXPORT intptr_t SmsGetPhoneNumber(void *address)
{
    (void)address;
    return (intptr_t)E_FAIL;
}

/* ----------------------------------------------------------------- user32 */

/* int UpdateWindow(int hwnd): no such window to update. */
EXPORT int UpdateWindow(int hwnd)
{
    (void)hwnd;
    return BOOL_FALSE;
}
