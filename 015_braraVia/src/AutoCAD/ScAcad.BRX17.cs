/*
 * Provides WPF binding and data helpers for a BricsCAD add-in, plus a wrapper that runs work
 * inside drawing database transactions. ReleaseSupportedConverter reads a boolean flag out of a
 * string-keyed dictionary, using the binding parameter as the key. SysVarGroup is a bindable
 * record built from SQLite reader rows, with a lazily created root group whose Id is 0.
 * TransactionHelper either reuses the active top transaction or starts, commits and disposes a new
 * one, and guards the commit with a static flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using ScApp;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using ScApp.Brx;

namespace braraVia.AutoCAD
{
	[ValueConversion(typeof(Dictionary<string,bool>), typeof(bool))]
	public class ReleaseSupportedConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null or empty parameter or a null value yields false, so a binding without a key
			// shows an unset state instead of failing.
			if (!(parameter != null && !string.IsNullOrEmpty(parameter.ToString())) || value == null)
			{
				return false;
			}
			else
			{
				string strKey = parameter.ToString();
				Dictionary<string, bool> oDict = (Dictionary<string, bool>)(value);
				// A key that is absent from the dictionary also reads as false.
				if (!oDict.ContainsKey(strKey))
				{
					return false;
				}
				else
					return oDict[strKey];
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Builds a new one-entry dictionary keyed by the parameter, so the bound source
			// receives only this flag; value must be a bool or the cast throws.
			if (value != null && parameter != null && !string.IsNullOrEmpty(parameter.ToString()))
			{
				Dictionary<string, bool> oDict = new Dictionary<string, bool>();
				oDict.Add(parameter.ToString(), (bool)value);
				return oDict;
			}
			else
				return null;
		}
	}


	public class SysVarGroup : System.ComponentModel.INotifyPropertyChanged
	{

		#region Private Fields

		private static SysVarGroup _Root;

		private int _Id;
		private int _Parent;
		private string _Name;
		private string _Description;

		#endregion

		#region Events

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Public Properties

		public int Id
		{
			get { return _Id; }
			set
			{
				_Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public string Name
		{
			get { return _Name; }
			set
			{
				_Name = value;
				RaisePropertyChanged("Name");
			}
		}

		public string Description
		{
			get { return _Description; }
			set
			{
				_Description = value;
				RaisePropertyChanged("Description");
			}
		}

		public int Parent
		{
			get { return _Parent; }
			set
			{
				_Parent = value;
				RaisePropertyChanged("Parent");
			}
		}

		public bool IsRoot
		{
			get
			{
				return Id == 0;
			}
		}

		#endregion

		#region Event Methods

		protected void RaisePropertyChanged(string strProp)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(strProp));
		}

		#endregion

		#region  Private Methods

		/// <summary>
		/// A database NULL maps to 0, which makes a row with a null id count as IsRoot.
		/// </summary>
		private static int GetInt(System.Data.IDataReader oReader, int nCol)
		{
			return oReader.IsDBNull(nCol) ? (int)0 : oReader.GetInt32(nCol);
		}

		private static string GetString(System.Data.IDataReader oReader, int nCol)
		{
			// Non-string column values are converted with ToString, so an integer 5 becomes "5".
			object oVal = oReader.GetValue(nCol);
			if (oVal == null)
			{ return null; }
			else if (oVal is string)
			{ return oReader.GetString(nCol); }
			else
			{ return oVal.ToString(); }
		}

		#endregion

		public SysVarGroup(int id, int parent, string name, string description)
		{
			_Id = id; _Parent = parent; _Name = name; _Description = description;
		}

		public static SysVarGroup CreateFromReader(System.Data.SQLite.SQLiteDataReader oReader)
		{
			SysVarGroup oRet = null;
			try
			{
				// Columns are read as 0 id, 1 name and 2 description, and Parent is always 0; any
				// exception while reading makes the method return null.
				oRet = new SysVarGroup(
					GetInt(oReader, 0),
					0,
					GetString(oReader, 1),
					GetString(oReader, 2));

			}
			catch { }
			return oRet;
		}


		public static SysVarGroup Root
		{
			get
			{
				// Created on first access and then shared by every caller of Root.
				if (_Root == null)
					_Root = new SysVarGroup(0, 0, "Alle Systemvarieblen", "Listet alle verfügbaren Systemvariablen auf");
				return _Root;
			}
		}

		public override string ToString()
		{
			return !string.IsNullOrEmpty(Name) ? Name : "unbenannt";
		}
	}

	#region TransactionHelper

	public static class TransactionHelper
	{

		/// <summary>
		/// Static, so it is shared across all transaction managers; it is true only while Commit
		/// runs.
		/// </summary>
		private static bool _CommittingInProgress = false;

		public static bool CommittingInProgress { get { return _CommittingInProgress; } }

		public static TransactionManager CurrentTM { get { return Docs.CurrentDb.TransactionManager; } }
		public static Transaction TopTransaction { get { return CurrentTM.NumberOfActiveTransactions > 0 ? CurrentTM.TopTransaction : null; } }
		public static bool TransactionStarted { get { return (CurrentTM.NumberOfActiveTransactions > 0); } }
		public static Transaction Create()
		{
			return CurrentTM.StartTransaction();
		}

		public static bool Run(TransactionHandler expFun)
		{
			return Run(CurrentTM, expFun);
		}

		public static bool Run(TransactionManager oTM, TransactionHandler expFun)
		{
			bool bRet = false;
			try
			{
				// Inside an existing transaction the handler joins the top transaction and nothing
				// is committed here, so commit stays with whoever started it.
				if (oTM.NumberOfActiveTransactions > 0 && !_CommittingInProgress)
				{
					expFun(oTM.TopTransaction);
					bRet = true;
				}
				else
				{
					try
					{
						using (Transaction oT = oTM.StartTransaction())
						{
							// If a commit is already running, the new transaction is started and
							// committed without calling the handler.
							if (!_CommittingInProgress)
								expFun(oT);
							_CommittingInProgress = true;
							try
							{
								oT.Commit();
							}
							finally
							{
								// The finally block resets the flag even when Commit throws, so
								// later calls are not skipped.
								_CommittingInProgress = false;
							}
							bRet = true;
						}
					}
					catch (System.NullReferenceException ex)
					{
						// A NullReferenceException is absorbed here and Run returns false without
						// writing a message.
						string strMessage = ex.Message;
					}
				}
			}
			catch (Exception ex)
			{
				// Any other exception is reported on the current editor, but only when a document
				// is open; the result stays false.
				if (Docs.Count > 0)
					Docs.CurrentEd.WriteMessage("\n********** Fehler im Transaction-Handler: " + ex.Message + "\n" + ex.StackTrace);
			}
			return bRet;
		}

		public static bool RunIn(Teigha.DatabaseServices.Database oDb, TransactionHandler expFun)
		{
			if (oDb == null)
			{
				// A null database falls back to the host's working database.
				return RunIn(Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase, expFun);
			}
			else
				return Run(oDb.TransactionManager, expFun);
		}
	}

	#endregion


}
