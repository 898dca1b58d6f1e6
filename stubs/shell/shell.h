/*
 * Stand-in for the Windows shell (shell32.dll and user32.dll), which these machines lack.
 * Only what OpenFolderDialog calls; the picker answers as a user who presses OK at once.
 * A "window" handle is a pointer to a stub_window: the picker's state, which SendMessage fills.
 */
#ifndef SHELL_STUB_H
#define SHELL_STUB_H

#define STUB_MAX_PATH 260
#define BFFM_INITIALIZED 1
#define BFFM_SETSELECTIONA 0x466

typedef struct
{
	int has_selection;
	char selection[STUB_MAX_PATH];
} stub_window;

#endif
