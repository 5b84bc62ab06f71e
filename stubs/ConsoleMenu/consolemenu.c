/* Stand-in, for Mono on Linux, for the three Windows calls RalvaVio (013) makes to take Close off
 * its console window's menu: GetConsoleWindow (kernel32.dll), GetSystemMenu and DeleteMenu
 * (user32.dll). A Linux terminal has no such window or menu, so there is nothing to remove: each
 * answers as Windows does when there is no console window (a null handle, a failed delete).
 * RalvaVio.exe.config maps both DLLs to the library built from this file (libconsolemenu.so). */
#include <stddef.h>

void *GetConsoleWindow(void) { return NULL; }

void *GetSystemMenu(void *hWnd, int bRevert) { (void)hWnd; (void)bRevert; return NULL; }

int DeleteMenu(void *hMenu, int nPosition, int wFlags) { (void)hMenu; (void)nPosition; (void)wFlags; return 0; }
