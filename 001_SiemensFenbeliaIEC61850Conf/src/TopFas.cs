/*
 * Wraps SCL substation model objects (bays, equipment, connectivity nodes, functions, logical-node
 * references, transformers, sub-equipment) as property-grid objects, and adds two grid editors: a
 * drop-down text box and a modal container picker. Each wrapper takes an SclContainer in its
 * constructor and casts it to its own model type, so a container of another type gives a null
 * field. When the field is null, the text getters return empty strings and the setters change
 * nothing. Every string change goes through a per-class ExecuteCommand helper. That helper runs
 * PropertyValidator.CheckString and then hands a ChangeSclItemProperty command to the shared
 * CommandManager instance. Name setters first ask SclNaming whether the name is valid, and
 * D_Bezeichner prefers a MessageTable title over the model's SclName.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;

using Siemens.Fenbelia.IEC61850Msg;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;


namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// TextBoxEditor
	/// </summary>
	public class TextBoxEditor : UITypeEditor
	{
		/// <summary>
		/// TextBox
		/// </summary>
		private TextBox tb;
		
		/// <summary>
		/// EditValue
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A drop-down is opened only when the grid supplies a context with an instance and a
			// service provider that yields an editor service.
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					// A new text box is built for each edit. The field keeps it after the method
					// returns, so the read after the if block sees what the user left in it.
					tb = new TextBox();
					tb.BorderStyle = BorderStyle.None;
					// Multiline is on but AcceptsReturn is off, so typing Enter does not add a
					// line break; long text is broken by word wrap.
					tb.AcceptsReturn = false;
					tb.AllowDrop = true;
					tb.AutoSize = true;
					tb.Multiline = true;
					tb.Width = 200;
					tb.Height = 100;
					tb.WordWrap = true;
					// The cast assumes the edited property is a string. A null value leaves the
					// box empty.
					tb.Text = (string) value;

					// DropDownControl blocks until the drop-down closes, so the text read
					// afterwards is the edited text.
					edSvc.DropDownControl(tb);
				}
			}
			// If no drop-down was shown in this call, a text box kept from an earlier call
			// supplies the result. With no text box at all, the empty string is returned.
			if (tb != null)
				return tb.Text;
			return String.Empty;
		}
		
		/// <summary>
		/// GetEditStyle
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// DropDown style makes the grid show an arrow button that opens the text box below the
			// row.
			return UITypeEditorEditStyle.DropDown;
		}
		
		/// <summary>
		/// edSvc
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
	}

	/// <summary>
	/// TopConNodeEditor
	/// </summary>
	public class TopConNodeEditor : UITypeEditor 
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TopConNodeEditor() 
		{
			// The selector stays null until the first edit that has an editor service creates one.
			m_cs = null;
		}

		/// <summary>
		/// EditValue
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					// A fresh selector is made for each edit. It is given the current container
					// and set to connectivity-node selection before the dialog opens, so the
					// dialog starts from that value and mode.
					m_cs = new ContainerSelector();
					m_cs.Value = (SclContainer)value;
					m_cs.Function = ContainerSelectorType.ConnectivityNode;
					// ShowDialog blocks until the dialog closes; the selector's Value at that
					// point becomes the new property value.
					edSvc.ShowDialog(m_cs);
					return m_cs.Value;
				}
			}

			// Without an editor service, the result is whatever Value the selector from an earlier
			// edit still holds.
			return m_cs.Value;
		}
		
		/// <summary>
		/// GetEditStyle
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			// Modal style gives the grid row a button that opens the selector dialog instead of a
			// drop-down.
			return UITypeEditorEditStyle.Modal;
		}
		
		/// <summary>
		/// m_cs
		/// </summary>
		private ContainerSelector m_cs;
		/// <summary>
		/// edSvc
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
	}

	/// <summary>
	/// TopFasSclBay
	/// </summary>
	[DefaultProperty("Name")]
	public class TopFasSclBay : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclBay()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclBay(SclContainer bay)
		{
			// The "as" cast leaves m_Bay null for any container that is not a bay. In that case
			// every text getter returns an empty string and every setter issues no command.
			m_Bay = bay as Siemens.Siprotec.SclNET.SclBay;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			// CheckString runs before the null test, so the value is normalised even when no
			// command follows. The change is never written to the model field directly; it always
			// goes through ChangeSclItemProperty and the command manager. Each wrapper class in
			// this file carries an identical copy of this helper.
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				// Getters guard against a null model object and return an empty string rather than
				// null.
				if (m_Bay == null)
					return String.Empty;
				return m_Bay.name;
			}
			set
			{
				if (m_Bay == null)
					return;
				// SclNaming checks the proposed name against this bay before any command runs. A
				// rejected name only shows the "FacadeTop.NameNotUnique" message and leaves the
				// model unchanged.
				if(SclNaming.IsNameValid(m_Bay, value))
					ExecuteCommand(m_Bay, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_Bay == null)
					return String.Empty;
				return m_Bay.desc;
			}
			set
			{
				// There is no null check here; ExecuteCommand skips the command itself when m_Bay
				// is null.
				ExecuteCommand(m_Bay, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				if (m_Bay == null)
					return String.Empty;
				// A bay without a Text element reads as an empty string.
				if (m_Bay.Text == null)
					return String.Empty;
				return m_Bay.Text.Content;
			}
			set
			{
				ExecuteCommand(m_Bay, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// The MessageTable title for key "Bay" is used when it is non-empty. Only an empty
				// title falls back to the model's SclName, reached through the Scl cast; with no
				// bay the empty title is returned.
				string name = MessageTable.GetTitle("Bay");
				if (name == string.Empty)
				{
					if (m_Bay != null)
						name = ((Siprotec.SclNET.Scl)m_Bay).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// Bay
		/// </summary>
		SclBay m_Bay;
	}

	/// <summary>
	/// TopFasSclConductingEquipment
	/// </summary>
	[DefaultProperty("Name")]
	public class TopFasSclConductingEquipment : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclConductingEquipment()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclConductingEquipment(SclContainer conductingEquipment)
		{
			// A container that is not conducting equipment leaves the field null. Getters then
			// return empty strings, and the Type setter passes null on to ExecuteCommand, which
			// skips the command.
			m_conductingEquipment = conductingEquipment as SclConductingEquipment;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			// Same helper as in the bay wrapper: normalise first, then issue a command only for a
			// non-null container.
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_conductingEquipment == null)
					return String.Empty;
				return m_conductingEquipment.name;
			}
			set
			{
				if (m_conductingEquipment == null)
					return;
				// The name is checked for validity against this equipment before the rename
				// command is issued.
				if(SclNaming.IsNameValid(m_conductingEquipment, value))
					ExecuteCommand(m_conductingEquipment, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_conductingEquipment == null)
					return String.Empty;
				return m_conductingEquipment.desc;
			}
			set
			{
				ExecuteCommand(m_conductingEquipment, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[TypeConverter(typeof(ConductingEquipmentTypeConverter))]
		public string C_Text
		{
			get
			{
				// Here C_Text uses ConductingEquipmentTypeConverter, like Type, rather than the
				// TextBoxEditor that the other wrappers attach to their text.
				if (m_conductingEquipment != null)
				{
					if (m_conductingEquipment.Text == null)
						return String.Empty;
					return m_conductingEquipment.Text.Content;
				}
				else return String.Empty;
			}
			set
			{
				ExecuteCommand(m_conductingEquipment, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "Device", with the model's SclName as fallback when the title is
				// empty.
				string name = MessageTable.GetTitle("Device");
				if (name == string.Empty)
				{
					if (m_conductingEquipment != null)
						name = ((Siprotec.SclNET.Scl)m_conductingEquipment).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// Type
		/// </summary>
		[Category("Parameter")]
		[TypeConverter(typeof(ConductingEquipmentTypeConverter))]
		public string Type
		{
			get
			{
				if (m_conductingEquipment == null)
					return String.Empty;
				return m_conductingEquipment.type;
			}
			set
			{
				string parseValue = (string) value;
				// The chosen display string is split at its last "(". The three characters after
				// it become the type code, and the part before it becomes the text. Example: "Abc
				// (XYZ)" gives index 4, so the type is Substring(5, 3) = "XYZ" and the text is
				// Substring(0, 3) = "Abc". Subtracting one drops the space before the parenthesis.
				int index = parseValue.LastIndexOf("(");
				parseValue = parseValue.Substring(index + 1, 3);
				// The type command runs first. The text update below then goes through the C_Text
				// setter as a second, separate command.
				ExecuteCommand(m_conductingEquipment, parseValue, SclNameIdNet.Type);

				parseValue = (string) value;
				// When there is no "(", index is -1: the type takes the first three characters and
				// the text is left untouched. A "(" at position 0 also leaves the text unchanged.
				if (index > 0)
					C_Text = parseValue.Substring(0, index - 1);
			}
		}

		/// <summary>
		/// ConductingEquipment
		/// </summary>
		SclConductingEquipment m_conductingEquipment;
	}

	/// <summary>
	/// TopFasSclConnnectivityNode
	/// </summary>
	[DefaultProperty("Name")]
	public class TopFasSclConnnectivityNode : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclConnnectivityNode()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclConnnectivityNode(SclContainer connode)
		{
			// A container that is not a connectivity node leaves the field null. Getters then
			// return empty strings and setters issue no command.
			m_ConnectivityNode = connode as SclConnectivityNode;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_ConnectivityNode == null)
					return String.Empty;
				return m_ConnectivityNode.name;
			}
			set
			{
				if (m_ConnectivityNode == null)
					return;
				// Renames are checked against this node before any command is issued. An invalid
				// name only shows a message.
				if(SclNaming.IsNameValid(m_ConnectivityNode, value))
					ExecuteCommand(m_ConnectivityNode, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_ConnectivityNode == null)
					return String.Empty;
				return m_ConnectivityNode.desc;
			}
			set
			{
				ExecuteCommand(m_ConnectivityNode, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				if (m_ConnectivityNode == null)
					return String.Empty;
				if (m_ConnectivityNode.Text == null)
					return String.Empty;
				return m_ConnectivityNode.Text.Content;
			}
			set
			{
				ExecuteCommand(m_ConnectivityNode, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "ConNode", with the model's SclName as fallback.
				string name = MessageTable.GetTitle("ConNode");
				if (name == string.Empty)
				{
					if (m_ConnectivityNode != null)
						name = ((Siprotec.SclNET.Scl)m_ConnectivityNode).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// A_Terminal
		/// </summary>
		[Category("General")]
		public string A_Terminal
		{
			get
			{
				if (m_ConnectivityNode == null)
					return string.Empty;
				// A_Terminal has only a getter, so the grid shows it without an edit path. It asks
				// SclObjectFinder for the SclTerminal containers that reference this node.
				ArrayList containers = SclObjectFinder.GetReferencingContainersByType(m_ConnectivityNode, SclClassIdNet.SclTerminal);
				// With no referencing terminal the value is empty. With several, only the first in
				// the returned list is shown.
				if (containers.Count < 1)
					return string.Empty;
				SclTerminal terminal = containers[0] as SclTerminal;
				return terminal.name;
			}
		}

		/// <summary>
		/// ConnectivityNode
		/// </summary>
		SclConnectivityNode m_ConnectivityNode;
	}

	/// <summary>
	/// SclFunction
	/// </summary>
	public class TopFasSclFunction : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclFunction()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclFunction(SclContainer function)
		{
			// A container that is not a function leaves the field null. This wrapper exposes only
			// the name, description, text and title properties.
			m_Function = function as SclFunction;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_Function == null)
					return String.Empty;
				return m_Function.name;
			}
			set
			{
				if (m_Function == null)
					return;
				// Renames are checked for validity before the command runs. A rejected name shows
				// a message only.
				if(SclNaming.IsNameValid(m_Function, value))
					ExecuteCommand(m_Function, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_Function == null)
					return String.Empty;
				return m_Function.desc;
			}
			set
			{
				ExecuteCommand(m_Function, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				if (m_Function == null)
					return String.Empty;
				if (m_Function.Text == null)
					return String.Empty;
				return m_Function.Text.Content;
			}
			set
			{
				ExecuteCommand(m_Function, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "Function", with the model's SclName as fallback.
				string name = MessageTable.GetTitle("Function");
				if (name == string.Empty)
				{
					if (m_Function != null)
						name = ((Siprotec.SclNET.Scl)m_Function).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// Function
		/// </summary>
		SclFunction m_Function;
	}

   	/// <summary>
	/// SclGeneralEquipment
	/// </summary>
	public class TopFasSclGeneralEquipment : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclGeneralEquipment()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclGeneralEquipment(SclContainer generalEquipment)
		{
			// A container that is not general equipment leaves the field null. Getters then return
			// empty strings.
			m_GeneralEquipment = generalEquipment as SclGeneralEquipment;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_GeneralEquipment == null)
					return String.Empty;
				return m_GeneralEquipment.name;
			}
			set
			{
				if (m_GeneralEquipment == null)
					return;
				// Name validity is checked against this equipment before any rename command.
				if(SclNaming.IsNameValid(m_GeneralEquipment, value))
					ExecuteCommand(m_GeneralEquipment, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_GeneralEquipment == null)
					return String.Empty;
				return m_GeneralEquipment.desc;
			}
			set
			{
				ExecuteCommand(m_GeneralEquipment, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				if (m_GeneralEquipment == null)
					return String.Empty;
				if (m_GeneralEquipment.Text == null)
					return String.Empty;
				return m_GeneralEquipment.Text.Content;
			}
			set
			{
				ExecuteCommand(m_GeneralEquipment, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "GeneralEquipment", with the model's SclName as fallback.
				string name = MessageTable.GetTitle("GeneralEquipment");
				if (name == string.Empty)
				{
					if (m_GeneralEquipment != null)
						name = ((Siprotec.SclNET.Scl)m_GeneralEquipment).SclName;
				}
				return name;
			}
		}

	

		/// <summary>
		/// Type
		/// </summary>
		[Category("Parameter")]
		[TypeConverter(typeof(GeneralEquipmentTypeConverter))]
		public string Type
		{
			get
			{
				if (m_GeneralEquipment == null)
					return String.Empty;
				return m_GeneralEquipment.type;
			}
			set
			{
				string parseValue = (string) value;
				// This parse matches the conducting-equipment Type setter. The three characters
				// after the last "(" become the type, and the text before it, minus one character,
				// becomes the text.
				int index = parseValue.LastIndexOf("(");
				parseValue = parseValue.Substring(index + 1, 3);
				// The type command runs before the C_Text setter issues its own text command.
				ExecuteCommand(m_GeneralEquipment, parseValue, SclNameIdNet.Type);

				parseValue = (string) value;
				// Without a "(" (index -1), the type is the first three characters and the text
				// stays as it was.
				if (index > 0)
					C_Text = parseValue.Substring(0, index - 1);
			}
		}

		/// <summary>
		/// GeneralEquipment
		/// </summary>
		SclGeneralEquipment m_GeneralEquipment;
	}

	#region Logische Modellierung
		/// <summary>
		/// SclLNode
		/// </summary>
		[DefaultProperty("A_AuswahlLNode")]
		public class TopFasSclLNode : GlobalizedObject
		{ 
			/// <summary>
			/// Default Constructor
			/// </summary>
			private TopFasSclLNode()
			{
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public TopFasSclLNode(SclContainer lnode)
			{
				// A container that is not an LNode leaves the field null. A_Text then reads empty,
				// A_AuswahlLNode shows the not-selected text, and its setter does nothing.
				m_LNode = lnode as SclLNode;
			}

			/// <summary>
			/// This wrapper has no name or description property. The helper here serves only the
			/// text setter.
			/// </summary>
			private static void ExecuteCommand(SclContainer sclCont, string newString, SclNameIdNet NameId)
			{          
				newString = PropertyValidator.CheckString(newString);
				if (sclCont != null)
				{
					ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
					changeCommand.Initialize(sclCont, newString, NameId);
					Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
				}
			}

			/// <summary>
			/// A_Text
			/// </summary>
			[Category("General")]
			[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
			public string A_Text
			{
				get
				{
					// Both the node and its Text element must exist; otherwise the text reads as
					// an empty string.
					if (m_LNode != null && m_LNode.Text != null)
					{
						return m_LNode.Text.Content;
					}
					return string.Empty;
				}
				set
				{
					ExecuteCommand(m_LNode, value, SclNameIdNet.Text);
				}
			}

			/// <summary>
			/// B_Bezeichner
			/// </summary>
			[Category("General")]
			public string B_Bezeichner
			{
				get
				{
					// Title key is "LNode", with the model's SclName as fallback; this is
					// B_Bezeichner here rather than D_Bezeichner.
					string name = MessageTable.GetTitle("LNode");
					if (name == string.Empty)
					{
						if (m_LNode != null)
							name = ((Siprotec.SclNET.Scl)m_LNode).SclName;
					}
					return name;
				}
			}

			/// <summary>
			/// A_AuswahlLNode
			/// </summary>
			[Category("Parameter")]
			[Editor(typeof(TopLNodeEditor), typeof(UITypeEditor))]
			public SclContainer A_AuswahlLNode
			{
				get
				{
					// The reference is displayed as iedName, ldInst and the referenced base's Id
					// joined by dots; for example "IED1", "LD0" and "X" give "IED1.LD0.X".
					// Wrapping the text in SclContainerAnyString lets the getter return display
					// text while the property keeps the SclContainer type that TopLNodeEditor
					// works with.
					if (m_LNode != null && m_LNode.RefLNBase != null)
					{
						SclContainerAnyString anyString = new SclContainerAnyString();
						anyString.VisibleString = m_LNode.iedName + "." + m_LNode.ldInst + "." + (m_LNode.RefLNBase as SclContainer).Id;
						return anyString;
					}
					else
					{
						SclContainerAnyString anyString = new SclContainerAnyString();
						// With no node or no reference, the localised "LNodeSelection.NotSelected"
						// text is shown instead.
						anyString.VisibleString = MessageTable.GetText("LNodeSelection.NotSelected");
						return anyString;
					}
				}
				set
				{
					if (m_LNode != null)
					{
						// The setter changes the RefLNBase reference with ChangeSclReference
						// instead of ChangeSclItemProperty. The value is passed on as given, with
						// no CheckString step.
						ChangeSclReference changeCommand = new ChangeSclReference();
						changeCommand.Initialize(m_LNode, value, SclNameIdNet.RefLNBase);
						Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
					}
				}
			}


			/// <summary>
			/// LNode
			/// </summary>
			SclLNode m_LNode;
		}
	#endregion

		/// <summary>
	/// TopFasSclPowerTransformer
	/// </summary>
	[DefaultProperty("Name")]
	public class TopFasSclPowerTransformer : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclPowerTransformer()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclPowerTransformer(SclContainer powerTransformer)
		{
			// A container that is not a power transformer leaves the field null. Getters then
			// return empty strings and setters issue no command.
			m_PowerTransformer = powerTransformer as SclPowerTransformer;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_PowerTransformer == null)
					return String.Empty;
				return m_PowerTransformer.name;
			}
			set
			{
				if (m_PowerTransformer == null)
					return;
				// Name validity is checked before the rename command; a rejected name shows a
				// message only.
				if(SclNaming.IsNameValid(m_PowerTransformer, value))
					ExecuteCommand(m_PowerTransformer, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_PowerTransformer == null)
					return String.Empty;
				return m_PowerTransformer.desc;
			}
			set
			{
				ExecuteCommand(m_PowerTransformer, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				if (m_PowerTransformer == null)
					return String.Empty;
				if (m_PowerTransformer.Text == null)
					return String.Empty;
				return m_PowerTransformer.Text.Content;
			}
			set
			{
				ExecuteCommand(m_PowerTransformer, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "PowerTransformer", with the model's SclName as fallback.
				string name = MessageTable.GetTitle("PowerTransformer");
				if (name == string.Empty)
				{
					if (m_PowerTransformer != null)
						name = ((Siprotec.SclNET.Scl)m_PowerTransformer).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// Type
		/// </summary>
		[Category("Parameter")]
		public string A_Type
		{
			get
			{
				// A_Type is a get-only constant "PTW". It is not read from the model, and unlike
				// the equipment wrappers there is no type command here.
				return "PTW";
			}
		}

		/// <summary>
		/// PowerTransformer
		/// </summary>
		SclPowerTransformer m_PowerTransformer;
	}

	/// <summary>
	/// TopFasSclSubEquipment
	/// </summary>
	[DefaultProperty("Name")]
	public class TopFasSclSubEquipment : GlobalizedObject
	{ 
		/// <summary>
		/// Default Constructor
		/// </summary>
		private TopFasSclSubEquipment()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TopFasSclSubEquipment(SclContainer subEquipment)
		{
			// A container that is not sub-equipment leaves the field null. Getters then return
			// empty strings and setters issue no command.
			m_SubEquipment = subEquipment as SclSubEquipment;
		}

		/// <summary>
		/// ExecuteCommand
		/// </summary>
		private static void ExecuteCommand(SclContainer container, string newString, Siemens.Siprotec.SclNET.SclNameIdNet NameId)
		{          
			newString = PropertyValidator.CheckString(newString);
			if (container != null)
			{
				ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
				changeCommand.Initialize(container, newString, NameId);
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(changeCommand);
			}
		}

		/// <summary>
		/// A_Name
		/// </summary>
		[Category("General")]
		public string A_Name
		{
			get
			{
				if (m_SubEquipment == null)
					return String.Empty;
				return m_SubEquipment.name;
			}
			set
			{
				if (m_SubEquipment == null)
					return;
				// Renames are checked for validity against this sub-equipment first.
				if(SclNaming.IsNameValid(m_SubEquipment, value))
					ExecuteCommand(m_SubEquipment, value, SclNameIdNet.Name);
				else
					MessageBox.Show("FacadeTop.NameNotUnique");
			}
		}

		/// <summary>
		/// B_Description
		/// </summary>
		[Category("General")]
		public string B_Description
		{
			get
			{
				if (m_SubEquipment == null)
					return String.Empty;
				return m_SubEquipment.desc;
			}
			set
			{
				ExecuteCommand(m_SubEquipment, value, SclNameIdNet.Description);
			}
		}

		/// <summary>
		/// C_Text
		/// </summary>
		[Category("General")]
		[Editor(typeof(TextBoxEditor), typeof(UITypeEditor))]
		public string C_Text
		{
			get
			{
				// Both the object and its Text element must exist; otherwise the text reads as an
				// empty string.
				if (m_SubEquipment != null && m_SubEquipment.Text != null)
				{
					return m_SubEquipment.Text.Content;
				}
				return String.Empty;
			}
			set
			{
				ExecuteCommand(m_SubEquipment, value, SclNameIdNet.Text);
			}
		}

		/// <summary>
		/// D_Bezeichner
		/// </summary>
		[Category("General")]
		public string D_Bezeichner
		{
			get
			{
				// Title key is "Subdevice", with the model's SclName as fallback.
				string name = MessageTable.GetTitle("Subdevice");
				if (name == string.Empty)
				{
					if (m_SubEquipment != null)
						name = ((Siprotec.SclNET.Scl)m_SubEquipment).SclName;
				}
				return name;
			}
		}

		/// <summary>
		/// Phase
		/// </summary>
		[Category("Parameter")]
		[TypeConverter(typeof(PhaseConverter))]
		public string Phase
		{
			get
			{
				if (m_SubEquipment == null)
					return String.Empty;
				return m_SubEquipment.phase;
			}
			set
			{
				// The phase string chosen through PhaseConverter is normalised by CheckString and
				// written with the Phase identifier through the same command path as the other
				// strings.
				ExecuteCommand(m_SubEquipment, value, SclNameIdNet.Phase);
			}
		}

		/// <summary>
		/// SubEquipment
		/// </summary>
		SclSubEquipment m_SubEquipment;
	}
}
