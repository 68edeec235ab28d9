/* Stand-in for Windows' user32 under Mono, which has none: the two calls that NativeMethods
   imports. Built into libuser32.so; the Windows build needs none of it. */
#include <stdint.h>

/* The same name gives the same id in every process, in the range that Windows gives registered
   messages (0xC000 to 0xFFFF). */
int32_t RegisterWindowMessage(const char *name)
{
    uint32_t hash = 5381;
    while (*name)
        hash = hash * 33 + (unsigned char)*name++;
    return 0xC000 + hash % 0x4000;
}

/* Mono has no message broadcast between processes: posts nothing and fails, as Windows does
   when a post fails. */
int32_t PostMessage(void *hwnd, int32_t msg, void *wparam, void *lparam)
{
    return 0;
}
