/* Stand-in for Windows' kernel32: only the critical-section set-up that the managed half calls. */

#include <string.h>

/* The Win32 layout of _RTL_CRITICAL_SECTION. */
typedef struct
{
    void *DebugInfo;
    int LockCount;
    int RecursionCount;
    void *OwningThread;
    void *LockSemaphore;
    unsigned long SpinCount;
} CRITICAL_SECTION;

/* Fills the section as a free one: no owner, LockCount -1. */
void InitializeCriticalSection(CRITICAL_SECTION *section)
{
    memset(section, 0, sizeof *section);
    section->LockCount = -1;
}
