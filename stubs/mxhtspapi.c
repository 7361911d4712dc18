/* Stand-in for the bay driver library mxhtspapi.dll (built as libmxhtspapi.so). It plays the
   box's two hot-swap bays through the bays folder (see bays.h): disk N is plugged while the file
   diskN exists; button N is pressed while buttonN exists (a press is reported once: the file is
   deleted); every value set on LED N is appended to ledN, one per line. */
#include <sys/stat.h>
#include <unistd.h>
#include "bays.h"

static int handles_given;

int mxhtsp_open(void)
{
    struct stat st;
    if (stat(bays_dir(), &st) != 0 || !S_ISDIR(st.st_mode)) return -1;
    return ++handles_given;
}

static int valid(int handle)
{
    return handle > 0 && handle <= handles_given;
}

void mxhtsp_close(int handle)
{
}

int mxhtsp_is_disk_plugged(int handle, int disk)
{
    char path[4096];
    if (!valid(handle)) return -1;
    bays_path(path, sizeof path, "disk", disk);
    return access(path, F_OK) == 0 ? 1 : 0;
}

/* 0 when pressed, 1 when not. */
int mxhtsp_is_button_pressed(int handle, int button)
{
    char path[4096];
    if (!valid(handle)) return -1;
    bays_path(path, sizeof path, "button", button);
    return unlink(path) == 0 ? 0 : 1;
}

int mxhtsp_set_led(int handle, int led, int value)
{
    char path[4096];
    if (!valid(handle)) return -1;
    bays_path(path, sizeof path, "led", led);
    FILE *f = fopen(path, "a");
    if (!f) return -1;
    fprintf(f, "%d\n", value);
    fclose(f);
    return 0;
}

/* The "Usage=" of the disk that holds the partition (a drive letter such as D:), or -1. */
int mxhtsp_check_partition_usage(const char *name)
{
    int usage = -1;
    return bays_find_letter(name, &usage) < 0 ? -1 : usage;
}
