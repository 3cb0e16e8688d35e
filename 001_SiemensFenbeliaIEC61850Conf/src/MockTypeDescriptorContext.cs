using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// MockTypeDescriptorContext dient als Schnittstelle zwischen eigener TypeConverter-Klasse
	/// und Umgebung.
	/// </summary>
	internal class MockTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
	{
		/// <summary>
		/// The edited object is fixed at construction and returned as Instance for the converter or
		/// editor.
		/// </summary>
		private readonly GlobalizedObject m_theObject;

		/// <summary>
		/// Konstruktor legt m_theObject fest
		/// </summary>
		public MockTypeDescriptorContext(GlobalizedObject theObject)
		{
			m_theObject = theObject;
		}

		#region ITypeDescriptorContext implementation
		/// <summary>
		/// Callback meldet Änderungen der Eigenschaften im Eigenschaftengrid.
		/// </summary>
		public void OnComponentChanged()
		{
			//do nothing, no container
		}

		/// <summary>
		/// Gibt den Container des Eigenschaftengrids zurück.
		/// Container kapselt alle Instanzen, die an der Eigenschaftsgrid beteiligt sind.
		/// </summary>
		public IContainer Container
		{
			get
			{
				// With no container, editors get no design-time component services through this
				// context.
				return null;
			}
		}

		/// <summary>
		/// Callback der vor Änderung der Eigenschaften im Eigenschaftengrid aufgerufen wird
		/// </summary>
		public bool OnComponentChanging()
		{
			// Returning true tells a caller that the change may go ahead.
			return true;
		}

		/// <summary>
		/// Die Instanz, an deren Eigenschaften bearbeitet werden.
		/// </summary>
		public object Instance
		{
			get
			{
				return m_theObject;
			}
		}

		/// <summary>
		/// Beschreibt die Property.
		/// Hier: nicht verwendet, deswegen liefert die Get-Eigenschaft den Wert 'null' zurück
		/// </summary>
		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Liefert den Wert des angeforderten Services.
		/// </summary>
		public object GetService(Type serviceType)
		{
			// Only the editor service is offered, and this object provides it itself; any other
			// service type yields null.
			if(serviceType == typeof(IWindowsFormsEditorService))
				return this;

			return null;
		}

		#endregion

		#region IWindowsFormsEditorService implementation
		/// <summary>
		/// Drop-down editors get no hosting here; the control is never shown, so only dialog-based
		/// editors can interact with the user.
		/// </summary>
		public void DropDownControl(System.Windows.Forms.Control control)
		{
			// no implementation needed
		}

		public void CloseDropDown()
		{
			// no implementation needed
		}

		public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog)
		{
			// The dialog is shown modally without an owner window, and its result is passed back
			// unchanged.
			return dialog.ShowDialog();
		}
		#endregion
	}
}
