using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    ///  AutoCAD LISP utility class
    /// </summary>
    public static class Lisp
    {
        /// <summary>
        /// Retrieves the value of the Autocad symbol specified in args
        /// </summary>
        /// <param name="args">Name of symbol to retrieve value of</param>
        /// <param name="result">The pointer to the Autocad symbol</param>
        /// <returns>5100 if successful</returns>
        [DllImport("AcCore.dll", EntryPoint = "acedGetSym", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedGetSym(string args, out IntPtr result);

        /// <summary>
        /// Counterpart of acedGetSym. Writes the value in the result buffer at the given pointer to
        /// the named symbol and returns the raw status.
        /// </summary>
        [DllImport("AcCore.dll", EntryPoint = "acedPutSym", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedPutSym(string args, IntPtr result);

        /// <summary>
        /// Invokes a command in the console
        /// </summary>
        /// <param name="args">A pointer to a result buffer lisp containing the command args</param>
        /// <param name="result">A pointer to a result buffer containing the result of the command</param>
        /// <returns>5100 if succesful</returns>
        [DllImport("AcCore.dll", EntryPoint = "acedInvoke", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedInvoke(IntPtr args, IntPtr result);

        /// <summary>
        /// Invokes a command in the console
        /// </summary>
        /// <param name="resBuf">A pointer to a result buffer lisp containing the command args</param>
        /// <returns>5100 if successful</returns>
        [DllImport("AcCore.dll", EntryPoint = "acedCmdS", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedCmd(IntPtr resBuf);

        /// <summary>
        /// intercepts and blocks a subsequent command-line entry for a dialog
        /// </summary>
        /// <param name="useDialog">Whether or not to use a dialog box</param>
        /// <returns>True if subsequent command is completed</returns>
        [DllImport("AcCore.dll", EntryPoint = "?acedInitDialog@@YA_N_N@Z", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern bool acedInitDialog(bool useDialog);

        /// <summary>
        /// Evaluates a string as an Autocad lisp expression
        /// </summary>
        /// <param name="strExpr">The expression to evaluate</param>
        [DllImport("AcCore.dll", EntryPoint = "ads_queueexpr", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int ads_queueexpr(string strExpr);

        /// <summary>
        /// Evaluates and executes the command and its arguments contained in
        /// the string strExpr, even in a modal dialog box in AutoCAD.
        /// </summary>
        /// <param name="strExpr">An AutoLISP expression to execute</param>
        /// <returns>True if the command was successfully executed</returns>
        [DllImport("AcCore.dll", EntryPoint = "?acedPostCommand@@YA_NPPB_W@Z", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedPostCommandx86(string strExpr);

        /// <summary>
        /// Evaluates and executes the command and its arguments contained in
        /// the string strExpr, even in a modal dialog box in AutoCAD.
        /// </summary>
        /// <param name="strExpr">An AutoLISP expression to execute</param>
        /// <returns>True if the command was successfully executed</returns>
        [DllImport("AcCore.dll", EntryPoint = "?acedPostCommand@@YA_NPEB_W@Z", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        static extern int acedPostCommandx64(string strExpr);

        /// <summary>
        /// Cached VLisp COM object shared by every call. It stays null when Init can neither attach
        /// nor create one, and VLispExecute then returns null.
        /// </summary>
        static object _VLisp = null;

        /// <summary>
        /// Initializes the VLisp activex object
        /// </summary>
        private static void Init()
        {
            // Only a call that finds no cached object tries to attach or create, so a failed
            // attempt is retried on the next call.
            if (_VLisp == null)
            {
                // GetTypeFromProgID returns null for an unregistered ProgID. CreateInstance then
                // throws, the exception is swallowed, and _VLisp stays null.
                Type oType = Type.GetTypeFromProgID("VL.Application.16");

                // Attaching to an already running instance comes first. GetActiveObject throws
                // when none is registered, and that exception is swallowed so creation can be
                // tried.
                try { _VLisp = Marshal.GetActiveObject("VL.Application.16"); }
                catch { }

                if (_VLisp == null)
                {
                    // A new instance is started only when attaching failed.
                    try { _VLisp = Activator.CreateInstance(oType, false); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Closes the VLisp activex object
        /// </summary>
        private static void Close() { Close(_VLisp); _VLisp = null; }

        /// <summary>
        /// Releases the COM object
        /// </summary>
        /// <param name="oComObj">The COM object</param>
        private static void Close(object oComObj)
        {
            if (oComObj != null)
            {
                // ReleaseComObject throws for objects that are not COM objects, so plain values
                // returned by Funcall, such as strings or numbers, are skipped.
                if (Marshal.IsComObject(oComObj))
                {
                    Marshal.ReleaseComObject(oComObj);
                    oComObj = null;
                }
            }
        }

        /// <summary>
        /// Invokes a method/property of the activex com object
        /// </summary>
        /// <param name="oComObj">The activex object</param>
        /// <param name="strMember">The name of the member to invoke</param>
        /// <param name="nFlags">The binding flags</param>
        /// <param name="arrArgs">Any arguments required for the method</param>
        /// <returns>An object produced by the member</returns>
        private static object Invoke(object oComObj, string strMember, BindingFlags nFlags, params object[] arrArgs)
        {
            object oInvoke = null;

            try
            {
                // Late-bound call through the COM type. Any failure, including an exception thrown
                // by the member itself, is swallowed and gives null, so a failed call looks the
                // same as a null result.
                oInvoke = oComObj.GetType().InvokeMember(strMember, nFlags, null, oComObj, arrArgs);
            }
            catch (TargetInvocationException target) { string strTarget = target.Message; }
            catch (Exception ex) { string strExc = ex.Message; }

            return oInvoke;
        }

        /// <summary>
        /// Calls the requested method on the activex object
        /// </summary>
        /// <param name="oComObj">The com object</param>
        /// <param name="strMember">The method name</param>
        /// <param name="arrArgs">The arguments for the method</param>
        /// <returns>The result of the method call</returns>
        private static object Do(object oComObj, string strMember, params object[] arrArgs) { return Invoke(oComObj, strMember, BindingFlags.InvokeMethod, arrArgs); }

        /// <summary>
        /// Calls the requested get property member on the activex object
        /// </summary>
        /// <param name="oComObj">The com object</param>
        /// <param name="strMember">The property member name</param>
        /// <param name="arrArgs">The arguments for the member</param>
        /// <returns>The value of the object</returns>
        private static object Get(object oComObj, string strMember, params object[] arrArgs) { return Invoke(oComObj, strMember, BindingFlags.GetProperty, arrArgs); }

        /// <summary>
        /// Calls the requested set property member on the activex object
        /// </summary>
        /// <param name="oComObj">The com object</param>
        /// <param name="strMember">The property member name</param>
        /// <param name="arrArgs">The arguments for the member</param>
        /// <returns>The value of the object</returns>
        private static object Set(object oComObj, string strMember, params object[] arrArgs) { return Invoke(oComObj, strMember, BindingFlags.SetProperty, arrArgs); }

        /// <summary>
        /// An item within a list
        /// </summary>
        /// <param name="oComObj">The com object</param>
        /// <param name="strName">The name of the item</param>
        /// <returns>The value of the item in the list</returns>
        private static object Item(object oComObj, string strName) { return Get(oComObj, "Item", strName); }

        /// <summary>
        /// Calls a function and its arguments in ThisDrawing.Functions
        /// </summary>
        /// <param name="oComObj">The com object</param>
        /// <param name="uValue">The value of the map funtion</param>
        /// <returns>A reference to the function</returns>
        private static object Call(object oComObj, object uValue) { return Do(oComObj, "Funcall", uValue); }

        /// <summary>
        /// Close the current active VLisp com object
        /// </summary>
        public static void VLispClose() { Close(); }

        /// <summary>
        /// Builds a VLisp executed expression
        /// </summary>
        /// <param name="strExpression">The lisp expression to evaluate</param>
        /// <returns>The results of the expression</returns>
        public static object VLispExecute(string strExpression)
        {
            object oResult = null;

            Init();

            if (_VLisp != null)
            {
                //ActiveDocument
                object oActiveDoc = Get(_VLisp, "ActiveDocument");

                //ActiveDocument.Functions
                object oVLispFunc = Get(oActiveDoc, "Functions");

                //ThisDrawing.Functions("read")
                object fRead = Item(oVLispFunc, "read");
                //ThisDrawing.Functions("eval")
                object fEval = Item(oVLispFunc, "eval");

                // Calling "read" on the defun text turns it into a list, and calling "eval" on
                // that list defines read-eval in the drawing. This must happen before Item looks
                // up read-eval.
                object uRead = Call(fRead, "(defun read-eval (arg)(eval (read arg)))");
                object uEval = Call(fEval, uRead);

                //ThisDrawing.Functions("read-eval")
                object fReadEval = Item(oVLispFunc, "read-eval");

                // The caller's text is read and then evaluated, so "(+ 1 2)" yields 3.
                oResult = Call(fReadEval, strExpression);

                // Intermediate COM objects are released in reverse order of acquisition. The
                // cached _VLisp itself is kept until VLispClose.
                Close(uEval);
                Close(uRead);
                Close(fReadEval);
                Close(fEval);
                Close(fRead);
                Close(oVLispFunc);
                Close(oActiveDoc);
            }
            return oResult;
        }

        /// <summary>
        /// Queries for the exsistance of a symbol in the current Autocad instance
        /// </summary>
        /// <param name="strName">The name of the symbol</param>
        /// <returns>True if the symbol exists, false otherwise</returns>
        public static bool IsSym(string strName)
        {
            // Any failed lookup, whether a non-OK status or a null pointer, reports false.
            return GetSym(strName) != null;
        }

        /// <summary>
        /// Returns the requested Autocad symbol
        /// </summary>
        /// <param name="strName">Name of the symbol</param>
        /// <returns>The found symbol</returns>
        public static ResultBuffer GetSym(string strName)
        {
            IntPtr result = IntPtr.Zero;

            // Autodesk.AutoCAD.Runtime.ErrorStatus.OK
            const int ok = 5100;
            int status = acedGetSym(strName, out result);

            // A buffer is wrapped only when the status is OK and a pointer came back; every other
            // outcome yields null. The wrapper is created with autoDelete true, so disposing it
            // frees the native buffer.
            if (status == ok && result != IntPtr.Zero)
                return (ResultBuffer)Autodesk.AutoCAD.Runtime.DisposableWrapper.Create(typeof(ResultBuffer), result, true);

            return null;
        }

        /// <summary>
        /// Sets a symbol to a value
        /// </summary>
        /// <param name="strName">The name of the symbol</param>
        /// <param name="rb">The ResultBuffer containing the value to change to</param>
        /// <returns>An OK error code</returns>
        public static int SetSym(string strName, ResultBuffer rb)
        {
            // rb must not be null. The raw status is returned unchanged, with 5100 meaning OK as
            // in GetSym.
            return acedPutSym(strName, rb.UnmanagedObject);
        }

        /// <summary>
        /// Post an AutoCAD command, allowing embedded commands to work correctly
        /// </summary>
        /// <param name="strCmd">Command to post</param>
        /// <returns>True if command succeeded</returns>
        public static int PostCmd(string strCmd)
        {
            // The string is queued with activate true, wrapUpInactiveDoc false and echoCommand
            // true. It runs after control returns to the host, not inside this call.
            Docs.CurrentDoc.SendStringToExecute(strCmd, true, false, true);

            // Always 0; it says nothing about whether the queued command succeeded.
            return 0;
        }

        /// <summary>
        /// Queues the expression through ads_queueexpr and returns its raw status.
        /// </summary>
        public static int SendExpr(string strExpr)
        {
            int nSend = ads_queueexpr(strExpr);
            return nSend;
        }

        /// <summary>
        /// Build a result Buffer and invoke an Autocad command
        /// </summary>
        /// <param name="strCmd">Command to invoke</param>
        public static void StartCmd(string strCmd, bool doInitDlg = false)
        {
            // The buffer holds a single text item, so only a command name such as "REGEN" is
            // passed, with no arguments.
            ResultBuffer oResBuffer = new ResultBuffer();
            oResBuffer.Add(new TypedValue((int)LispDataType.Text, strCmd));

            IntPtr pResBuffer = oResBuffer.UnmanagedObject;

            // The dialog request is made immediately before the command so that it applies to that
            // command.
            if (doInitDlg)
                acedInitDialog(true);

            // The returned status is ignored.
            acedCmd(pResBuffer);
        }

        /// <summary>
        /// Exact, case-sensitive match on upper-case names, so "regen" gives false.
        /// </summary>
        public static bool IsRegenCmd(string strCmd)
        {
            return strCmd == "REGEN" || strCmd == "REGENALL" || strCmd == "REDRAW";
        }
        /// <summary>
        /// Covers every name IsRegenCmd accepts plus commands that change the view, using the same
        /// case-sensitive match.
        /// </summary>
        public static bool IsZoomCmd(string strCmd)
        {
            return strCmd == "ZOOM" || strCmd == "PAN" || strCmd == "REGEN" || strCmd == "REGENALL" ||
                strCmd == "REDRAW" || strCmd == "ORBIT" || strCmd == "SCROLL" || strCmd == "INTELLIPAN" || strCmd == "INTELLIZOOM" || strCmd == "VPORTS";
        }
    }
}
