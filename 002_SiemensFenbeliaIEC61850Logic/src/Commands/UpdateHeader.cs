using System.Collections;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// UpdateHeader Command
	/// Command for Update of the Header values.
	/// </summary>
	internal class UpdateHeader : Command
	  {
    // Hashtable for originally values
    private Hashtable m_valueChilds = new Hashtable();

		#region Constructor
		public UpdateHeader()
		{
			NameStringId = "Commands.UpdateHeader";
			m_IsUndoable = true;
		}
		#endregion

		#region Command Members
		/// <summary>
		/// Package the Parameter for this Command (not needed).
		/// </summary>
    public bool Initialize()
		{
			return true;
		}


		/// <summary>
		/// Execute 
		/// </summary>
    public override bool Execute()
		{
			// Save the values from the childs
			foreach (Scl _child in HeaderTools.Header.Children)
			  {
				// Only TEXT children are recorded; Add throws if two of them share a NameId, or if
				// Execute runs twice without clearing the table.
				if (_child.IsClass(SclClassIdNet.TEXT))
          m_valueChilds.Add(_child.NameId,_child.Value);
			  }
			// Update Header
			return HeaderTools.UpdateHeader();
		}

		/// <summary>
		/// Undo 
		/// </summary>
    public override bool Undo()
      {
      bool _retVal = true;
      // Undo writes back only the recorded TEXT values and always reports success.
      foreach (SclNameIdNet _key in m_valueChilds.Keys)
        {
        HeaderTools.Header.SetValue(_key, m_valueChilds[_key] as string);
        }
      return _retVal;
      }

    #endregion
	}
}
