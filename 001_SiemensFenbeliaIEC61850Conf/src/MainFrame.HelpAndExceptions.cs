using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Runtime.Serialization;
using Siemens.PTD.CommandHandling;
using Trace = Siemens.PTD.Trace;
using TraceSwitch = Siemens.PTD.TraceSwitch;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// MainFrame ist das eigentliche Formular des Systemkonfigurators.
	///
	/// Sammelpunkt fuer alle Commands, die mit dem Systemkonfigurator in Verbindung stehen.
	/// </summary>
	public partial class MainFrame : System.Windows.Forms.Form, IProvideContext
    {
		#region private const
		/// <summary>
		/// Names, um Sitzungsgedächtnis zu speichern.
		/// </summary>
		private enum SessionMemoryKeys
		{
			ActiveView,
			MenuState,
			FormSize,
			FormState,
			FormPosition,
			ToolbarVisible,
			StatusBarVisible,
		}
		#endregion

		#region private class attribute
		private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Conf_MainFrame",
			"Trace switch für die Windows Form MainFrame.");

		#endregion

		/// <summary>
		///
		///Eine Hilfe wird angeklickt.
		///
		///Aus der ID des angeklickten BarItems wird ein HelpString gebildet, der an HelpMapping.GetHtml übergeben wird:
		///Falls ein Mapping existiert, wird die entsprechende Html Seite angezeigt.
		///</summary>
		private void On_barItem_Help_Click(object sender, System.EventArgs e)
		{
			BarItem item = sender as BarItem;
			if (item == null)
			{
				return;
			}
			if (item.ID != null)
			{
				// The help key is the bar item ID plus "_HelpPage"; for an ID "Open" the lookup
				// key is "Open_HelpPage". Items without a mapping show no help.
				string text = item.ID + "_HelpPage";
				object a_html = HelpMapping.GetHtml(text);
				if (a_html != null)
				{
					// The mapped value is used as the topic inside the help file named by the
					// form's help provider.
					Help.ShowHelp(this, m_HelpProvider.HelpNamespace, (string)a_html);
				}
			}
		}

		/// <summary>
		///
		///Setzt das Aktive Fenster zurück indem nochmal onDeactivate ausgeführt wird:
		///
		///</summary>
		private void On_Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Handling a help request runs the base deactivate step of the form again, so the
			// active window state is reset.
			base.OnDeactivate(new EventArgs());
		}

		/// <summary>
		/// Schaltet den Hilfeprovider nach <paramref name="onOff"/> für die aktive Form.
		///
		/// Wenn keine Form aktiv ist, wird nichts gemacht.
		/// </summary>
		/// <param name="onOff">True zum Einschalten</param>
		private void enableHelpProviderOfActiveForm( bool onOff )
		{
			// Each view form is taken from the Tag of its menu item; a missing Tag or a Tag that
			// is not a Form would fail when Visible is read below.
			Form[] forms = new Form[] { m_barItem_View_Netzwerk.Tag as Form,
										m_barItem_View_Rangierung.Tag as Form,
										m_barItem_View_Topologie.Tag as Form };

			// Only the first visible view gets the call, checked in the order network, routing,
			// topology; if none is visible nothing is switched.
			if( forms[0].Visible)
			{
				Netzwerk n_View = (Netzwerk) m_barItem_View_Netzwerk.Tag;
				n_View.EnableHelpProvider( onOff );
			}
			else if( forms[1].Visible )
			{
				Rangierung rangierung_View = (Rangierung) m_barItem_View_Rangierung.Tag;
				rangierung_View.EnableHelpProvider( onOff );
			}
			else if( forms[2].Visible )
			{
				Topologie t_View = (Topologie) m_barItem_View_Topologie.Tag;
				t_View.EnableHelpProvider( onOff );
			}

		}

		/// <summary>
		/// Behandelt Ausnahmen, welche nicht in den try/catch-Bloecken behandelt worden sind.
		/// </summary>
		private static void On_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			string innerExceptions = String.Empty;
			// Only the first inner exception is added to the trace; deeper nested exceptions
			// appear only as part of its ToString text.
			if (e.Exception.InnerException!=null)
			{
				innerExceptions = innerExceptions + e.Exception.InnerException.ToString() +
					e.Exception.InnerException.Message +
					e.Exception.InnerException.StackTrace;
			}
			Trace.WriteLine("Unbehandelte Ausnahme aufgetreten. " +
				"Der Systemkonfigurator wird beendet!" + e.Exception.ToString() +
				e.Exception.Message +
				e.Exception.StackTrace +
				innerExceptions,
				"MainFrame.On_ThreadException" );
			// After the message box is confirmed the whole application exits, so an unhandled UI
			// thread exception always ends the configurator.
			Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("UpdateStartup.UpdateProgramaticallyFailed",
				MessageBoxButtons.OK,
				MessageBoxIcon.Stop);
			System.Windows.Forms.Application.Exit();
		}

	} // ende public class MainFrame : System.Windows.Forms.Form

	/// <summary>
	/// Dekorator für den MainFrameBarManager aus SyncFusion
	///
	/// Wird von der Klasse MainFrame benutzt zum sichern und wiederherstellen
	/// des Sitzungsgedächtnisses.
	/// </summary>
	[CLSCompliant(false)]
	public class MainFrameBarManagerDec
	{
		/// <summary>
		/// Der zu Dekorierende MainFrameBarManager
		/// </summary>
		private MainFrameBarManager m_mgr = null;

		private static TraceSwitch s_traceSwitch =
						new TraceSwitch("FENBELIA_IEC61850Conf_MainFrameBarManagerDec",
						"Alle Traces im zusammenhang mit dem MainFrameBarManagerDec");

		/// <summary>
		/// Standardkonstruktor.
		/// </summary>
		public MainFrameBarManagerDec() : base()
		{
		}

		/// <summary>
		/// Konstruktor mit dem zu dekorierenden MainFrameBarManager.
		/// </summary>
		public MainFrameBarManagerDec( MainFrameBarManager mgr )
		{
			m_mgr = mgr;
		}

		/// <summary>
		/// Stellt den Zustand des MainFrameBarManagers aus dem im Argument
		/// übergebenen Stream wieder her.
		///
		/// Rückgabe: true, wenn der Zustand wiederhergestellt werden konnte.
		/// </summary>
		public bool RestoreFromMemoryStream( Stream str )
		{
			// A decorator built with the default constructor has no manager, so restoring through
			// it always returns false.
			if ( m_mgr == null || str == null )
			{
				Trace.WriteLineIf( s_traceSwitch.TraceError,
					"Der Dekorator wurde nicht Initialisiert.",
					"MainFrameBarManagerDec.RestoreFromMemoryStream" );
				return false;
			}

			try
			{
				// The stream must hold XML in the format written by SaveToMemoryStream, since both
				// use XMLFmtStream.
				AppStateSerializer aNewAppStateSerializer = new AppStateSerializer( SerializeMode.XMLFmtStream, str );
				m_mgr.LoadBarState( aNewAppStateSerializer );
				// The stream is closed only on success; after an exception the caller still owns
				// an open stream.
				str.Close();
			}
			catch (System.Exception myException)
			{
				Trace.WriteLineIf( s_traceSwitch.TraceError,
					"Exception aufgetreten: " + myException.ToString() + myException.Message +
					myException.StackTrace +
					"Main Frame Manager State konnte nicht wieder aus dem Sitzungsgedächtnis " +
					"hergestellt werden.",
					"MainFrameBarManagerDec.RestoreFromMemoryStream" );
				return false;
			}

			return true;
		}

	   /// <summary>
		/// Speichert die Daten des verwalteten MainFrameBarManagers in einen Stream und gibt diesen zurueck.
		/// </summary>
		public Stream SaveToMemoryStream()
		{
			// A decorator without a manager returns null, so callers must check for null before
			// storing the result.
			if ( m_mgr == null )
			{
				Trace.WriteLineIf( s_traceSwitch.TraceError,
					"Der Dekorator wurde nicht Initialisiert.",
					"MainFrameBarManagerDec.SaveToMemoryStream" );
				return null;
			}

			Stream str = new System.IO.MemoryStream();

			AppStateSerializer aNewAppStateSerializer = null;
			try
			{
				aNewAppStateSerializer = new AppStateSerializer( SerializeMode.XMLFmtStream, str );

				m_mgr.SaveBarState( aNewAppStateSerializer );

				// PersistNow writes the collected bar state into the stream; without it the stream
				// would stay empty.
				aNewAppStateSerializer.PersistNow();

				str.Flush();

				// Rewinding lets the caller read the stream from the start, for example to pass it
				// straight to RestoreFromMemoryStream.
				str.Position = 0;
			}
			catch (System.Exception myException)
			{
				// On failure the stream is still returned and may be empty or hold partial data;
				// RestoreFromMemoryStream then reports false.
				Trace.WriteLineIf( s_traceSwitch.TraceError,
					"Exception aufgetreten: " + myException.ToString() + myException.Message +
					myException.StackTrace,
					"MainFrameManagerDec.SaveToMemoryStream" );
			}

			return str;
		}

	}
}
