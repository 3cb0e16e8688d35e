/*
 * Creates a new SCL element under a parent with the same class as a template element, and copies
 * the template's text and value children onto it. Initialize collects those values into a table
 * keyed by name id and already creates the element through an AddSclItem command. Execute then
 * writes each stored value into the element, first recreating the element if the add command holds
 * none. Undo only delegates to the add command.
 */
using System;
using System.Collections;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command to add a filled SCL element.
	/// </summary>
	[Serializable]
	public class AddFilledSclItem: Command
	{
		#region Members
		private SclIdStructNet[]	m_parentPath		= null;
		private SclClassIdNet		m_type				= 0;
		private AddSclItem			m_addElementCmd		= null;
		/// <summary>
		/// Maps each name id to the value string taken from the template; Hashtable.Add throws if
		/// two template children share a name id.
		/// </summary>
		private Hashtable			m_newValues			= new Hashtable();

		[NonSerialized()]
		private SclContainer		m_newElement		= null;
		#endregion

		#region Constructors
		public AddFilledSclItem()
		{
			m_NameStringId = "Commands.AddFilledSclItem";
			m_IsUndoable = true;
		}
		#endregion

		#region Operations

        /// <summary>
        /// FENBELIA-SCL-EXTENSION
        /// Initializes the command and SCL Element respectively. 
        /// </summary>
        /// <param name="parent"> Parent object in the Scl Tree. </param>
        /// <param name="baseElement"> Element whose type and values are taken for the new SCL element. </param>
        /// <returns> Returns true if successfull, else return false. </returns>
		public bool Initialize(SclContainer parent, SclContainer baseElement)
		{
			if( parent == null || baseElement == null)
				return false;

			m_type = baseElement.ClassId;

			m_parentPath = parent.IdStructArray;
			if( m_parentPath == null )
				return false;

			// Child containers are skipped, so only the template's own attributes and texts are
			// copied, not its subtree.
			foreach(Scl child in baseElement.Children)
			{
				SclContainer container = child as SclContainer;
				if( container != null)
					continue;

				SclText text = child as SclText;
				SclValue value = child as SclValue;
				string valueString;
				SclNameIdNet nameId;
				if( text != null )
				{
					valueString = text.get_Value(text.NameId);
					nameId = text.NameId;
				}
				else if(value != null)
				{
					valueString = value.Value;
					nameId = value.NameId;
				}
				else
					continue;

                m_newValues.Add(nameId, valueString);
			}
			// An LNRef with no children has its reference attributes read from its properties
			// instead. Because the child list is empty, none of these keys was added above, so the
			// Adds cannot collide.
			if( baseElement != null && baseElement.ChildCount == 0 && baseElement.NameId == SclNameIdNet.SclLNRef )
			{
				SclLNRef lnref = baseElement as SclLNRef;
				m_newValues.Add(SclNameIdNet.SclIEDName , lnref.iedName);
				m_newValues.Add(SclNameIdNet.SclLNInst , lnref.lnInst);
				m_newValues.Add(SclNameIdNet.SclLNClass , lnref.lnClass);
				m_newValues.Add(SclNameIdNet.SclLDInst , lnref.ldInst);
				m_newValues.Add(SclNameIdNet.SclLNPrefix , lnref.prefix);
			}
			
			// The element is created here, before Execute runs. If the add command fails to
			// initialize or execute, Initialize returns false.
			m_addElementCmd = new AddSclItem();
			if( m_addElementCmd == null || !m_addElementCmd.Initialize(parent, m_type) || !m_addElementCmd.Execute()
				|| m_addElementCmd.NewSclElement == null )
				return false;

			return true;
		}

		public override bool Execute()
		{
			SclContainer newElement = m_addElementCmd.NewSclElement as SclContainer;
			if( newElement == null && m_addElementCmd.Execute() )
				newElement = m_addElementCmd.NewSclElement as SclContainer;
			if( newElement == null )
				return false;

            // Values are written in the hashtable's enumeration order, which need not match the
            // template's child order.
            foreach (SclNameIdNet nameId in m_newValues.Keys)
            {
                string newValue = m_newValues[nameId] as string;
                newElement.set_Value(nameId, newValue);
            }

			m_newElement = newElement;
			m_IsExecuted = true;
			return true;
		}

		public override bool Undo()
		{
            if (m_addElementCmd != null)
				return m_addElementCmd.Undo();

			return false;
		}

		public SclContainer		NewElement			{ get { return m_newElement; } }
		#endregion


	}
}
