/* Stand-in for the drive-removal tool RemoveDriveByLetter.exe. Given a drive letter such as D:,
   it takes the disk that holds that drive out of the machine by deleting its diskN file in the
   bays folder (see bays.h); exits 1 where no disk holds the letter. */
#include "bays.h"

int main(int argc, char **argv)
{
    char path[4096];
    const char *letter = argc > 1 ? argv[1] : "";
    int disk = bays_find_letter(letter, NULL);
    if (disk < 0) {
        printf("No disk holds drive %s\n", letter);
        return 1;
    }
    bays_path(path, sizeof path, "disk", disk);
    if (remove(path) != 0) {
        perror(path);
        return 1;
    }
    printf("Drive %s removed: disk %d is out of the machine\n", letter, disk);
    return 0;
}
