namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	using System;
	using System.Collections;

	using Siemens.PTD;
	using Siemens.PTD.CommandHandling;
	using Siemens.Siprotec.SclNET;

	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

	#region MoveSclItem
	/// <summary>
	/// Kommando zum Verschieben von SCL-Objekten (SclLD, SclLN, etc) in ein anderes logisches Elternobjekt
	/// </summary>
	[Serializable]
    public class MoveSclItem : Command
	{
		#region section private variables
        /// <summary>
        /// This stays empty until a successful Execute, since only that sets it to the new unique
        /// name.
        /// </summary>
        private string       m_newObjectName = string.Empty;	//neuer Name des verschobenen Kindes

		//Members, die beim Execute des Kommandos gesetzt werden und von Undo() verwendet werden
		/// <summary>
		/// Array aus SclElementId-Strukturen, um das Element, das verschoben wird,
		/// anzusprechen und wiederzufinden; nach dem Verschieben wird eine neue
		/// Element-ID hinterlegt
		/// </summary>
		private SclIdStructNet[]        origElementPath = null;
		/// <summary>
		/// Array aus SclElementId-Strukturen, um das neue Parent des zu verschiebenden
		/// Elementes, das verschoben wird, anzusprechen und wiederzufinden
		/// </summary>
		private SclIdStructNet[]        targetParentPath = null;
		/// <summary>
		/// Array aus SclElementId-Strukturen, um das bisherige Parent des zu verschiebenden
		/// Elementes anzusprechen und wiederzufinden
		/// </summary>
		private SclIdStructNet[]        origParentPath = null;

		/// <summary>
		/// HashTable von Key Element und Value Inhalt, um die beim Kopieren geänderten
		/// Werte wieder herzustellen
		/// </summary>
		private Hashtable	m_Values = new Hashtable();

		/// <summary>
		/// SclId des neuen Objektes, die der Objektklasse zugeordnet wurde; kann
		/// beim Initialize schon übergeben werden oder wird im Execute ermittelt
		/// </summary>
		private SclIdStructNet[]	newChildPath = null;
		/// <summary>
		/// Name, des Elementes, das verschoben wird
		/// </summary>
		private string	oldName = String.Empty;
		/// <summary>
		/// Index, des Elementes, das verschoben wird
		/// </summary>
		private int	oldIndex = -1;
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		public MoveSclItem()
		{
			m_IsUndoable = true;		//Kann rückgängig gemacht werden
		}

        /// <summary>
        /// Gibt den Namen des verschobenen Elements zurück.
        /// </summary>
        public string NewObjectName
        {
            get { return m_newObjectName; }
        }

        /// <summary>
        /// Initialisiert das Kommando
        /// </summary>
        /// <param name="elementToMove">zu verschiebendes Element</param>
        /// <param name="sclTo">neues, logisches Eltern-Element</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool Initialize(SclContainer elementToMove, SclContainer sclTo)
        {
            // All paths and the index are captured here as ids, so Execute can run against a model
            // that has since been rebuilt.
            if (elementToMove == null || sclTo == null)
                return false;

            origElementPath = elementToMove.IdStructArray;		//SclElementId-Struktur des zu verschiebenden Objektes merken
            targetParentPath = sclTo.IdStructArray;	//SclElementId-Struktur des Ziel-Elters merken
            // The old index lets Undo put the element back at its former position among its
            // siblings.
            oldIndex = elementToMove.Index;				// Index des zu verschiebenden Objektes merken
            if (origElementPath == null || targetParentPath == null)
                return false;

			NameStringId = "Commands.MoveSclItem";

            return true;
        }

		/// <summary>
		/// Führt das Kommando aus
		/// </summary>
		/// <returns>true, wenn erfolgreich</returns>
		public override bool Execute()
		{
			SclContainer targetParentElement = SclObjectFinder.ResolveIdStructArray(targetParentPath);
			SclContainer origElement = SclObjectFinder.ResolveIdStructArray(origElementPath);

			if (targetParentElement == null ||	origElement == null)
				return false;

			//Versuche neues SclLD zu erstellen
			SclContainer newChild = targetParentElement.CreateSclContainer	(origElement.ClassId, -1);
			if (newChild == null)
				return false;

			SclClassIdNet currentType = SclClassIdNet.None;
			currentType = GetClassIdNetFromType(origElement);

			//falls der zu klonende Knoten einen eindeutigen Namen benötigt, einen solchen vergeben
			string newName = SclNaming.CreateUniqueChildName(targetParentElement, currentType);
	
			//bisherigen Namen sichern um im Undo, Namen wieder herzustellen
			oldName = origElement.get_Value(SclNameIdNet.Name);

			//Element-Werte auf die Werte des Originals setzen
			if (newChild.Copy(origElement) != SclErrorNet.SCL_OKAY)
			{
				targetParentElement.DeleteChild(newChild);
				return false;
			}

			//Bei allen anderen Elementen als Private wird der Namen auf einen eindeutigen
			//Namen gesetzt; Im Falle von Private existiert kein Name
			if (newChild.ClassId != SclClassIdNet.PrivateBase)
			{
				Scl scl = newChild.get_ChildByNameId(SclNameIdNet.Name);
				if (scl != null)
                    scl.Value = newName;
			}
			
			//Orignal-Element löschen
			SclContainer parentOfOrigElement = origElement.Parent;
			if (parentOfOrigElement == null)
				return false;

			// The original is deleted only after the copy has fully succeeded. Moving is really
			// copy plus delete, so the element gets a new id.
			parentOfOrigElement.DeleteChild(origElement);
			//Kommando-Daten (SclIdStructs) für Undo speichern
			origParentPath = parentOfOrigElement.IdStructArray;

			if (origElementPath == null)
				return false;

			// The new element's path is recorded because Undo has to find the copy, not the
			// deleted original.
			newChildPath = newChild.IdStructArray;
			if (newChildPath == null)
				return false;

			//Events verschicken
			if (newChild.IsClass(SclClassIdNet.PrivateBase))
			{
                BasicTools.RaiseChildMovedEvent(parentOfOrigElement, newChild.Parent);
			}
			else
            {
                BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parentOfOrigElement, newChild.ClassId, null));
                BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(targetParentElement, newChild.ClassId, newChild));
            }
			
            m_newObjectName = newName;
			m_IsExecuted = true;
			return true;
		}

		/// <summary>
		/// Macht das letzte Ausfuehren wieder rueckgaengig
		/// </summary>
		/// <returns>true, wenn erfolgreich</returns>
		public override bool Undo()
		{
			SclContainer targetParentElement = SclObjectFinder.ResolveIdStructArray(origParentPath);
			SclContainer childElement = SclObjectFinder.ResolveIdStructArray(newChildPath);

			if (targetParentElement == null|| childElement == null)
				return false;

			// If the old parent now has fewer children than the saved index, the element is
			// appended instead. Example: oldIndex 5 with 3 children gives -1.
			int index = (oldIndex < targetParentElement.ChildCount) ? oldIndex : -1;

			//Versuche veraenderbare Kopie des Objektes zu erstellen
			SclContainer newChild = targetParentElement.CreateSclContainer(childElement.ClassId, index);

			if (newChild == null)
				return false;

			string newName = oldName;
			if (newName == null)
				return false;
	
			//Element-Werte auf die Werte des Originals setzen
			if (newChild.Copy(childElement) != SclErrorNet.SCL_OKAY)
			{
				targetParentElement.DeleteChild(newChild);
				return false;
			}

			//Bei allen anderen Elementen als Private wird der Namen auf einen eindeutigen
			//Namen gesetzt; Im Falle von Private existiert kein Name
			if (newChild.ClassId != SclClassIdNet.PrivateBase)
			{
				Scl scl = newChild.get_ChildByNameId(SclNameIdNet.Name);
				if (scl != null)
                    scl.Value = newName;
			}
			
			//Orignal-Element löschen
			SclContainer parentOfChildElement = childElement.Parent;
			if (parentOfChildElement == null)
				return false;

			parentOfChildElement.DeleteChild(childElement);

			// The path is updated to the restored element, since the earlier path referred to an
			// element that was deleted.
			origElementPath = newChild.IdStructArray;

			//Events verschicken
			if (newChild.IsClass(SclClassIdNet.PrivateBase))
			{
				BasicTools.RaiseChildMovedEvent(parentOfChildElement, newChild.Parent);
			}
			else
			{
				BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parentOfChildElement, newChild.ClassId, null));
				BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(targetParentElement, newChild.ClassId, newChild));
			}

			m_IsExecuted = false;
			return true;
		}

		/// <summary>
		/// Ermittelt die SclClassIdNet des Original-Elements, die für die Vergabe
		/// eines eindeutigen Namens verwendet wird
		/// </summary>
		/// <param name="originalElement">das Original-Element</param>
		private SclClassIdNet GetClassIdNetFromType(SclContainer originalElement)
		{
			SclClassIdNet currentType = SclClassIdNet.None;

			if (originalElement == null)
				return currentType;

			//In welchen Element sind wir eigentlich

			if(originalElement.IsClass(SclClassIdNet.DAI))
                currentType = SclClassIdNet.DAI;

            else if (originalElement.IsClass(SclClassIdNet.DOI))
                currentType = SclClassIdNet.DOI;

            else if (originalElement.IsClass(SclClassIdNet.ControlBlock))
                currentType = SclClassIdNet.ControlBlock;

            else if (originalElement.IsClass(SclClassIdNet.ConfLNs))
                currentType = SclClassIdNet.ConfLNs;

            else if(originalElement.IsClass(SclClassIdNet.DataSet))
                currentType = SclClassIdNet.DataSet;

            else if(originalElement.IsClass(SclClassIdNet.DataTypeTemplates))
                currentType = SclClassIdNet.DataTypeTemplates;

            else if(originalElement.IsClass(SclClassIdNet.FileBase))
                currentType = SclClassIdNet.FileBase;

            else if(originalElement.IsClass(SclClassIdNet.EnumType))
                currentType = SclClassIdNet.EnumType;

            else if(originalElement.IsClass(SclClassIdNet.SAddr))
                currentType = SclClassIdNet.SAddr;

            else if(originalElement.IsClass(SclClassIdNet.AccessPoint))
                currentType = SclClassIdNet.AccessPoint;

            else if(originalElement.IsClass(SclClassIdNet.SubNetwork))
                currentType = SclClassIdNet.SubNetwork;

            else if(originalElement.IsClass(SclClassIdNet.DA))
                currentType = SclClassIdNet.DA;

            else if(originalElement.IsClass(SclClassIdNet.Val))
                currentType = SclClassIdNet.Val;

            else if(originalElement.IsClass(SclClassIdNet.FCDA))
                currentType = SclClassIdNet.FCDA;

            else if (originalElement.IsClass(SclClassIdNet.LN0))
                currentType = SclClassIdNet.LN0;

            else if (originalElement.IsClass(SclClassIdNet.LN))
                currentType = SclClassIdNet.LN;

            return currentType;
		}
	}
	#endregion
}
