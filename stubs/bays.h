/* Shared by the C stand-ins of stubs/: the folder that plays the machine's disks and the bay
   hardware (the folder named by MXHTSP_BAYS, or "bays" in the current folder), its file names,
   and the lookup of a disk file by one of its "DriveLetter=" lines. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define BAYS_MAX_DISK 2

static const char *bays_dir(void)
{
    const char *dir = getenv("MXHTSP_BAYS");
    return dir && *dir ? dir : "bays";
}

/* "<bays folder>/<name><n>", e.g. bays/disk1 or bays/led0. */
static void bays_path(char *buf, size_t size, const char *name, int n)
{
    snprintf(buf, size, "%s/%s%d", bays_dir(), name, n);
}

/* The index of the disk file that holds the drive letter, or -1; *usage gets its "Usage=". */
static int bays_find_letter(const char *letter, int *usage)
{
    char path[4096], line[512];
    for (int n = 0; n <= BAYS_MAX_DISK; n++) {
        bays_path(path, sizeof path, "disk", n);
        FILE *f = fopen(path, "r");
        if (!f) continue;
        int found = 0, value = -1;
        while (fgets(line, sizeof line, f)) {
            line[strcspn(line, "\r\n")] = 0;
            if (strncmp(line, "DriveLetter=", 12) == 0 && strcasecmp(line + 12, letter) == 0) found = 1;
            else if (strncmp(line, "Usage=", 6) == 0) value = atoi(line + 6);
        }
        fclose(f);
        if (found) {
            if (usage) *usage = value;
            return n;
        }
    }
    return -1;
}
