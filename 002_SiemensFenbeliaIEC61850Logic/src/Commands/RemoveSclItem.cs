/*
 * Implements an undoable removal of one SCL container. Initialize records the item's class, its
 * own and its parent's id paths, its value children keyed by name id, and the target of a resolved
 * reference child. Execute resolves both paths again, refuses items that are themselves
 * references, deletes the item and keeps its index. Undo creates a container of the recorded class
 * at that index, restores the saved values and the reference, and stores the new container's id
 * path. Child-count events are raised only while the shared static flag is set.
 */
using System;
using System.Resources;

using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
   /// <summary>
   /// Removes a single SCL item; undo recreates it with its values and reference, but not its children.
   /// </summary>
   [Serializable]
   internal class RemoveSclItem : Command
   {
      /// <summary>
      /// Static, so one setting applies to every RemoveSclItem until it is changed back.
      /// </summary>
      static bool m_raiseEventAllowed = true;
      public static bool RaiseEventAllowed
      {
         get { return m_raiseEventAllowed; }
         set { m_raiseEventAllowed = value; }
      }
      private SclIdStructNet[]	m_parentPath = null;
      private SclClassIdNet m_type = SclClassIdNet.SCL_None;
      private SclIdStructNet[]	m_ItemPath = null;
      /// <summary>
      /// Hashtable.Add throws on a duplicate key, so two value children with the same name id make
      /// Initialize throw.
      /// </summary>
      private System.Collections.Hashtable m_Values = new System.Collections.Hashtable();
      /// <summary>
      /// Each matching reference child overwrites this, so only the last reference child with a
      /// resolved target is kept.
      /// </summary>
      private SclIdStructNet[] m_reference = null;
      private SclClassIdNet m_referenceClassId = SclClassIdNet.SCL_None;
      private int	m_pos = -1;

      public RemoveSclItem()
      {
         m_IsUndoable = true;
      }
      public bool Initialize( SclContainer item)
      {
         if( item == null)
            return false;
         m_type = item.ClassId;
         // The item must have a parent: a null parent would throw when IdStructArray is read.
         m_parentPath = ((Scl)item.Parent).IdStructArray;
         m_ItemPath = item.IdStructArray;
         if( m_parentPath == null || m_ItemPath == null)
            return false;
		   base.NameStringId = "Commands.RemoveSclItem";
         foreach( Scl child in item.Children )
         {
            // A null child ends initialization with false.
            if( child == null)
               return false;
            if( child.IsClass(SclClassIdNet.SCL_Val))
               m_Values.Add( child.NameId, child.Value);
            if( child.IsClass(SclClassIdNet.SCL_Ref) && ((SclRef)child).RefSclContainer != null)
            {
               m_reference = ((Scl)((SclRef)child).RefSclContainer).IdStructArray;
               m_referenceClassId = child.ClassId;
            }
         }
         return true;
      }
      public override bool Execute() 
      {
         SclContainer item = SclObjectFinder.ResolveIdStructArray( m_ItemPath);
         SclContainer parent = SclObjectFinder.ResolveIdStructArray( m_parentPath);
         if( item == null || parent == null)
            return false;
         // The index is read before the delete so that Undo can recreate the item at the same
         // place.
         m_pos = item.Index;
         SclClassIdNet cid = item.ClassId;
         if( item.IsClass(SclClassIdNet.SCL_Ref))
            return false;
         if( SclErrorNet.SclNoError != parent.DeleteChild( item))
            return false;
         if( RaiseEventAllowed)
            BasicTools.RaiseChildCountChangedEvent( new ChildCountChangedEventArgs( parent, cid, null));
			m_IsExecuted = true;
			return true;
      }
      public override bool Undo() 
      {
         SclContainer parent = SclObjectFinder.ResolveIdStructArray( m_parentPath);
         if (parent == null) 
            return false;
         // Example: if the parent now has 3 children and m_pos is 5, then 2 < 5 and m_pos falls
         // back to -1.
         if (parent.Children.Length - 1 < m_pos)
            m_pos = -1;
         SclContainer item = parent.CreateSclContainer( m_type, m_pos);
         if( item == null)
            return false;
         foreach( System.Collections.DictionaryEntry de in m_Values)
            item.set_Value((SclNameIdNet)de.Key, (string)de.Value);
         // Containers of class SCL_PReference get no reference child back.
         if( m_reference != null && m_referenceClassId != SclClassIdNet.SCL_None && item.ClassId != SclClassIdNet.SCL_PReference)
         {
            SclRef x = item.CreateSclContainer( m_referenceClassId, -1) as SclRef;
            if( x == null)
               return false;
            x.RefSclContainer = SclObjectFinder.ResolveIdStructArray( m_reference);
         }
         // The recreated container can have a different id path, so it is stored for a later
         // Execute to resolve.
         m_ItemPath = item.IdStructArray;
         if( RaiseEventAllowed)
            BasicTools.RaiseChildCountChangedEvent( new ChildCountChangedEventArgs( parent, item.ClassId, item));
			m_IsExecuted = false;
			return true;
      }

   }
}
