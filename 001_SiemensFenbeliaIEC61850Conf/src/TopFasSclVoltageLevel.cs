/*
 * Presents one SCL voltage level in the property grid with name, description, text and identifier,
 * and its voltage under Parameter. If the constructor's container is not an SclVoltageLevel, the
 * field stays null, so getters show empty strings and setters change nothing. All writes, the
 * voltage included, go through ExecuteCommand, which checks the string and runs a
 * ChangeSclItemProperty command via CommandManager, selecting the attribute by its SclNameIdNet
 * id.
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
    [DefaultProperty("Name")]
    public class TopFasSclVoltageLevel : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null when the constructor was passed another container type; members test it before use.
        /// </summary>
        private SclVoltageLevel m_VoltageLevel;

        #endregion membervariables

        #region constructors

        private TopFasSclVoltageLevel() : base() { }

        /// <summary>
        /// SclVoltageLevel-Constructor
        /// </summary>
        /// <param name="item">An SclVoltageLevel object</param>
        public TopFasSclVoltageLevel(SclContainer item)
            : base()
        {
            this.m_VoltageLevel = item as SclVoltageLevel;
        }

        #endregion constructors

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer container, string newString, SclNameIdNet NameId)
        {
            // The value is checked before the container test, so CheckString runs even for a null
            // container; the checked string is what gets written.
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
                if (this.m_VoltageLevel == null)
                {
                    return string.Empty;
                }
                return this.m_VoltageLevel.name;
            }
            set
            {
                if (this.m_VoltageLevel == null)
                {
                    return;
                }
                // Renaming needs SclNaming's approval for this voltage level; otherwise the
                // not-unique message appears and the name stays.
                bool isNameValid = SclNaming.IsNameValid(this.m_VoltageLevel, value);
                if (isNameValid)
                {
                    ExecuteCommand(this.m_VoltageLevel, value, SclNameIdNet.Name);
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
                if (this.m_VoltageLevel == null)
                {
                    return string.Empty;
                }
                return this.m_VoltageLevel.desc;
            }
            set
            {
                ExecuteCommand(this.m_VoltageLevel, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                // Both the element and its Text child must exist; if either is missing, the
                // property reads as empty.
                if (this.m_VoltageLevel != null && this.m_VoltageLevel.Text != null)
                {
                    return this.m_VoltageLevel.Text.Content;
                }
                return string.Empty;
            }
            set
            {
                ExecuteCommand(this.m_VoltageLevel, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string D_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the VoltageLevel, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("VoltageLevel");

                // Falls back to SclName only for an exactly empty title; null passes through.
                if (identifier == string.Empty)
                {
                    if (this.m_VoltageLevel != null)
                    {
                        identifier = this.m_VoltageLevel.SclName;
                    }
                }

                return identifier;
            }
        }

        [CategoryAttribute("Parameter")]
        public string Voltage
        {
            get
            {
                // A missing element or missing Voltage child reads as empty; otherwise the child's
                // Content text is shown as it is, unparsed.
                if (this.m_VoltageLevel == null || this.m_VoltageLevel.Voltage == null)
                {
                    return string.Empty;
                }
                return this.m_VoltageLevel.Voltage.Content;
            }
            set
            {
                // The voltage text takes the same path as the other string properties, only with
                // the Voltage id, so it is not parsed or range-checked here beyond CheckString.
                ExecuteCommand(this.m_VoltageLevel, value, SclNameIdNet.Voltage);
            }
        }

        #endregion publicProperty

    }
}
