/* Stand-in for SCSkin, the native window-skinning engine (the native half of this library),
   which is not part of this project. It only gives the managed half the entry points it calls. */

/* The C runtime's DLL entry point: the stand-in has nothing to start or stop. */
int _DllMainCRTStartup(void *instance, unsigned int reason, void *reserved)
{
    return 1;
}
