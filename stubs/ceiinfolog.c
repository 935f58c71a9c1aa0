/*
 * Stand-in for the native logging library ceiinfolog.dll that TorvidexInfoLog.cs P/Invokes.
 * Built as libceiinfolog.so beside DRScannerAdministrationTool.exe (Mono finds it by that name).
 * Each message is appended, as UTF-8 with its flags and the thread name, to the file named by
 * the environment variable CEIINFOLOG_FILE, else /tmp/ceiinfolog.log.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct {
    char thread_name[64];
} info_handle;

/* Writes a NUL-terminated UTF-16 string as UTF-8. */
static void put_utf16(FILE *f, const uint16_t *s)
{
    for (; s && *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c < 0x80) fputc((int)c, f);
        else if (c < 0x800) { fputc(0xC0 | (c >> 6), f); fputc(0x80 | (c & 0x3F), f); }
        else if (c < 0x10000) { fputc(0xE0 | (c >> 12), f); fputc(0x80 | ((c >> 6) & 0x3F), f); fputc(0x80 | (c & 0x3F), f); }
        else { fputc(0xF0 | (c >> 18), f); fputc(0x80 | ((c >> 12) & 0x3F), f); fputc(0x80 | ((c >> 6) & 0x3F), f); fputc(0x80 | (c & 0x3F), f); }
    }
}

void *TorvidexInfoCreateInfoHandle(void *module)
{
    (void)module;
    return calloc(1, sizeof(info_handle));
}

int TorvidexInfoReleaseInfoHandle(void *handle)
{
    free(handle);
    return 1;
}

int TorvidexInfoSetThreadNameW(void *handle, const uint16_t *name, uint32_t reserved)
{
    info_handle *h = handle;
    size_t i = 0;
    (void)reserved;
    for (; name && name[i] && i + 1 < sizeof h->thread_name; i++)
        h->thread_name[i] = name[i] < 0x80 ? (char)name[i] : '?';
    h->thread_name[i] = '\0';
    return 0;
}

int TorvidexInfoWriteLogW(void *handle, const uint16_t *message, uint32_t flags)
{
    info_handle *h = handle;
    const char *path = getenv("CEIINFOLOG_FILE");
    FILE *f = fopen(path && *path ? path : "/tmp/ceiinfolog.log", "a");
    char stamp[32];
    time_t now = time(NULL);
    if (!f) return 0;
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s [%s] %08X ", stamp, h ? h->thread_name : "", flags);
    put_utf16(f, message);
    fputc('\n', f);
    fclose(f);
    return 1;
}
