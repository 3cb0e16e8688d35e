using System.ComponentModel;
using System.Collections;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Liefert die textuellen Bezeichnungen der Speichermodi als Standardwerte.
	/// Unterstützt so das Ausklappen der Speichermodi in
	/// der Eigenschaftenliste.
	///
	/// Die Methode <see cref="GetStandardValuesSupported"/> zeigt, dass die
	/// StandardWerte unterstützt werden.
	///
	/// Die Methode <see cref="GetStandardValues"/> erzeugt
	/// die Liste mit den Speichermodus-Einträgen der Eigenschaftenliste.
	///
	/// Die Methode <see cref="CreateStandardValuesCollectionBase"/>
	/// erzeugt die für die Einträge verwendeten Strings.
	/// </summary>
	public class MemoryModeConverter : StringConverter
	{
		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public MemoryModeConverter()
		{
		}

		/// <summary>
		/// Zeigt an, dass dieser Konverter standardisierte Werte unterstützt.
		/// Hier: Ja.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning true lets the property list show a drop-down with the memory mode texts.
			return true;
		}

		/// <summary>
		/// Liste mit den Speichermodi.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The list is built anew on each call, so the texts follow the current language of the
			// message table.
			ArrayList collectionBase = CreateStandardValuesCollectionBase();

			return new StandardValuesCollection(collectionBase);
		}

		/// <summary>
		/// Erzeugt die für die Standardwerte benötigten Strings.
		/// </summary>
		private ArrayList CreateStandardValuesCollectionBase()
		{
			ArrayList collectionBase = new ArrayList();

			// The order here sets the order in the drop-down: static and dynamic first, static
			// only second.
			collectionBase.Add( MessageTable.GetText( "MemoryMode.StaticDynamic" ) );
			collectionBase.Add( MessageTable.GetText( "MemoryMode.StaticOnly" ) );

			return collectionBase;
		}
	}
}
