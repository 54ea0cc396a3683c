/*
 * Plain stand-in for the three kernel32.dll loader calls APIInterfaceWrapper.APIDelegate makes
 * (LoadLibraryEx, GetProcAddress, FreeLibrary), NOT Windows: it hands them to dlopen/dlsym/dlclose
 * so that Mono on Linux can load the SDK stand-in from a folder. The flags are not read.
 */
#include <dlfcn.h>

#define EXPORT __attribute__((visibility("default")))

EXPORT void *LoadLibraryEx(const char *path, void *reserved, unsigned flags) { return dlopen(path, RTLD_NOW); }
EXPORT void *GetProcAddress(void *lib, const char *name) { return dlsym(lib, name); }
EXPORT int FreeLibrary(void *lib) { return dlclose(lib) == 0; }
