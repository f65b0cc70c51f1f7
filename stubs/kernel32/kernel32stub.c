/* Stand-in for kernel32's GetPrivateProfileStringW (Mono on Linux has no kernel32.dll).
 * Mapped in by the dllmap in Userlist.exe.config; called members only.
 * Strings are UTF-16 as Mono marshals CharSet.Unicode; lpFilename keeps Windows path semantics
 * (backslashes as separators, case-insensitive file name). The INI file is read as ANSI (Latin-1). */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t WCHAR;

static size_t wlen(const WCHAR *s) { size_t n = 0; while (s[n]) n++; return n; }

/* Case-insensitive compare of a UTF-16 name with an INI text span. */
static int wsame(const WCHAR *w, const char *s, size_t n)
{
  size_t i;
  if (wlen(w) != n) return 0;
  for (i = 0; i < n; i++)
    if (w[i] > 0x7f ? w[i] != (unsigned char)s[i] : tolower(w[i]) != tolower((unsigned char)s[i])) return 0;
  return 1;
}

static char *trim(char *s, char **end)
{
  while (*s == ' ' || *s == '\t') s++;
  while (*end > s && ((*end)[-1] == ' ' || (*end)[-1] == '\t' || (*end)[-1] == '\r')) (*end)--;
  return s;
}

/* Opens the file named by a Windows path: '\' becomes '/', the file name matches case-insensitively. */
static FILE *open_ini(const WCHAR *wpath)
{
  char path[4096], *slash, *dir;
  size_t i, n = wlen(wpath);
  FILE *f;
  DIR *d;
  struct dirent *e;
  if (n >= sizeof path) return NULL;
  for (i = 0; i <= n; i++) path[i] = wpath[i] == '\\' ? '/' : (char)wpath[i];
  if ((f = fopen(path, "rb"))) return f;
  slash = strrchr(path, '/');
  dir = slash ? (slash == path ? "/" : path) : ".";
  if (slash) *slash = 0;
  if (!(d = opendir(dir))) return NULL;
  while ((e = readdir(d)))
    if (!strcasecmp(e->d_name, slash ? slash + 1 : path)) {
      char full[4096 + 256];
      snprintf(full, sizeof full, "%s/%s", dir, e->d_name);
      f = fopen(full, "rb");
      break;
    }
  closedir(d);
  return f;
}

/* Appends n chars of s at out[*pos], leaving room for the terminators; returns 0 when truncated. */
static int put(WCHAR *out, int size, int *pos, int room, const char *s, size_t n)
{
  size_t i;
  for (i = 0; i < n; i++) {
    if (*pos >= size - room) return 0;
    out[(*pos)++] = (unsigned char)s[i];
  }
  return 1;
}

int GetPrivateProfileStringW(const WCHAR *lpAppName, const WCHAR *lpKeyName, const WCHAR *lpDefault,
                             WCHAR *lpReturnedString, int nSize, const WCHAR *lpFileName)
{
  char line[4096];
  int pos = 0, insec = 0, found = 0;
  FILE *f;
  if (nSize <= 0) return 0;
  f = lpFileName ? open_ini(lpFileName) : NULL;
  while (f && !found && fgets(line, sizeof line, f)) {
    char *end = line + strcspn(line, "\n"), *s = trim(line, &end), *eq;
    if (*s == '[') {
      char *close = memchr(s, ']', end - s);
      insec = close && wsame(lpAppName, s + 1, close - s - 1);
      continue;
    }
    if (!insec || s == end || *s == ';') continue;
    eq = memchr(s, '=', end - s);
    {
      char *kend = eq ? eq : end, *k = trim(s, &kend);
      if (!lpKeyName) {
        /* all key names of the section, each '\0'-terminated, a second '\0' at the end */
        if (!put(lpReturnedString, nSize, &pos, 2, k, kend - k) || !put(lpReturnedString, nSize, &pos, 1, "", 1)) {
          if (nSize >= 2) { lpReturnedString[nSize - 2] = 0; pos = nSize - 2; } else pos = 0;
          lpReturnedString[nSize - 1] = 0;
          fclose(f);
          return pos;
        }
      } else if (wsame(lpKeyName, k, kend - k)) {
        char *vend = end, *v = eq ? trim(eq + 1, &vend) : end;
        if (vend - v >= 2 && (*v == '"' || *v == '\'') && vend[-1] == *v) { v++; vend--; }
        put(lpReturnedString, nSize, &pos, 1, v, vend - v);
        found = 1;
      }
    }
  }
  if (f) fclose(f);
  if (lpKeyName && !found && lpDefault) {
    size_t i, n = wlen(lpDefault);
    for (i = 0; i < n && pos < nSize - 1; i++) lpReturnedString[pos++] = lpDefault[i];
  }
  lpReturnedString[pos] = 0; /* the key list's final '\0' or the value's terminator */
  return pos;
}
