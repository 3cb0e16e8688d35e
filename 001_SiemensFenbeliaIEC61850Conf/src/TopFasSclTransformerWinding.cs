/*
 * Wraps one SCL transformer winding for the property grid: name, description, text and identifier
 * under General, plus a constant type label under Parameter. The constructor keeps the element
 * only if it is an SclTransformerWinding; otherwise the field is null, getters yield empty strings
 * and setters do nothing. Values are read directly from the element, and every change goes through
 * ExecuteCommand as a ChangeSclItemProperty command run by CommandManager.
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
    public class TopFasSclTransformerWinding : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null when the constructor got null or another container type; each member tests for it.
        /// </summary>
        private SclTransformerWinding m_TransformerWinding;

        #endregion membervariables

        #region constructors

        /// <summary>
        /// Parameterless Constructor
        /// </summary>
        private TopFasSclTransformerWinding()
            : base()
        {
        }

        /// <summary>
        /// SclTransformerWinding-Constructor
        /// </summary>
        /// <param name="transformerWinding">An SclTransformerWinding object</param>
        public TopFasSclTransformerWinding(SclContainer transformerWinding)
            : base()
        {
            this.m_TransformerWinding = transformerWinding as SclTransformerWinding;
        }

        #endregion constructors

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer container, string newString, SclNameIdNet NameId)
        {
            // CheckString runs first, even when container is null; the command then writes the
            // checked string, not the raw input.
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
                if (this.m_TransformerWinding == null)
                {
                    return string.Empty;
                }
                return this.m_TransformerWinding.name;
            }
            set
            {
                if (this.m_TransformerWinding == null)
                {
                    return;
                }
                // The new name is written only after SclNaming accepts it for this winding; a
                // rejected name just shows the not-unique message.
                bool isNameValid = SclNaming.IsNameValid(this.m_TransformerWinding, value);
                if (isNameValid)
                {
                    ExecuteCommand(this.m_TransformerWinding, value, SclNameIdNet.Name);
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
                if (this.m_TransformerWinding == null)
                {
                    return string.Empty;
                }
                return this.m_TransformerWinding.desc;
            }
            set
            {
                // With a null winding, ExecuteCommand skips the command, so the edit is lost
                // without any message.
                ExecuteCommand(this.m_TransformerWinding, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                if (this.m_TransformerWinding == null)
                {
                    return string.Empty;
                }
                // A winding without a Text child reads as empty.
                if (this.m_TransformerWinding.Text == null)
                {
                    return string.Empty;
                }
                return this.m_TransformerWinding.Text.Content;
            }
            set
            {
                ExecuteCommand(this.m_TransformerWinding, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string D_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the TransformerWinding, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("TransformerWinding");

                // Only an exactly empty title falls back to SclName; a null title is returned
                // unchanged.
                if (identifier == string.Empty)
                {
                    if (this.m_TransformerWinding != null)
                    {
                        identifier = this.m_TransformerWinding.SclName;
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
                // Fixed text with no setter, so the grid shows it read-only and it never reflects
                // the SCL element.
                return "Transformer Winding (PTW)";
            }
        }

        #endregion publicProperty

    }
}
