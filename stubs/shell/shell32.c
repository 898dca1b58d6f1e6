/*
 * Stand-in for shell32.dll: see shell.h. An item-id list here is one SHITEMID holding a path
 * (a 16-bit size, the path and its NUL), then a zero size; it is allocated with malloc,
 * which the IMalloc from SHGetMalloc frees.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "shell.h"

typedef int (*browse_callback)(void *hwnd, unsigned int msg, void *lParam, void *lpData);

typedef struct
{
	void *hwndOwner;
	void *pidlRoot;
	char *pszDisplayName;
	const char *lpszTitle;
	unsigned int ulFlags;
	browse_callback lpfn;
	void *lParam;
	int iImage;
} BROWSEINFOA;

static void *make_pidl(const char *path)
{
	size_t length = strlen(path) + 1;
	uint16_t size = (uint16_t)(sizeof(uint16_t) + length);
	unsigned char *pidl = malloc(size + sizeof(uint16_t));
	if (pidl == NULL)
		return NULL;
	memcpy(pidl, &size, sizeof size);
	memcpy(pidl + sizeof size, path, length);
	memset(pidl + size, 0, sizeof(uint16_t));
	return pidl;
}

static const char *pidl_path(const void *pidl)
{
	return (const char *)pidl + sizeof(uint16_t);
}

int SHGetSpecialFolderLocation(void *hwndOwner, int nFolder, void **ppidl)
{
	static const struct { int id; const char *name; } folders[] = {
		{ 0x0000, "/Desktop" }, { 0x0005, "/Documents" }, { 0x0006, "/Favorites" },
		{ 0x0008, "/Recent" }, { 0x0009, "/SendTo" }, { 0x000B, "/Start Menu" },
		{ 0x0015, "/Templates" }, { 0x0027, "/Pictures" },
	};
	const char *home = getenv("HOME");
	const char *name = ""; /* the others (My Computer, Printers, ...): the home folder itself */
	char path[STUB_MAX_PATH];
	size_t i;

	for (i = 0; i < sizeof folders / sizeof folders[0]; i++)
		if (folders[i].id == nFolder)
			name = folders[i].name;

	snprintf(path, sizeof path, "%s%s", home ? home : "", name);
	*ppidl = make_pidl(path);
	return *ppidl ? 0 : -1;
}

void *SHBrowseForFolder(BROWSEINFOA *info)
{
	stub_window window = { 0 };
	const char *path = pidl_path(info->pidlRoot);
	const char *name;

	if (info->lpfn != NULL)
		info->lpfn(&window, BFFM_INITIALIZED, NULL, info->lParam);
	if (window.has_selection)
		path = window.selection;

	if (info->pszDisplayName != NULL)
	{
		name = strrchr(path, '/');
		name = (name != NULL && name[1] != '\0') ? name + 1 : path;
		strncpy(info->pszDisplayName, name, STUB_MAX_PATH - 1);
		info->pszDisplayName[STUB_MAX_PATH - 1] = '\0';
	}
	return make_pidl(path);
}

int SHGetPathFromIDList(const void *pidl, char *path)
{
	if (pidl == NULL || path == NULL)
		return 0;
	strncpy(path, pidl_path(pidl), STUB_MAX_PATH - 1);
	path[STUB_MAX_PATH - 1] = '\0';
	return 1;
}

/* IMalloc: IUnknown's three methods, then IMalloc's six, over malloc */
typedef struct malloc_object { const void *const *vtable; } malloc_object;

static int query_interface(malloc_object *self, const void *iid, void **out) { (void)iid; *out = self; return 0; }
static unsigned int add_ref(malloc_object *self) { (void)self; return 1; }
static unsigned int release(malloc_object *self) { (void)self; return 1; }
static void *alloc(malloc_object *self, size_t size) { (void)self; return malloc(size); }
static void *re_alloc(malloc_object *self, void *p, size_t size) { (void)self; return realloc(p, size); }
static void free_memory(malloc_object *self, void *p) { (void)self; free(p); }
static size_t get_size(malloc_object *self, void *p) { (void)self; (void)p; return (size_t)-1; }
static int did_alloc(malloc_object *self, void *p) { (void)self; (void)p; return -1; }
static void heap_minimize(malloc_object *self) { (void)self; }

static const void *const malloc_vtable[] = {
	(const void *)query_interface, (const void *)add_ref, (const void *)release,
	(const void *)alloc, (const void *)re_alloc, (const void *)free_memory,
	(const void *)get_size, (const void *)did_alloc, (const void *)heap_minimize,
};
static malloc_object shell_malloc = { malloc_vtable };

int SHGetMalloc(malloc_object **ppMalloc)
{
	*ppMalloc = &shell_malloc;
	return 0;
}
