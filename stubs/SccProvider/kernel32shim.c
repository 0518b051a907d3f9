/* Stand-in for kernel32's LoadLibrary, GetProcAddress and FreeLibrary, which 015's SFCCIManaged calls to load a
 * source-control provider and which Mono lacks off Windows: PeltaVik.CYDEBEX.dll.config maps kernel32.dll to this
 * library, which loads the provider with dlopen (the path arrives as UTF-16), finds its functions with dlsym and
 * unloads it with dlclose. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define EXPORT __attribute__((visibility("default")))

EXPORT void *LoadLibrary(const uint16_t *fileName)
{
	size_t n = 0, i;
	char *path;
	void *module;
	while (fileName[n] != 0)
	{
		n++;
	}
	path = malloc(n * 3 + 1);
	if (path == NULL)
	{
		return NULL;
	}
	for (i = 0, n = 0; fileName[i] != 0; i++)
	{
		uint32_t c = fileName[i];
		if (c >= 0xD800 && c < 0xDC00 && fileName[i + 1] >= 0xDC00 && fileName[i + 1] < 0xE000)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (fileName[++i] - 0xDC00);
		}
		if (c < 0x80)
		{
			path[n++] = (char)c;
		}
		else if (c < 0x800)
		{
			path[n++] = (char)(0xC0 | (c >> 6));
			path[n++] = (char)(0x80 | (c & 0x3F));
		}
		else if (c < 0x10000)
		{
			path[n++] = (char)(0xE0 | (c >> 12));
			path[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			path[n++] = (char)(0x80 | (c & 0x3F));
		}
		else
		{
			path[n++] = (char)(0xF0 | (c >> 18));
			path[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
			path[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			path[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	path[n] = '\0';
	module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
	if (module == NULL)
	{
		fprintf(stderr, "LoadLibrary: %s\n", dlerror());
	}
	free(path);
	return module;
}

EXPORT void *GetProcAddress(void *module, const char *procName)
{
	return (module == NULL) ? NULL : dlsym(module, procName);
}

EXPORT int FreeLibrary(void *module)
{
	return module != NULL && dlclose(module) == 0;
}
