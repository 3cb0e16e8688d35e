/*
 * Lets a property grid edit one SCL terminal: its name, description, text and identifier, and the
 * connectivity node it refers to. Name, description and text edits become ChangeSclItemProperty
 * commands, while the node choice becomes a ChangeSclReference command, both run through
 * CommandManager. The node is picked in TopConNodeEditor and shown as a dotted path string, and
 * the DefaultProperty attribute makes that node choice the grid's preselected entry.
 */
using System;
using System.ComponentModel;

using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Msg;


namespace Siemens.Fenbelia.IEC61850Conf
{
    [DefaultProperty("A_ConNodeAuswahl")]
    public class TopFasSclTerminal : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null if the constructor received anything other than an SclTerminal; all members then
        /// return empty or placeholder values and skip edits.
        /// </summary>
        private SclTerminal m_Terminal;

        #endregion membervariables

        #region constructors

        /// <summary>
        /// Parameterless Constructor
        /// </summary>
        private TopFasSclTerminal() : base() { }

        /// <summary>
        /// SclTerminal-Constructor
        /// </summary>
        /// <param name="terminal">An SclTerminal object</param>
        public TopFasSclTerminal(SclContainer terminal)
            : base()
        {
            this.m_Terminal = terminal as SclTerminal;
        }

        #endregion constructors

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer sclCont, string newString, SclNameIdNet NameId)
        {
            // The string is checked before the null test, and the checked result is what the
            // command writes.
            newString = PropertyValidator.CheckString(newString);

            if (sclCont != null)
            {
                ChangeSclItemProperty cmd = new ChangeSclItemProperty();
                cmd.Initialize(sclCont, newString, NameId);
                CommandManager.Instance.Execute(cmd);
            }
        }

        #endregion privateFunctions

        #region publicProperty

        [CategoryAttribute("General")]
        public string A_Name
        {
            get
            {
                if (this.m_Terminal == null)
                {
                    return string.Empty;
                }
                return this.m_Terminal.name;
            }
            set
            {
                if (this.m_Terminal == null)
                {
                    return;
                }
                // Renames only when SclNaming accepts the value for this terminal; otherwise the
                // not-unique message appears and nothing changes.
                bool isNameValid = SclNaming.IsNameValid(this.m_Terminal, value);
                if (isNameValid)
                {
                    ExecuteCommand(this.m_Terminal, value, SclNameIdNet.Name);
                }
                else
                {
                    MessageBox.Show("FacadeTop.NameNotUnique"); //Message Name is not Valid
                }
            }
        }

        [CategoryAttribute("General")]
        public string B_Description
        {
            get
            {
                if (this.m_Terminal == null)
                {
                    return string.Empty;
                }
                return this.m_Terminal.desc;
            }
            set
            {
                ExecuteCommand(this.m_Terminal, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                // Both the terminal and its Text child must exist; if either is missing, the
                // property reads as empty.
                if (this.m_Terminal != null && this.m_Terminal.Text != null)
                {
                    return this.m_Terminal.Text.Content;
                }
                return string.Empty;
            }
            set
            {
                ExecuteCommand(this.m_Terminal, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string B_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the Connection, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("Connection");

                // Only an exactly empty title falls back to the terminal's SclName; null stays
                // null.
                if (identifier == string.Empty)
                {
                    if (this.m_Terminal != null)
                    {
                        identifier = this.m_Terminal.SclName;
                    }
                }

                return identifier;
            }
        }

        [CategoryAttribute("Parameter"), EditorAttribute(typeof(TopConNodeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        // The Property-Name maps the name and the type of the SCL-object.
        public SclContainer A_ConNodeAuswahl
        {
            get
            {
                // A terminal counts as connected only when RefConnectivityNode is set, but the
                // shown text is built from the terminal's own voltageLevelName, bayName and
                // cNodeName. Example: VL1, B1 and N1 give VL1.B1.N1.
                if (this.m_Terminal != null && this.m_Terminal.RefConnectivityNode != null)
                {
                    // A new display-only container is returned on each read, not the referenced
                    // node itself.
                    SclContainerAnyString container = new SclContainerAnyString();
                    container.VisibleString = m_Terminal.voltageLevelName + "." +
                                              m_Terminal.bayName + "." +
                                              m_Terminal.cNodeName;

                    return container;
                }
                // Unconnected terminals, and a missing terminal, show the not-selected text in the
                // same kind of container.
                SclContainerAnyString notSelected = new SclContainerAnyString();
                notSelected.VisibleString = MessageTable.GetText("LNodeSelection.NotSelected");
                return notSelected;
            }
            set
            {
                if (this.m_Terminal != null)
                {
                    // The container chosen in the editor is stored as the terminal's reference
                    // through a command; with no terminal the choice is dropped.
                    ChangeSclReference cmd = new ChangeSclReference();
                    cmd.Initialize((SclContainer)this.m_Terminal, value, SclNameIdNet.Reference);
                    CommandManager.Instance.Execute(cmd);
                }
            }
        }

        #endregion publicProperty

    }
}
