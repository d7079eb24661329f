/*
 * Stand-in for the Windows API (kernel32, advapi32, user32, powrprof) that BraneLio's server
 * pages call through DllImport. Mono maps those library names to this file (web/bin/BraneLio.dll.config).
 * Calls that have a real answer on this machine give it (memory and processors from the kernel,
 * the time, the error text); sign-in, tokens and privileges are plain stand-ins that succeed.
 * Shutting down, restarting or suspending never happens: the request is appended as one line to
 * the file named by BRANELIO_SHUTDOWN_LOG (default /tmp/branelio-shutdown.log) and reported done.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/sysinfo.h>

typedef struct { uint32_t dwOemId, dwPageSize, lpMinimumApplicationAddress, lpMaximumApplicationAddress,
    dwActiveProcessorMask, dwNumberOfProcessors, dwProcessorType, dwAllocationGranularity,
    dwProcessorLevel, dwProcessorRevision; } CPU_INFO;
typedef struct { uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile,
    dwAvailPageFile, dwTotalVirtual, dwAvailVirtual; } MEMORY_INFO;
typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME_INFO;
typedef struct { int32_t lowpart, highpart; } LUID;

static void copy_text(char *buffer, int size, const char *text)
{
    if (buffer && size > 0) { strncpy(buffer, text, size - 1); buffer[size - 1] = 0; }
}

static uint32_t cap(unsigned long long bytes) { return bytes > 0xffffffffULL ? 0xffffffffU : (uint32_t)bytes; }

/* kernel32 */
void GetWindowsDirectory(char *dir, int size) { copy_text(dir, size, "/"); }
void GetSystemDirectory(char *dir, int size) { copy_text(dir, size, "/usr/lib"); }

void GetSystemInfo(CPU_INFO *info)
{
    long cpus = sysconf(_SC_NPROCESSORS_ONLN);
    memset(info, 0, sizeof *info);
    info->dwPageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    info->dwNumberOfProcessors = (uint32_t)cpus;
    info->dwActiveProcessorMask = cpus >= 32 ? 0xffffffffU : (1U << cpus) - 1;
    info->dwAllocationGranularity = 65536;
}

void GlobalMemoryStatus(MEMORY_INFO *info)
{
    struct sysinfo si;
    sysinfo(&si);
    unsigned long long unit = si.mem_unit, total = si.totalram * unit, avail = (si.freeram + si.bufferram) * unit;
    FILE *f = fopen("/proc/meminfo", "r");
    if (f) {
        char line[128]; unsigned long long kb;
        while (fgets(line, sizeof line, f))
            if (sscanf(line, "MemAvailable: %llu kB", &kb) == 1) avail = kb * 1024;
        fclose(f);
    }
    info->dwLength = sizeof *info;
    info->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    info->dwTotalPhys = cap(total);
    info->dwAvailPhys = cap(avail);
    info->dwTotalPageFile = cap(si.totalswap * unit);
    info->dwAvailPageFile = cap(si.freeswap * unit);
    info->dwTotalVirtual = 0xffffffffU;
    info->dwAvailVirtual = 0xffffffffU;
}

void GetSystemTime(SYSTEMTIME_INFO *st)
{
    struct timespec ts; struct tm t;
    clock_gettime(CLOCK_REALTIME, &ts);
    gmtime_r(&ts.tv_sec, &t);
    st->wYear = t.tm_year + 1900; st->wMonth = t.tm_mon + 1; st->wDayOfWeek = t.tm_wday; st->wDay = t.tm_mday;
    st->wHour = t.tm_hour; st->wMinute = t.tm_min; st->wSecond = t.tm_sec; st->wMilliseconds = ts.tv_nsec / 1000000;
}

int CloseHandle(void *handle) { return 1; }
void *GetCurrentThread(void) { return (void *)(intptr_t)-2; }

void *LoadLibrary(const char *name)
{
    Dl_info self;
    if (!name || !dladdr((void *)LoadLibrary, &self)) return NULL;
    if (strcasecmp(name, "kernel32.dll") && strcasecmp(name, "advapi32.dll") && strcasecmp(name, "user32.dll") && strcasecmp(name, "powrprof.dll"))
        return NULL;
    return dlopen(self.dli_fname, RTLD_NOW);
}
void *GetProcAddress(void *module, const char *name) { return module ? dlsym(module, name) : NULL; }
int FreeLibrary(void *module) { return module && dlclose(module) == 0; }

int FormatMessage(int flags, void *source, int id, int language, char *buffer, int size, int arguments)
{
    copy_text(buffer, size, strerror(id));
    return buffer ? (int)strlen(buffer) : 0;
}

/* advapi32: sign-in, tokens and privileges are stand-ins; the token is this process's user id */
int LogonUser(const char *user, const char *domain, const char *password, int type, int provider, intptr_t *token)
{
    *token = (intptr_t)getuid();
    return 1;
}
int DuplicateToken(intptr_t token, int level, intptr_t *duplicate) { *duplicate = token; return 1; }
int RevertToSelf(void) { return 1; }
int OpenProcessToken(void *process, int access, intptr_t *token) { *token = (intptr_t)getuid(); return 1; }
int OpenThreadToken(void *thread, int access, int openAsSelf, intptr_t *token) { *token = (intptr_t)getuid(); return 1; }
int LookupPrivilegeValue(const char *system, const char *name, LUID *luid) { luid->lowpart = 19; luid->highpart = 0; return 1; }
int AdjustTokenPrivileges(intptr_t token, int disableAll, void *newState, int length, void *previousState, int *returnLength) { return 1; }

static int record(const char *what)
{
    const char *path = getenv("BRANELIO_SHUTDOWN_LOG");
    FILE *f = fopen(path && *path ? path : "/tmp/branelio-shutdown.log", "a");
    if (!f) return 0;
    time_t now = time(NULL); char stamp[32];
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s %s\n", stamp, what);
    fclose(f);
    return 1;
}

int InitiateSystemShutdown(const char *machine, const char *message, int timeout, int force, int reboot)
{
    char line[512];
    snprintf(line, sizeof line, "%s requested (not carried out): force=%d timeout=%d message=%s",
             reboot ? "restart" : "shutdown", force, timeout, message ? message : "");
    return record(line);
}

/* powrprof */
int SetSuspendState(int hibernate, int force, int disableWakeEvent)
{
    return record(hibernate ? "hibernate requested (not carried out)" : "suspend requested (not carried out)");
}

/* user32: no desktop windows here */
int SetForegroundWindow(void *window) { return 0; }
int ShowWindowAsync(void *window, int show) { return 0; }
int IsIconic(void *window) { return 0; }
