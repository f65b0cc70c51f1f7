/*
 * Waits until a condition holds or a time limit passes, either asynchronously through a
 * System.Timers.Timer polling every 500 ms or synchronously through the static Sleep loop. The
 * timer path can own a ScWaitScreen, held by window handle, which Stop closes on its UI thread. It
 * can also own a final task, which Stop runs unless the limit was exceeded. Start must follow
 * construction. Stop stops and disposes the timer and is called from the timer thread when the
 * condition holds or time runs out.
 */
using braraVia.Forms;
using System;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace braraVia.SelraTix
{
    public class ScTimer
    {
        public delegate bool delCondition();
        private delegate void delCloseForm(ScWaitScreen oForm);

        private DateTime _StartTime;
        private System.Timers.Timer _Timer = null;
        private IntPtr _WaitScreen = IntPtr.Zero;
        private bool _IsRunning = false;
        /// <summary>
        /// The limit is in seconds and is measured from construction, not from Start. With nMax 60
        /// and Start called 10 s after construction, the limit is hit about 50 s after Start.
        /// </summary>
        private int _MaxDuration = 60;
        /// <summary>
        /// Both defaults return false, so without a condition only the time limit stops the timer,
        /// and without a final task Stop runs a no-op.
        /// </summary>
        private delCondition _Condition = () => { return false; };
        private delCondition _FinalTask = () => { return false; };
        private bool _DurationExeeds = false;

        public ScTimer(int nMax)
        {
            _IsRunning = false;
            _MaxDuration = nMax;
            _StartTime = DateTime.Now;
            _Timer = new System.Timers.Timer(500);
            _Timer.Elapsed += new ElapsedEventHandler(_Timer_Elapsed);
        }

        public ScTimer(IntPtr nForm, int nMax)
            : this(nMax)
        {
            _WaitScreen = nForm;
        }

        public ScTimer(IntPtr nForm, int nMax, delCondition dCond)
            : this(nForm, nMax)
        {
            _Condition = dCond;
        }

        public ScTimer(IntPtr nForm, int nMax, delCondition dCond, delCondition dFinal)
            : this(nForm, nMax, dCond)
        {
            _FinalTask = dFinal;
        }

        public bool DurationExeeds
        {
            get { return _DurationExeeds; }
        }

        public void Start()
        {
            // The timer starts only for a positive limit; with nMax 0 or less nothing fires, so
            // the timer never stops on its own.
            if (_Timer != null && _MaxDuration > 0 && _Timer.Interval > 0)
                _Timer.Start();
        }

        public void Stop()
        {
            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer.Elapsed -= new ElapsedEventHandler(_Timer_Elapsed);
                _Timer.Close();
                _Timer.Dispose();
            }

            if (_WaitScreen != IntPtr.Zero)
            {
                // Control.FromHandle finds the form only while a control in this process owns the
                // handle; otherwise it returns null and the close is skipped.
                if (Control.FromHandle(_WaitScreen) is ScWaitScreen)
                {
                    ScWaitScreen oForm = Control.FromHandle(_WaitScreen) as ScWaitScreen;
                    if (oForm != null)
                    {
                        // Stop usually runs on the timer's thread-pool thread, so closing is
                        // marshalled onto the form's UI thread with Invoke, and failures there are
                        // swallowed.
                        if (oForm.InvokeRequired)
                        {
                            try
                            {
                                oForm.Invoke(new delCloseForm(CloseForm), new object[] { oForm });
                            }
                            catch { }
                        }
                        else CloseForm(oForm);
                    }
                }
            }

            // The final task runs on whichever thread called Stop and is skipped once the limit
            // was exceeded.
            if (_DurationExeeds == false) _FinalTask();
        }

        private void CloseForm(ScWaitScreen oForm)
        {
            oForm.Close();
            oForm.Dispose();
            oForm = null;
            if (_WaitScreen != IntPtr.Zero) _WaitScreen = IntPtr.Zero;
        }

        void _Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer can raise Elapsed again while a slow condition check is still
            // running, and this flag makes such overlapping ticks return at once.
            if (_IsRunning == false)
            {
                _IsRunning = true;

                if (_Timer != null)
                {
                    // Example: with nMax 60, a tick at 59.9 s still checks the condition. The
                    // first tick past 60 s sets DurationExeeds and stops without the final task.
                    if ((e.SignalTime - _StartTime).TotalSeconds > _MaxDuration)
                    {
                        _DurationExeeds = true;
                        Stop();
                    }
                    else if (_Condition())
                        Stop();
                }

                _IsRunning = false;
            }
        }

        public static void Sleep(int nDuration)
        {
            Thread.Sleep(nDuration);
        }

        public static bool Sleep(int nMaxDuration, delCondition StopCondition)
        {
            bool bExeeds = false;
            bool bContinue = true;

            DateTime dtStart = DateTime.Now;

            do
            {
                // This blocks the calling thread, so on a UI thread the window doesn't repaint
                // while waiting. The condition is tested before the limit, so it still wins on the
                // tick where the limit passes. With nMaxDuration 2, the loop ends after roughly
                // four or five checks if the condition never holds.
                Sleep(500);
                TimeSpan ts = DateTime.Now - dtStart;

                if (StopCondition())
                {
                    bContinue = false;
                }
                else if (ts.TotalSeconds > nMaxDuration)
                {
                    bExeeds = true;
                    bContinue = false;
                }
            }
            while (bContinue);

            return bExeeds;
        }

    }
}
