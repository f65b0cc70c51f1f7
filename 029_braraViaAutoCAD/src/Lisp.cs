/*
 * Gives managed code access to AutoLISP in the running AutoCAD in two ways: P/Invoke into acad.exe
 * exports for symbols, queued expressions, posted commands and command calls, and late-bound COM
 * through a VisualLisp application object. The COM object is cached in a static field that Init
 * fills on first use and Close releases. VLispExecute depends on Init and builds its evaluator
 * through the private Get, Item and Call helpers, which all route into Invoke. IsRegenCmd and
 * IsZoomCmd are plain string tests on command names.
 */
using System;
using System.Reflection;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Manage lisp resources
    /// </summary>
    public static class Lisp
    {

        #region '    External code imports
        /// <summary>
        /// The native entry points are bound with Cdecl and Unicode marshalling, so managed strings
        /// arrive as wide-character pointers; SuppressUnmanagedCodeSecurity skips the per-call
        /// security stack walk.
        /// </summary>
        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "acedGetSym")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedGetSym(string args,
            out IntPtr result);

        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "acedPutSym")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedPutSym(string args,
            IntPtr result);

        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "acedInvoke")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedInvoke(IntPtr args,
            IntPtr result);

        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "acedCmd")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedCmd(IntPtr resBuf);

        /// <summary>
        /// This and the two PostCommand imports use C++ decorated entry names, so they bind only
        /// when the exported name matches exactly.
        /// </summary>
        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "?acedInitDialog@@YAHH@Z")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern bool acedInitDialog(
            bool useDialog);

        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "ads_queueexpr")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int ads_queueexpr(
            string strExpr);

        /// <summary>
        /// The two PostCommand imports differ only in decorated name; PostCmd picks one at run
        /// time.
        /// </summary>
        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "?acedPostCommand@@YAHPB_W@Z")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedPostCommandx86(
            string strExpr);

        [DllImport("acad.exe",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Unicode,
            EntryPoint = "?acedPostCommand@@YAHPEB_W@Z")]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedPostCommandx64(
            string strExpr);

        #endregion

        #region '    VisualLisp using ICOM

        /// <summary>
        /// Cached VisualLisp COM object shared by every VLispExecute call; null means not yet
        /// attached or already released.
        /// </summary>
        private static object _VLisp = null;

        /// <summary>
        /// Avoid low level error for missing ActiveX
        /// </summary>
        private static void Init()
        {
            if (_VLisp == null)
            {
                try
                {
                    // First try to attach to a running instance; the exception is swallowed so a
                    // missing ActiveX class leaves the field null instead of throwing.
                    _VLisp = Marshal.GetActiveObject("VL.Application.16");
                }
                catch { }
                if (_VLisp == null)
                {
                    try
                    {
                        // Only when attaching failed, create a new instance from the same ProgID;
                        // a failure here also leaves the field null, which VLispExecute treats as
                        // unavailable.
                        _VLisp = Microsoft.VisualBasic.Interaction.CreateObject("VL.Application.16");
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Close VisualLisp before closing AutoCAD
        /// This prevent COMException: Operation not permitted during modal command processing
        /// </summary>
        public static void VLispClose()
        {
            Close();
        }
        private static void Close()
        {
            // The field is cleared so that a later Init attaches or creates a new object.
            Close(_VLisp);  // Must release managed wrappers to closeout the application.
            _VLisp = null;
        }

        private static void Close(object oComObj)
        {
            // Null and non-COM objects are ignored, so callers can pass results of failed Get or
            // Call calls straight in.
            if (oComObj != null && Marshal.IsComObject(oComObj))
            {
                Marshal.ReleaseComObject(oComObj);
                oComObj = null;
            }
        }
        /// <summary>
        /// Late-bound call through reflection on the COM wrapper's type; any exception, including a
        /// TargetInvocationException carrying the COM error, is caught and null is returned, so
        /// callers see failure only as a null result.
        /// </summary>
        private static object Invoke(object oComObj, string strMember,
            BindingFlags nFlags, params object[] arrArgs)
        {
            object oRet = null;
            try
            {
                oRet = oComObj.GetType().InvokeMember(strMember, nFlags,
                        null, oComObj, arrArgs);
            }
            catch (TargetInvocationException ex)
            {
                string strMsg = ex.Message;
            }
            catch (System.Exception ex)
            {
                string strMsg = ex.Message;
            }
            return oRet;
        }
        /// <summary>
        /// Do, Get and Set only fix the binding flag, so one Invoke serves method calls, property
        /// reads and property writes.
        /// </summary>
        private static object Do(object oComObj, string strMember,
            params object[] arrArgs)
        {
            return Invoke(oComObj, strMember, BindingFlags.InvokeMethod,
                          arrArgs);
        }
        private static object Get(object oComObj, string strMember,
            params object[] arrArgs)
        {
            return Invoke(oComObj, strMember, BindingFlags.GetProperty,
                          arrArgs);
        }
        private static object Set(object oComObj, string strMember,
            params object[] arrArgs)
        {
            return Invoke(oComObj, strMember, BindingFlags.SetProperty,
                          arrArgs);
        }
        /// <summary>
        /// Reads the indexed Item property, used here to fetch a named function from the Functions
        /// collection.
        /// </summary>
        private static object Item(object oComObj, string strName)
        {
            return Get(oComObj, "Item", strName);
        }
        /// <summary>
        /// Calls Funcall on a function object with a single argument.
        /// </summary>
        private static object Call(object oComObj, object uValue)
        {
            return Do(oComObj, "Funcall", uValue);
        }

        /// <summary>
        /// Evaluates an AutoLISP expression string and returns the COM result, or null if
        /// VisualLisp is unavailable or a step fails.
        /// </summary>
        public static object VLispExecute(string strExpression)
        {
            object oRet = null;

            Init();


            if (_VLisp != null)
            {
                object oActiveDoc = Get(_VLisp, "ActiveDocument");
                object oFunctions = Get(oActiveDoc, "Functions");
                object oReadFun = Item(oFunctions, "read");
                object oLoadFun = Item(oFunctions, "eval");
                // Reading the defun text turns it into a list, and evaluating that list defines
                // read-eval in the active document; this runs on every call, redefining the
                // function each time.
                object oLispString = Call(oReadFun,
                    "(defun read-eval (arg)"
                    + "(eval (read arg)))");

                object oFun = Call(oLoadFun, oLispString);
                object oReadEvalFun = Item(oFunctions, "read-eval");

                // Example: for "(+ 1 2)", read-eval reads the string into a list and evaluates it,
                // and Funcall's return value for that evaluation becomes the result.
                oRet = Call(oReadEvalFun, strExpression);

                // Each intermediate wrapper is released explicitly; the cached _VLisp stays alive
                // for later calls until VLispClose.
                Close(oFun);
                Close(oLispString);
                Close(oReadEvalFun);
                Close(oLoadFun);
                Close(oReadFun);
                Close(oFunctions);
                Close(oActiveDoc);
            }

            return oRet;
        }
        #endregion


        #region '    acedGetSym methods

        /// <summary>
        /// True when GetSym resolves the name to a non-null buffer.
        /// </summary>
        public static bool IsSym(string strName)
        {
            return GetSym(strName) != null;
        }
        /// <summary>
        /// Return the symbol or NULL (in contrast to Utility Acceda which crash if undefined)
        /// </summary>
        public static ResultBuffer GetSym(string strName)
        {
            IntPtr result = IntPtr.Zero;
            int iRes = acedGetSym(strName, out result);
            // Only a normal status with a non-null pointer is wrapped; the true argument creates
            // the ResultBuffer with auto-delete, so the managed wrapper owns the native list.
            if (iRes == 5100 && result != IntPtr.Zero)  //RTNORM
                return (ResultBuffer)DisposableWrapper.Create(
                    typeof(ResultBuffer), result, true);
            else
                return null;
        }
        /// <summary>
        /// Define a new symbolr
        /// </summary>
        public static int SetSym(string strName, ResultBuffer rb)
        {
            // rb must not be null, since its UnmanagedObject is read; the native status code is
            // returned as it is.
            return acedPutSym(strName, rb.UnmanagedObject);
        }

        #endregion

        #region '    acedSendExpr methods

        /// <summary>
        /// Send a unmanaged PostCommand() (required to be on the command stack at the LISP level)
        /// </summary>
        public static int PostCmd(string strCmd)
        {
            // Selects the decorated-name import that matches the bitness reported by
            // Common.OS.Is64Bit.
            return Common.OS.Is64Bit ? acedPostCommandx64(strCmd) : acedPostCommandx86(strCmd);
        }
        /// <summary>
        /// Execute unmanaged Lisp expressions (ans)
        /// </summary>
        public static int SendExpr(string strExpr)
        {
            // Queues the expression text for AutoLISP evaluation and returns the native status
            // code unchanged.
            return ads_queueexpr(strExpr);
        }

        /// <summary>
        /// A managed invoke is giving exeception 'Check the ActiveX ExternalReferences settings'
        /// so Lisp access must be relats on unmanaed invoke, as a workaround the AutoCAD command
        /// system form the .Net environment replicates the same native invoke.
        /// </summary>
        public static void StartCmd(string strCmd, bool doInitDlg=false)
        {
            ResultBuffer args = new ResultBuffer();
            // The command string goes as a single text item in a result-buffer list.
            args.Add(new TypedValue((int) LispDataType.Text, strCmd));
            IntPtr pResBuf = args.UnmanagedObject;
            // When requested, acedInitDialog(true) is called before the command, so the command is
            // asked to use its dialog.
            if (doInitDlg) acedInitDialog(true);
            acedCmd(pResBuf);  // unmanaged command
        }
        public static bool IsRegenCmd(string strCmd)
        {
            // Exact, case-sensitive matches only, so "regen" returns false.
            return  strCmd == "REGEN" || strCmd == "REGENALL" || strCmd == "REDRAW";
        }
        public static bool IsZoomCmd(string strCmd)
        {
            // Every name in IsRegenCmd is also listed here, so a regen command counts as a zoom
            // command too.
            return strCmd == "ZOOM" || strCmd == "PAN" || strCmd == "REGEN" || strCmd == "REGENALL"
                    || strCmd == "REDRAW" || strCmd == "ORBIT" || strCmd == "SCROLL" || strCmd == "INTELLIPAN" 
                    || strCmd == "INTELLIZOOM" || strCmd == "VPORTS";
        }

        #endregion

    }

}
