/*
 * Wraps one SCL tap changer element for the property grid, offering name, description, text and
 * identifier under General and a fixed type label under Parameter. A container of any other type
 * leaves the wrapped element null, after which getters return empty strings and setters are
 * ignored. Reads come straight from the element; writes go through ExecuteCommand, which builds a
 * ChangeSclItemProperty command and runs it via CommandManager.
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
    public class TopFasSclTapChanger : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null unless the constructor was given an SclTapChanger.
        /// </summary>
        private SclTapChanger m_TapChanger;

        #endregion membervariables

        #region constructors

        /// <summary>
        /// Parameterless Constructor
        /// </summary>
        private TopFasSclTapChanger() : base() { }

        /// <summary>
        /// SclTapChanger-Constructor
        /// </summary>
        /// <param name="tapChanger">An SclTapChanger object</param>
        public TopFasSclTapChanger(SclContainer tapChanger)
            : base()
        {
            this.m_TapChanger = tapChanger as SclTapChanger;
        }

        #endregion constructors

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer container, string newString, SclNameIdNet NameId)
        {
            // Checks the incoming string before testing the container, so validation runs even if
            // the command is then skipped for a null container.
            newString = PropertyValidator.CheckString(newString);

            if (container != null)
            {
                ChangeSclItemProperty cmd = new ChangeSclItemProperty();
                cmd.Initialize(container, newString, NameId);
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
                if (this.m_TapChanger == null)
                {
                    return string.Empty;
                }
                return this.m_TapChanger.name;
            }
            set
            {
                if (this.m_TapChanger == null)
                {
                    return;
                }
                // A name that SclNaming rejects for this element shows the not-unique message and
                // leaves the name unchanged; an accepted one is written through ExecuteCommand.
                bool isNameValid = SclNaming.IsNameValid(this.m_TapChanger, value);
                if (isNameValid)
                {
                    ExecuteCommand(this.m_TapChanger, value, SclNameIdNet.Name);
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
                if (this.m_TapChanger == null)
                {
                    return string.Empty;
                }
                return this.m_TapChanger.desc;
            }
            set
            {
                // Without an element, ExecuteCommand skips the command, so the typed description
                // is dropped.
                ExecuteCommand(this.m_TapChanger, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                if (this.m_TapChanger == null)
                {
                    return string.Empty;
                }
                // An element without a Text child reads as empty rather than failing.
                if (this.m_TapChanger.Text == null)
                {
                    return string.Empty;
                }
                return this.m_TapChanger.Text.Content;
            }
            set
            {
                ExecuteCommand(this.m_TapChanger, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string D_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the TapChanger, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("TapChanger");

                // Falls back to SclName only for an exactly empty title; a null title is returned
                // as it is.
                if (identifier == string.Empty)
                {
                    if (this.m_TapChanger != null)
                    {
                        identifier = this.m_TapChanger.SclName;
                    }
                }

                return identifier;
            }
        }

        [CategoryAttribute("Parameter")]
        public string A_Type
        {
            get
            {
                // Constant label with no setter, so it is read-only in the grid and does not come
                // from the SCL element.
                return "Tap Changer  (TCH)";
            }
        }

        #endregion publicProperty

    }
}
