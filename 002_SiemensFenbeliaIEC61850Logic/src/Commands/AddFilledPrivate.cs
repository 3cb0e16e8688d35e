/*
 * Writes a type and content into a private element under a given parent: either a newly added one
 * or, when overwriting, the first existing private of that type. Initialize picks the target and,
 * for a new element, prepares an AddSclItem command without running it. Execute runs that command
 * or resolves the stored path, saves the old type and content, then writes the new ones. Undo
 * writes the saved values back, then hands over to the add command, so it must follow a successful
 * Execute.
 */
using System;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command to add private element
	/// </summary>
	[Serializable]
	internal class AddFilledPrivate: Command
	{

		#region Members

		private TraceSwitch		s_traceSwitch	= new TraceSwitch("FENBELIA_IEC61850Logic_AddSclItem", "Alle Traces im Zusammenhang mit dem Befehl AddSclItem");

		/// <summary>
		/// Path to the target private. It is set in Initialize when overwriting; otherwise Execute
		/// sets it once the new element exists, because the element is found again by path rather
		/// than held across executions.
		/// </summary>
		private SclIdStructNet[]			m_privatePath		= null;
		private string						m_type				= string.Empty;
		private string						m_content			= string.Empty;
		/// <summary>
		/// Type and content found on the element before Execute wrote to it; Undo writes them back.
		/// </summary>
		private string						m_oldContent		= string.Empty;
		private	string						m_oldType			= string.Empty;

		private AddSclItem					m_addPrivateCmd		= null;

		/// <summary>
		/// This live reference is left out of serialization, so after deserializing NewPrivate
		/// stays null until Execute runs again.
		/// </summary>
		[NonSerialized()]
		private SclPrivate					m_newPrivate		= null;

		#endregion

		#region Constructors

		public AddFilledPrivate()
		{
			m_NameStringId = "Commands.AddFilledPrivate";
		}

		#endregion

		#region Operations

        /// <summary>
        /// FENBELIA-SCL-EXTENSION
        /// Initializes the command and SCL Element respectively. 
        /// </summary>
        /// <param name="parent"> Parent object in the Scl Tree. </param>
        /// <param name="type"> Type of the new private element. </param>
        /// <param name="content"> Content of the new private element. </param>
        /// <param name="overwrite"> If true, overwrite an existing private element. </param>
        /// <returns> Returns true if successfull, else return false. </returns>
        public bool Initialize(SclContainer parent, string type, string content, bool overwrite)
		{
            if (parent == null)
				return false;

            m_IsUndoable = true;

			SclPrivate firstOccurence = FindFirstTypeOccurence(parent, type);
			// A new private is added when none of this type exists or when overwrite is false, so
			// repeated calls without overwrite add several privates of the same type.
			if( firstOccurence == null || overwrite == false )
			{
				AddSclItem addPrivateCmd = new AddSclItem();
				if( !addPrivateCmd.Initialize(parent, SclClassIdNet.SclPrivate) )
				{
					Trace.WriteLineIf(s_traceSwitch.TraceError , "Private Element konnte unterhalb eines Ieds nicht anlegen.", "ImportIcd.SetIedIdPrivate");
					return false;
				}
				this.m_addPrivateCmd = addPrivateCmd;
			}
			else
			{
				m_privatePath = firstOccurence.IdStructArray;
			}

			this.m_type = type;
			this.m_content = content;
			return true;
		}

		public override bool Execute()
		{
			SclPrivate newPrivate = null;

			// first time execution
			if( m_addPrivateCmd != null )
			{
				if( !m_addPrivateCmd.Execute() )
					return false;

				newPrivate = m_addPrivateCmd.NewSclElement as SclPrivate;
			}
			else
			{
				newPrivate = SclObjectFinder.ResolveIdStructArray(m_privatePath) as SclPrivate;
			}

			if( newPrivate == null )
				return false;

			m_oldType = newPrivate.type;
			newPrivate.type = m_type;

			m_oldContent = newPrivate.Content;
			newPrivate.Content = m_content;

			// store path information, first execution
			if( m_addPrivateCmd != null )
				this.m_privatePath = newPrivate.IdStructArray;

			BasicTools.RaiseItemChangedEvent(newPrivate);

			this.m_newPrivate = newPrivate;
			m_IsExecuted = true;
			return true;
		}

		public override bool Undo()
		{
			SclPrivate privateToRemove = SclObjectFinder.ResolveIdStructArray(this.m_privatePath) as SclPrivate;
			if( privateToRemove == null )
				return false;
						
			privateToRemove.type = m_oldType;
			privateToRemove.Content = m_oldContent;
			this.m_privatePath	= privateToRemove.IdStructArray;
		
			BasicTools.RaiseItemChangedEvent(privateToRemove);
			
			// For a newly added element, the result comes from undoing the add command after the
			// old values have been written back.
			if( m_addPrivateCmd != null )
			{
				return m_addPrivateCmd.Undo();
			}
			else
			{
				this.m_newPrivate = null;
				m_IsExecuted = false;
				return true;
			}
		}

		public override bool Redo()
		{
			return Execute();
		}

		public SclPrivate NewPrivate					{ get{ return m_newPrivate; } }
		#endregion

		#region helper functions

		/// <summary>
		/// Searches only the direct children and returns the first private whose type equals the
		/// given string, or null.
		/// </summary>
		private SclPrivate FindFirstTypeOccurence(SclContainer parent, string type)
		{
			foreach( Scl child in parent.Children )
				if( child.IsClass(SclClassIdNet.SclPrivate) && ((SclPrivate) child).type == type)
					return (SclPrivate) child;

			return null;
		}

		#endregion

	}

}
