using System;
using System.Windows.Forms;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Legt die initiale Struktur der SCD-DAtei an.
	/// </summary>
	[Serializable]
	public class InitiallyCreateStation : Siemens.PTD.CommandHandling.CompositeCommand
	{
        #region constructor

        /// <summary>
        /// Initializes a InitiallyCreateStation instance.
		/// </summary>
        public InitiallyCreateStation()
        {
            // The command cannot be undone as a whole. Sub-commands pushed before a failing step
            // stay executed, because nothing rolls them back.
            this.m_IsUndoable = false;
            NameStringId = "Commands.InitiallyCreateStation";
		}

		#endregion

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <returns>True if the execution was succsessful, otherwise false.</returns>
		public override bool Execute()
		{
			// Abbruch wenn es keine SCD-Datei gibt.
			if (SclObjectFinder.ScdScl == null)
			{
				return false;
			}

			// The header is created first. Each step runs only if the one before it succeeded, and
			// the first failure stops the sequence.
			CreateHeader createHeader = new CreateHeader();
			createHeader.Initialize();
			if (!createHeader.Execute())
			{
				return false;
			}
			else
			{
				m_commandStack.Push(createHeader);
			}

			AddSclItem addSCL = new AddSclItem();
			addSCL.Initialize(SclObjectFinder.ScdScl, SclClassIdNet.Substation);
			if (!addSCL.Execute())
			{
				return false;
			}
			else
			{
				m_commandStack.Push(addSCL);
			}

			AddSclItem addStation = new AddSclItem();
			// The substation, and in the next step its voltage level, are the ones the step before
			// created.
			addStation.Initialize(SclObjectFinder.ScdScl.Substations[0], SclClassIdNet.VoltageLevel);
			if (!addStation.Execute())
			{
				return false;
			}
			else
			{
				m_commandStack.Push(addStation);
			}

			AddSclItem addVoltageLevel = new AddSclItem();
			addVoltageLevel.Initialize(SclObjectFinder.ScdScl.Substations[0].VoltageLevels[0], SclClassIdNet.Bay);
			if (!addVoltageLevel.Execute())
			{
				return false;
			}
			else
			{
				m_commandStack.Push(addVoltageLevel);
			}

			AddSclItem addCommunication = new AddSclItem();
			addCommunication.Initialize(SclObjectFinder.ScdScl, SclClassIdNet.Communication);
			if (!addCommunication.Execute())
			{
				return false;
			}
			else
			{
				m_commandStack.Push(addCommunication);
			}

			return true;
		}
	}
}
