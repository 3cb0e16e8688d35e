/*
 * Creates the station header of the SCD document as an undoable command. Execute hands creation to
 * HeaderTools.InitializeHeader and traces whether it worked, while Undo deletes the object that
 * HeaderTools.Header refers to from the SCD root, so Undo depends on that reference still being
 * the header Execute created.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	# region CreateHeader

	/// <summary>
	/// Erzeugt einen Stations Header fuer die Stations Config Description
	/// </summary>
	[Serializable]
	internal class CreateHeader : Command
	{
		/// <summary>
		/// The trace messages in Execute and Undo are written only when this switch is at verbose
		/// level.
		/// </summary>
		private PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch(
			"FENBELIA_IEC61850Logic_CreateHeader",
			"Alle Traces im Zusammenhang mit dem Befehl CreateHeader");

		// ctor
		/// <summary>
		/// ctor
		/// </summary>
		public CreateHeader() 
		{
			NameStringId = "Commands.CreateHeader";
			m_IsUndoable = true;
		}

		/// <summary>
        /// Erzeuget den  Stations Header
		/// </summary>
		/// <returns>true wenn ok</returns>
		public override bool Execute()
		{
			// The outcome of InitializeHeader is returned unchanged as the command's result.
			bool result = HeaderTools.InitializeHeader();

			if (result)
				PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
					"Stations Header erfolgreich angelegt", "CreateHeader.Execute");
			else
				PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
					"Stations Header konnte nicht angelegt werden",	"CreateHeader.Execute");

			return result;
		}
		
		public override bool Undo()
		{
			// Any result other than SuccessNet is traced with the error code and reported as
			// failure.
			SclErrorNet error = SclObjectFinder.ScdScl.DeleteChild(SclToolkit.HeaderTools.Header);
			if (error != SclErrorNet.SuccessNet)
			{
				PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
					"Stations Header anlegen konnte nicht rückgängig gemacht werden:" + error, 
					"CreateHeader.Undo");
				return false;
			}
			else
			{
				PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
					"Stations Header anlegen wurde rückgängig gemacht",
					"CreateHeader.Undo");
				return true;
			}
		}
	}

	# endregion

}
