/* Stand-in for kernel32's two WOW64 file-system redirection functions, which LoginForm calls:
   they answer as a machine without WOW64 (nothing redirected, so nothing to disable or enable). */
int Wow64DisableWow64FsRedirection(void **oldValue)
{
    return 0;
}

int Wow64EnableWow64FsRedirection(int enable)
{
    return 0;
}
