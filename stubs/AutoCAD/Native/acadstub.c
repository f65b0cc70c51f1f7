/* Stand-in for the native AutoCAD entry points (acad.exe, AcCore.dll, AcDb18.dll, acblock.arx) that the plug-ins import
   with DllImport. Built as libacadstub.so; the host (stubs/AutoCAD/Host) maps those library names to it and registers
   managed callbacks with acadstub_init, to which each entry point hands its call. resbuf chains are built and read by the
   managed side only (Autodesk.AutoCAD.Runtime.Resbuf), so this file passes pointers through untouched.
   The decorated (MSVC) entry names, e.g. ?acedPostCommand@@YAHPEB_W@Z, cannot be ELF symbols ('@' marks symbol versions):
   each is exported under its plain name and the host's dllmap maps the decorated names to it (Host/NativeBridge.cs).
   Drawing entry points (acedGrDraw, acedGrVecs, acedRedraw) are accepted without drawing. */
#include <stdint.h>
#include <stddef.h>

#define RTNORM 5100
#define RTERROR (-5001)
#define EXPORT __attribute__((visibility("default")))

enum { GETSYM, PUTSYM, INVOKE, CMD, QUEUEEXPR, POSTCOMMAND, GETADSNAME, ENTGET, GETENV, SETENV, SYSVARLIST, NCALLBACKS };
static void *cb[NCALLBACKS];

EXPORT void acadstub_init(void **callbacks, int n)
{
    for (int i = 0; i < n && i < NCALLBACKS; i++) cb[i] = callbacks[i];
}

typedef int (*str_ptr_fn)(const void *, void *);
typedef int (*ptr_fn)(void *);
typedef int (*ptr_ptr_fn)(void *, void *);
typedef void *(*ptr_ret_fn)(void *);

EXPORT int acedGetSym(const void *name, void **result) { return cb[GETSYM] ? ((str_ptr_fn)cb[GETSYM])(name, result) : RTERROR; }
EXPORT int acedPutSym(const void *name, void *value) { return cb[PUTSYM] ? ((str_ptr_fn)cb[PUTSYM])(name, value) : RTERROR; }
EXPORT int acedInvoke(void *args, void **result) { return cb[INVOKE] ? ((ptr_ptr_fn)cb[INVOKE])(args, result) : RTERROR; }
EXPORT int acedCmd(void *rb) { return cb[CMD] ? ((ptr_fn)cb[CMD])(rb) : RTERROR; }
EXPORT int acedCmdS(void *rb) { return acedCmd(rb); }
EXPORT int ads_queueexpr(const void *expr) { return cb[QUEUEEXPR] ? ((ptr_fn)cb[QUEUEEXPR])((void *)expr) : RTERROR; }

EXPORT int acedPostCommand(const void *expr) { return cb[POSTCOMMAND] ? ((ptr_fn)cb[POSTCOMMAND])((void *)expr) : 0; }

/* There is no dialog state to set up; the previous setting is returned. */
static int init_dialog = 0;
EXPORT int acedInitDialog(int use) { int old = init_dialog; init_dialog = (use & 0xff) != 0; return old; }

/* ads_name: two pointer-sized slots; the first holds the object id. The id arrives as the ObjectId struct's value. */
EXPORT int acdbGetAdsName(intptr_t *name, intptr_t id) { return cb[GETADSNAME] ? ((ptr_ptr_fn)cb[GETADSNAME])(name, (void *)id) : 1; }
EXPORT void *acdbEntGet(intptr_t *name) { return cb[ENTGET] ? ((ptr_ret_fn)cb[ENTGET])(name) : NULL; }

EXPORT int acedGetEnv(const void *name, void *buffer) { return cb[GETENV] ? ((str_ptr_fn)cb[GETENV])(name, buffer) : RTERROR; }
EXPORT int acedSetEnv(const void *name, const void *value) { return cb[SETENV] ? ((str_ptr_fn)cb[SETENV])(name, (void *)value) : RTERROR; }

EXPORT int acedGetSysvarList(void **names) { return cb[SYSVARLIST] ? ((ptr_fn)cb[SYSVARLIST])(names) : RTERROR; }

/* No drawing surface: vectors and redraws are accepted. */
EXPORT int acedGrDraw(const double *from, const double *to, int color, int highlight) { return RTNORM; }
EXPORT int acedGrVecs(const void *vlist, const double *matrix) { return RTNORM; }
EXPORT int acedRedraw(const void *name, int mode) { return RTNORM; }

/* There are no window messages to filter: registering succeeds, the hook is never called. */
EXPORT int acedRegisterFilterWinMsg(void *hook) { return 1; }
EXPORT int acedRemoveFilterWinMsg(void *hook) { return 1; }

/* acblock.arx: no thumbnail can be rendered; returns Acad::eNotImplementedYet. */
EXPORT int acdbMakeDrawingPreview(void *db, int unused) { return 1; }
