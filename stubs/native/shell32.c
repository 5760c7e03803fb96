/*
 * Stand-in for the Windows shell library shell32.dll: the build compiles this source into bin/
 * under that name. It exports what 005 FormMain.cs P/Invokes, FindExecutable, which answers the
 * program that opens a file by its type. On Linux that program is Debian's xdg-open (package
 * xdg-utils): it hands the file to the desktop's program for its type. As on Windows, the result
 * is above 32 when an opener is found, SE_ERR_FNF (2) when the file is missing and
 * SE_ERR_NOASSOC (31) when no opener is installed. Strings come as UTF-8 (Mono marshals the ANSI
 * signature so); the answer is the opener's name, found on PATH, so it fits the caller's buffer.
 */
#define _GNU_SOURCE
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define SE_ERR_FNF 2
#define SE_ERR_NOASSOC 31
#define FOUND 42

static const char opener[] = "xdg-open";

static int on_path(const char *name)
{
    const char *path = getenv("PATH");
    char file[PATH_MAX];
    while (path && *path) {
        size_t length = strcspn(path, ":");
        snprintf(file, sizeof file, "%.*s/%s", length ? (int)length : 1, length ? path : ".", name);
        if (access(file, X_OK) == 0)
            return 1;
        path += length;
        if (*path == ':')
            path++;
    }
    return 0;
}

intptr_t FindExecutable(const char *lpFile, const char *lpDirectory, char *lpResult)
{
    char file[PATH_MAX];
    if (lpResult)
        *lpResult = 0;
    if (!lpFile || !*lpFile)
        return SE_ERR_FNF;
    if (lpFile[0] == '/' || !lpDirectory || !*lpDirectory)
        snprintf(file, sizeof file, "%s", lpFile);
    else
        snprintf(file, sizeof file, "%s/%s", lpDirectory, lpFile);
    if (access(file, F_OK) != 0)
        return SE_ERR_FNF;
    if (!on_path(opener))
        return SE_ERR_NOASSOC;
    if (lpResult)
        strcpy(lpResult, opener);
    return FOUND;
}
