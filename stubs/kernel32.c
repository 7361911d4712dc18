/* Stand-in for kernel32's private profile calls (kernel32.dll, built as libkernel32.so):
   GetPrivateProfileString and WritePrivateProfileString with Windows' rules: a backslash in the
   path separates folders, sections and keys match without regard to case, values are trimmed. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define TEXT_MAX 4096

static void unix_path(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src);
    for (char *p = dst; *p; p++)
        if (*p == '\\') *p = '/';
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
    return s;
}

/* The name of a trimmed "[name]" line, or NULL. */
static char *section_of(char *line)
{
    char *end = strchr(line, ']');
    if (*line != '[' || !end) return NULL;
    *end = 0;
    return trim(line + 1);
}

/* The key of a trimmed "key=value" line, its value through *value; NULL for other lines. */
static char *key_of(char *line, char **value)
{
    char *eq = strchr(line, '=');
    if (!eq) return NULL;
    *eq = 0;
    *value = trim(eq + 1);
    return trim(line);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char path[TEXT_MAX], line[TEXT_MAX], found[TEXT_MAX];
    snprintf(found, sizeof found, "%s", def ? def : "");
    unix_path(path, sizeof path, file);
    FILE *f = fopen(path, "r");
    if (f) {
        int in_section = 0;
        while (fgets(line, sizeof line, f)) {
            char *text = trim(line), *name, *value;
            if ((name = section_of(text)) != NULL) {
                in_section = strcasecmp(name, section) == 0;
            } else if (in_section && (name = key_of(text, &value)) != NULL && strcasecmp(name, key) == 0) {
                snprintf(found, sizeof found, "%s", value);
                break;
            }
        }
        fclose(f);
    }
    if (size <= 0) return 0;
    int length = (int)strlen(found);
    if (length > size - 1) length = size - 1;
    memcpy(ret, found, length);
    ret[length] = 0;
    return length;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char path[TEXT_MAX], line[TEXT_MAX];
    char **lines = NULL;
    long count = 0, section_at = -1, key_at = -1, insert_at = -1;
    unix_path(path, sizeof path, file);
    FILE *f = fopen(path, "r");
    if (f) {
        while (fgets(line, sizeof line, f)) {
            line[strcspn(line, "\r\n")] = 0;
            lines = realloc(lines, (count + 1) * sizeof *lines);
            lines[count++] = strdup(line);
        }
        fclose(f);
    }
    /* The key's line, or the line after the section's last non-blank one, where it goes. */
    for (long i = 0, in_section = 0; i < count && key_at < 0; i++) {
        char *text, *name, *old;
        snprintf(line, sizeof line, "%s", lines[i]);
        text = trim(line);
        if ((name = section_of(text)) != NULL) {
            in_section = section_at < 0 && strcasecmp(name, section) == 0;
            if (in_section) section_at = i, insert_at = i + 1;
        } else if (in_section && *text) {
            insert_at = i + 1;
            if ((name = key_of(text, &old)) != NULL && strcasecmp(name, key) == 0) key_at = i;
        }
    }
    f = fopen(path, "w");
    if (f) {
        for (long i = 0; i < count; i++) {
            if (i == key_at) fprintf(f, "%s=%s\n", key, value);
            else fprintf(f, "%s\n", lines[i]);
            if (i + 1 == insert_at && key_at < 0) fprintf(f, "%s=%s\n", key, value);
        }
        if (section_at < 0) fprintf(f, "%s[%s]\n%s=%s\n", count ? "\n" : "", section, key, value);
        fclose(f);
    }
    for (long i = 0; i < count; i++) free(lines[i]);
    free(lines);
    return f != NULL;
}
