/*
 * Gives access to Visual LISP through its COM server, plus wrappers for Lisp symbols and for
 * queuing command-line commands. VLispExecute attaches on first use to a running VL.Application.16
 * or creates one, and keeps it in a static field until VLispClose. On each call it defines a
 * read-eval helper that parses a string and evaluates it, then calls that helper with the
 * expression. All COM calls are late-bound through reflection, and a failure yields null instead
 * of an exception.
 */
using System;
using Teigha.DatabaseServices;
using System.Reflection;
using System.Runtime.InteropServices;

namespace braraVia.AutoCAD
{
  public static class Lisp
  {
    /// <summary>
    /// Cached COM server, shared by all calls until VLispClose releases it; null when none could be
    /// reached.
    /// </summary>
    private static object _VLisp = null;

    private static void Init()
    {
      // A running instance is preferred, otherwise a new one is created; both failures are
      // swallowed, which leaves _VLisp null.
      if (_VLisp == null)
      {
        Type oType = Type.GetTypeFromProgID("VL.Application.16");
        try { _VLisp = Marshal.GetActiveObject("VL.Application.16"); }
        catch { }
        if (_VLisp == null) 
        {
          try { _VLisp = Activator.CreateInstance(oType); }
          catch { }
        }
      }
    }

    private static void Close()
    {
      Close(_VLisp);
      _VLisp = null;
    }

    private static void Close(object oComObj)
    {
      if (oComObj != null && Marshal.IsComObject(oComObj))
      {
        Marshal.ReleaseComObject(oComObj);
        oComObj = null;
      }
    }

    /// <summary>
    /// Late-bound call on a COM object, where the flags choose a method call, a property get or a
    /// property set; errors are swallowed and return null.
    /// </summary>
    private static object Invoke(object oComObj, string strMember, BindingFlags nFlags, params object[] arrArgs)
    {
      object retObj = null;
      try
      {
        retObj = oComObj.GetType().InvokeMember(strMember, nFlags, null, oComObj, arrArgs);
      }
      catch (System.Reflection.TargetInvocationException err)
      {
        string strMsg = err.Message;
      }
      catch (Exception err2)
      {
        string strMsg = err2.Message; ;
      }
      return retObj;
    }

    private static object Do(object oComObj, string strMember, params object[] arrArgs)
    {
      return Invoke(oComObj, strMember, BindingFlags.InvokeMethod, arrArgs);
    }

    private static object Get(object oComObj, string strMember, params object[] arrArgs)
    {
      return Invoke(oComObj, strMember, BindingFlags.GetProperty, arrArgs);
    }

    private static object Set(object oComObj, string strMember, params object[] arrArgs)
    {
      return Invoke(oComObj, strMember, BindingFlags.SetProperty, arrArgs);
    }

    private static object Item(object oComObj, string strName)
    {
      return Get(oComObj, "Item", strName);
    }

    private static object Call(object oComObj, object uValue)
    {
      return Do(oComObj, "Funcall", uValue);
    }

    public static void VLispClose()
    {
      Close();
    }

    public static object VLispExecute(string strExpression)
    {
      object retObj = null;

      Init();

      if (_VLisp != null)
      {
        object objActiveDocument = Get(_VLisp, "ActiveDocument");
        object objFunctions = Get(objActiveDocument, "Functions");
        object objRead = Item(objFunctions, "read");
        object objEval = Item(objFunctions, "eval");
        // read turns the defun text into a Lisp form and eval runs it, so read-eval is defined
        // anew on every call.
        object arg = Call(objRead, "(defun read-eval (arg)(eval (read arg)))");
        object objVLISPEval = Call(objEval, arg);
        object fun = Item(objFunctions, "read-eval");

        // The expression is passed as a string, so read-eval parses and evaluates it, and its
        // value comes back as the result.
        retObj = Call(fun, strExpression);
        // Each intermediate COM object is released, while the cached server itself stays alive.
        Close(objVLISPEval);
        Close(arg);
        Close(fun);
        Close(objEval);
        Close(objRead);
        Close(objFunctions);
        Close(objActiveDocument);
      }

      return retObj;
    }

    public static bool IsSym(string strName)
    {
      return GetSym(strName) != null;
    }

    public static ResultBuffer GetSym(string strName)
    {
      return Bricscad.Global.Editor.GetLispSymbol(strName);
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    public static int SetSym(string strName, ResultBuffer rb)
    {
      Bricscad.Global.Editor.SetLispSymbol(strName, rb);
      return 0;
    }

    /// <summary>
    /// SendCommand für ein Befehl
    /// </summary>
    /// <param name="strCmd">ein Befehl ohne Suffix _ (nach Lisp aktiviert)</param>
    public static int PostCmd(string strCmd)
    {
      // Queues the text on the current document's command line with activation and echo turned on;
      // always returns 0.
      Docs.CurrentDoc.SendStringToExecute(strCmd, true, false, true);
      return 0;
    }

    public static void StartCmd(string strCmd, bool doInitDlg = false)
    {
      // Queues the command the same way as PostCmd.
      Docs.CurrentDoc.SendStringToExecute(strCmd, true, false, true);

    }


    public static bool IsRegenCmd(string strCmd)
    {
      // Uses exact, case-sensitive matching, so "regen" or "_REGEN" return false.
      return strCmd == "REGEN" || strCmd == "REGENALL" || strCmd == "REDRAW";
    }

    public static bool IsZoomCmd(string strCmd)
    {
      // Uses the same exact, case-sensitive matching over a wider set that also covers the regen
      // commands.
      return strCmd == "ZOOM" || strCmd == "PAN" || strCmd == "REGEN" || strCmd == "REGENALL" || strCmd == "REDRAW" || strCmd == "ORBIT"
          || strCmd == "SCROLL" || strCmd == "INTELLIPAN" || strCmd == "INTELLIZOOM" || strCmd == "VPORTS";
    }
  }
}
