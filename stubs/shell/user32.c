/* Stand-in for user32.dll: see shell.h. */
#include <stddef.h>
#include <string.h>
#include "shell.h"

void *GetActiveWindow(void)
{
	return NULL; /* no window is active */
}

/* Only the folder picker's window takes messages: BFFM_SETSELECTIONA with a path (wParam true) */
void *SendMessage(void *hwnd, int msg, int wParam, void *lParam)
{
	stub_window *window = hwnd;
	if (window == NULL || msg != BFFM_SETSELECTIONA || !wParam || lParam == NULL)
		return NULL;
	strncpy(window->selection, lParam, STUB_MAX_PATH - 1);
	window->selection[STUB_MAX_PATH - 1] = '\0';
	window->has_selection = 1;
	return NULL;
}
