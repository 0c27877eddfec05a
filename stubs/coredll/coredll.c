/*
 * Stand-in for the Windows CE system libraries coredll.dll and aygshell.dll.
 * Built as libcoredll.so and libaygshell.so beside the program; holds only the functions
 * that the program calls. The named mutex is real across processes (a locked file), the
 * module file name is the .exe that Mono runs (or COREDLL_MODULE), and window, task-bar, hot-key, input-panel
 * and LED (vibrator) calls do nothing and succeed. There is no device: KernelIoControl fails.
 */
#include <ctype.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_ALREADY_EXISTS 183

/* CreateMutex: a lock file per name; a name already held elsewhere gives errno 183. */
void *CreateMutex(void *attributes, int initialOwner, const char *name)
{
    char path[PATH_MAX];
    unsigned long hash = 5381;
    const char *tmp = getenv("TMPDIR");
    int fd;
    for (const char *c = name ? name : ""; *c; c++)
        hash = hash * 33 + (unsigned char)*c;
    snprintf(path, sizeof path, "%s/coredll-mutex-%lx", tmp ? tmp : "/tmp", hash);
    fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0) {
        errno = ERROR_ALREADY_EXISTS;
        return (void *)(intptr_t)(fd + 1);
    }
    errno = 0;
    return (void *)(intptr_t)(fd + 1);
}

int ReleaseMutex(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0)
        return 0;
    flock(fd, LOCK_UN);
    return 1;
}

int CloseHandle(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0)
        return 0;
    close(fd);
    return 1;
}

void *GetModuleHandle(void *name)
{
    return (void *)1;
}

/* GetModuleFileName: the first .exe on Mono's command line, as a full path; a host that runs
 * the program's code without being the program (the tests' host) names it in COREDLL_MODULE. */
int GetModuleFileName(void *module, char *buffer, int size)
{
    char cmdline[8192], full[PATH_MAX];
    ssize_t n;
    const char *program = getenv("COREDLL_MODULE");
    if (program && size > 0 && realpath(program, full)) {
        snprintf(buffer, size, "%s", full);
        return (int)strlen(buffer);
    }
    int fd = open("/proc/self/cmdline", O_RDONLY);
    if (fd < 0 || size <= 0)
        return 0;
    n = read(fd, cmdline, sizeof cmdline - 1);
    close(fd);
    if (n <= 0)
        return 0;
    cmdline[n] = 0;
    for (char *arg = cmdline; arg < cmdline + n; arg += strlen(arg) + 1) {
        size_t len = strlen(arg);
        if (len > 4 && strcasecmp(arg + len - 4, ".exe") == 0 && realpath(arg, full)) {
            snprintf(buffer, size, "%s", full);
            return (int)strlen(buffer);
        }
    }
    return 0;
}

int KernelIoControl(int code, void *in, int inSize, void *out, int outSize, int *returned)
{
    errno = 50; /* ERROR_NOT_SUPPORTED */
    return 0;
}

void *FindWindow(const char *className, const char *windowName) { return NULL; }
int ShowWindow(void *window, int command) { return 1; }
int EnableWindow(void *window, int enable) { return 1; }
void *GetForegroundWindow(void) { return NULL; }

unsigned int GetWindowThreadProcessId(void *window, unsigned int *processId)
{
    if (processId)
        *processId = (unsigned int)getpid();
    return 1;
}

void *GetCapture(void) { return NULL; }
unsigned int GetWindowLong(void *window, int index) { return 0; }
unsigned int SetWindowLong(void *window, int index, unsigned int value) { return 0; }
int RegisterHotKey(void *window, int id, int modifiers, int key) { return 1; }
int UnregisterHotKey(void *window, int id) { return 1; }
int SipGetInfo(void *info) { return 1; }
int SipSetInfo(void *info) { return 1; }
int NLedSetDevice(int deviceId, void *info) { return 1; }

/* aygshell: a press counts as tap-and-hold (GN_CONTEXTMENU). */
int SHRecognizeGesture(void *info) { return 1000; }
