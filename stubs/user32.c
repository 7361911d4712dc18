/* Stand-in for user32's system menu calls (user32.dll, built as libuser32.so). X has no Windows
   system menu: GetSystemMenu hands out a non-zero handle and DeleteMenu succeeds. */
int GetSystemMenu(void *window, int revert)
{
    return 1;
}

int DeleteMenu(int menu, int position, int flags)
{
    return 1;
}
