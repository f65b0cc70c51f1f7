using System;
using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Summary description for Progress.
	/// </summary>
	public static class Progress // end Class Progress
	{
		private static ProgressMeter _PM;

		public static bool Active => _PM != null && !_PM.IsDisposed;

		/// <summary>
		/// Starts the progress
		/// </summary>
		/// <param name="strPrompt">Display Message</param>
		/// <param name="intMax">Progress operations count</param>
		public static void Start(string strPrompt, int intMax)
		{
			// Reuses a live meter so a second Start only resets its limit and prompt; a new meter
			// is made only when none exists or the last one was disposed.
			if (!Active)
				_PM = new ProgressMeter();
			_PM.SetLimit(intMax);
			if (strPrompt == null)
				_PM.Start();
			else
				_PM.Start(strPrompt);
		}

		/// <summary>
		/// Updates the progress
		/// </summary>
		public static bool Continue()
		{
			// Returns false once Stop has run, so a caller's loop can use the result to tell
			// whether a meter is still showing.
			bool blnRet = Active;
			if (blnRet)
				_PM.MeterProgress();
			return blnRet;
		} // end Continue

		/// <summary>
		/// Stops the progress
		/// </summary>
		public static void Stop()
		{
			if (Active)
			{
				_PM.Stop();
				_PM.Dispose();
				// Clearing the field lets Active report false and the next Start create a fresh
				// meter.
				_PM = null;
			}
		} // end Stop
	} // end class Progress
} // end namespace
