/*
 * Exposes one SCL sub-function element to a property grid as editable General properties: name,
 * description, free text and a read-only identifier. The constructor keeps the element only if it
 * really is an SclSubFunction; otherwise the field stays null, every getter returns an empty
 * string and every setter does nothing. Reads go straight to the element, while each write becomes
 * a ChangeSclItemProperty command run through the shared CommandManager rather than being assigned
 * to the element directly.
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
    public class TopFasSclSubFunction : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null when the constructor received null or a container of another type; every member
        /// checks for this before touching it.
        /// </summary>
        private SclSubFunction m_SubFunction;

        #endregion membervariables

        #region constructors

        /// <summary>
        /// Parameterless Constructor
        /// </summary>
        private TopFasSclSubFunction() : base() { }

        /// <summary>
        /// SclSubFunctionType-Constructor
        /// </summary>
        /// <param name="subFunction">An SclSubFunction object</param>
        public TopFasSclSubFunction(SclContainer subFunction)
            : base()
        {
            this.m_SubFunction = subFunction as SclSubFunction;
        }

        #endregion constructors

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer container, string newString, SclNameIdNet NameId)
        {
            // The value goes through CheckString before the null test, so it is checked even when
            // no command follows; the checked result, not the raw input, is what the command
            // writes.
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
                if (this.m_SubFunction == null)
                {
                    return string.Empty;
                }
                return this.m_SubFunction.name;
            }
            set
            {
                if (this.m_SubFunction == null)
                {
                    return;
                }

                // Renames only after SclNaming accepts the new name for this element; a rejected
                // name leaves the element untouched and only shows the not-unique message.
                bool isNameValid = SclNaming.IsNameValid(this.m_SubFunction, value);
                if (isNameValid)
                {
                    ExecuteCommand(this.m_SubFunction, value, SclNameIdNet.Name);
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
                if (this.m_SubFunction == null)
                {
                    return string.Empty;
                }
                return this.m_SubFunction.desc;
            }
            set
            {
                ExecuteCommand(this.m_SubFunction, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                if (this.m_SubFunction == null)
                {
                    return string.Empty;
                }
                if (this.m_SubFunction.Text == null)
                {
                    return string.Empty;
                }
                return this.m_SubFunction.Text.Content;
            }
            set
            {
                ExecuteCommand(this.m_SubFunction, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string D_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the SubFunction, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("SubFunction");

                // Only an exactly empty title falls back to the element's SclName; a null title
                // from GetTitle is returned as null, and with no element the empty title itself is
                // returned.
                if (identifier == string.Empty)
                {
                    if (this.m_SubFunction != null)
                    {
                        identifier = this.m_SubFunction.SclName;
                    }
                }

                return identifier;
            }
        }

        #endregion publicProperty

    }
}
