/*
 * Stand-in for the menu calls of Windows's user32.dll that CModelessMsgBox makes to take Close off its system menu
 * (mapped by App.config's dllmap line, Mono). Windows under X here have no system menu: GetSystemMenu finds none,
 * GetMenuItemCount fails on it (-1) as Windows does on a missing menu, and RemoveMenu removes nothing.
 */

void *GetSystemMenu(void *hwnd, int revert) { (void)hwnd; (void)revert; return 0; }
int GetMenuItemCount(void *menu) { return menu ? 0 : -1; }
int RemoveMenu(void *menu, int position, int flags) { (void)menu; (void)position; (void)flags; return 0; }
