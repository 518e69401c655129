/* Stand-in for SCSkin, the native window-skinning engine (the native half of this library),
   which is not part of this project. It only gives the managed half the entry points it calls.
   Its MFC exception helpers raise managed exceptions through the embedding API that the running
   mono exports. */

#include <stdio.h>

typedef struct _MonoObject MonoObject;
typedef struct _MonoException MonoException;
typedef struct _MonoClass MonoClass;
typedef struct _MonoImage MonoImage;
typedef struct _MonoProperty MonoProperty;

MonoImage *mono_get_corlib(void);
MonoException *mono_exception_from_name_msg(MonoImage *image, const char *name_space, const char *name, const char *msg);
MonoException *mono_get_exception_out_of_memory(void);
MonoClass *mono_object_get_class(MonoObject *obj);
MonoProperty *mono_class_get_property_from_name(MonoClass *klass, const char *name);
void mono_property_set_value(MonoProperty *prop, void *obj, void **params, MonoObject **exc);
void mono_raise_exception(MonoException *ex);

/* The C runtime's DLL entry point: the stand-in has nothing to start or stop. */
int _DllMainCRTStartup(void *instance, unsigned int reason, void *reserved)
{
    return 1;
}

/* Raises System.OutOfMemoryException. */
void AfxThrowMemoryException(void)
{
    mono_raise_exception(mono_get_exception_out_of_memory());
}

/* Raises a System.Runtime.InteropServices.COMException whose HResult is the code. */
void AfxThrowOleException(int hr)
{
    char message[32];
    void *params[1] = { &hr };
    MonoException *exception;

    snprintf(message, sizeof message, "HRESULT 0x%08X", (unsigned int)hr);
    exception = mono_exception_from_name_msg(mono_get_corlib(), "System.Runtime.InteropServices", "COMException", message);
    mono_property_set_value(mono_class_get_property_from_name(mono_object_get_class((MonoObject *)exception), "HResult"),
                            exception, params, NULL);
    mono_raise_exception(exception);
}
