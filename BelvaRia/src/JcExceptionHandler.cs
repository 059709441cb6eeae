/*
 * Turns an exception into a message, logs it and shows it according to its error level.
 * ExceptionHandling builds the text, while OnException plugs it into the application's
 * thread-exception event and ends the application when the user cancels an error or when the
 * handling itself fails.
 */
using System;
using C1.Win.C1TrueDBGrid;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcExceptionHandler
	{
		private bool showErrors = true;
		public bool ShowErrors
		{
			set {this.showErrors = value;}
			get {return this.showErrors;}
		}

        /// <summary>
        /// Logging needs both this flag and the global JcContext.LogErrors switch.
        /// </summary>
        private bool logErrors = false;
        public bool LogErrors
        {
            get
            {
                return this.logErrors && JcContext.LogErrors;
            }
            set
            {
                this.logErrors = value;
            }
        }

		/// <summary>
		/// JcExceptions keep their own level and full message; any other exception counts as Error
		/// and shows its message plus that of its inner exception. Returns OK except when an Error
		/// is shown and the user picks Cancel.
		/// </summary>
		public DialogResult ExceptionHandling(Exception e)
		{
			string exceptionType = e.GetType().Name;

			string errMsg = "";
			DialogResult rslt = DialogResult.OK;
			JcErrorLevel level = JcErrorLevel.Error;

			if (e is JcException)
			{
				JcException	jcException = (JcException) e;
				level =	jcException.ErrorLevel;
				errMsg	= jcException.FullMessage;
			}
			else
			{
				errMsg += e.Message;
			
				if (e.InnerException != null)
				{
					errMsg += "\r\n" + e.InnerException.Message;
				}
			} 

			
			string displayMsg = errMsg;

			#region prefix Fehlermeldung mit Call-Stack wenn Fehler vom Typ Error  und wenn gewünscht		
			if (level == JcErrorLevel.Error)
			{
				bool isSysadmin = false;

				// If the privilege check fails, the user is treated as not being a sysadmin.
				try
				{
					isSysadmin = JcContext.CurrentUser.HasPrivilege("sysadmins");
				}
				catch
				{
				}
			
				// The stack trace always goes into the logged text, but only sysadmins see it
				// displayed.
				errMsg	= errMsg	+ "\r\nStack Trace:\r\n" + e.StackTrace;

				if (isSysadmin)
				{
					displayMsg = errMsg;
				}
			}
			#endregion

			#region Logging
			bool showIt = this.ShowErrors;

			// Information-level messages are never logged.
			if ((this.LogErrors) && (level != JcErrorLevel.Information))
			{
				JcContext.LogMessage(errMsg, level);
			}
			#endregion
			#region  Anzeige

			if (showIt)
			{
				switch (level)
				{
					case JcErrorLevel.Error:
					{
						rslt = JcContext.MessageBoxOkCancelError(displayMsg);
							
						break;
					}
					case JcErrorLevel.Warning:
					{
						JcContext.MessageBoxOkWarning(displayMsg);
						break;
					}
					case JcErrorLevel.Information:
					{
						JcContext.MessageBoxOkInformation(displayMsg);
						break;
					}
				}
			}
			#endregion

            return rslt;
		}

        //----------------------------------------------------------------------
        // Eine Behandlungsroutine, die als Teil des Anwendungs-Objektes an den
        // Exception-Handler übergeben wird.
		public void OnException(object sender, System.Threading.ThreadExceptionEventArgs t)
		{
			// Starts as Cancel so that a failure inside ExceptionHandling also leads to Exit.
			DialogResult result = DialogResult.Cancel;
            try
            {
                result = ExceptionHandling(t.Exception);
            }
            catch
            {
                try
                {
                    JcContext.MessageBoxOkError("Fataler Fehler oder Fehler während des Fehler-Handlings.");                    
                }
                finally
                {
                    Application.Exit();
                }
            }
                
			if (result == DialogResult.Cancel)
			{
				Application.Exit();
			}
		}

        public JcExceptionHandler(bool Show, bool Log)
		{
			this.LogErrors = Log;
			this.ShowErrors = Show;
		}
	}
}
