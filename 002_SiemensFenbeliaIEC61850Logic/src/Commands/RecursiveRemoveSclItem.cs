/*
 * Removes SCL containers from the document as commands, addressing each element by its
 * IdStructArray path, which is resolved again when Execute runs. QuickRemoveSclItem deletes one
 * container from its parent in a single step. RecursiveRemoveSclItem deletes a subtree bottom-up
 * in two passes and records each deletion as a RemoveSclItem child command. RemoveIed
 * quick-removes an IED, then prunes data type templates that no longer have references, and
 * finally removes the DataTypeTemplates element if it is left empty.
 */
using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Deletes the given container element from its parent.
    /// </summary>
    [Serializable]
    internal class QuickRemoveSclItem : Command
    {
        /// <summary>
        /// Path of the element to delete, captured by Initialize; Execute returns false if it no
        /// longer resolves.
        /// </summary>
        public SclIdStructNet[] m_elemPath = null;

        public QuickRemoveSclItem()
        {
        }
        public Boolean Initialize(SclContainer elem)
        {
            if (elem == null)
                return false;
            m_elemPath = elem.IdStructArray;
            return true;
        }

        public override bool Execute()
        {
            SclContainer elem = SclObjectFinder.ResolveIdStructArray(m_elemPath);
            if (elem == null)
                return false;
            SclContainer ParentContainer = elem.Parent as SclContainer;
            // Any result other than SclNoError from DeleteChild makes Execute report failure.
            if (ParentContainer.DeleteChild(elem) != SclErrorNet.SclNoError)
                return false;
            return true;
        }
    }

    /// <summary>
    /// All child containers of the given container element get deleted
    /// recursively. The element itselft is deleted last.
    /// The element that is to be deleted must not have a reference.
    /// </summary>
    [Serializable]
    public class RecursiveRemoveSclItem : CompositeCommand
    {
        /// <summary>
        /// Path of the subtree root, resolved again on every Execute.
        /// </summary>
        private SclIdStructNet[] m_itemPath = null;

        public RecursiveRemoveSclItem()
        {
        }

        public Boolean Initialize(SclContainer item)
        {
            if (item == null)
                return false;
            m_IsUndoable = true;
            m_itemPath = item.IdStructArray;
            NameStringId = "Commands.RecursiveRemoveSclItem";
            return true;
        }

        public override bool Execute()
        {
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_itemPath);
            if (item == null)
                return false;

            SclContainer parent = item.Parent as SclContainer;
            // Checked before the first pass, because that pass deletes the item itself when it has
            // this class.
            bool isTerminal = item.IsClass(SclClassIdNet.SCL_CLASS_SCL_SMV_PTDP);
            // The first pass deletes only containers of class SCL_SMV_PTDP and the second pass
            // deletes everything else. A root of that class is already gone after the first pass,
            // so the second pass is skipped for it.
            bool result = RemoveRecursive(item, true);
            if (result && !isTerminal)
                if (!RemoveRecursive(item, false))
                    return false;

            m_IsExecuted = true;
            return true;
        }

        private bool RemoveRecursive(SclContainer nextItem, bool removeOnlyTerminals)
        {
            if (nextItem == null)
                return false;

            // Children are copied first so that the recursive deletions do not change
            // nextItem.Children while it is being enumerated. Protocol children are neither
            // descended into nor deleted.
            ArrayList children = new ArrayList();
            foreach (Scl child in nextItem.Children)
            {
                SclContainer childContainer = child as SclContainer;
                if (childContainer == null)
                    continue;

                if (childContainer.IsClass(SclClassIdNet.SCL_CLASS_SCL_PPROTOCOL))
                    continue;

                children.Add(childContainer);
            }

            // Children are processed before their parent, so deletion runs bottom-up. Their return
            // values are not inspected.
            foreach (SclContainer child in children)
                RemoveRecursive(child, removeOnlyTerminals);

            // This deletes only when the class test equals the pass flag. In the first pass
            // (true), an SCL_SMV_PTDP node gives true != true, which is false, so it is deleted,
            // while any other node gives false != true and is kept. In the second pass the outcome
            // is reversed.
            if (nextItem.IsClass(SclClassIdNet.SCL_CLASS_SCL_SMV_PTDP) != removeOnlyTerminals)
                return true;

            RemoveSclItem remSclItem = new RemoveSclItem();
            remSclItem.IsLeaf = true;
            if (!remSclItem.Initialize(nextItem))
                return false;
            if (!remSclItem.Execute())
                return false;

            // Each deletion is recorded both in the command list and on the stack, so the most
            // recent deletion is on top.
            m_commands.Add(remSclItem);
            m_commandStack.Push(remSclItem);
            return true;
        }
    }

    /// <summary>
    /// Removes an IED from the current SCD file together with the data types that are no longer used.
    /// </summary>
    [Serializable]
    public class RemoveIed : CompositeCommand
    {
        private SclIdStructNet[] m_iedPath = null;

        public RemoveIed()
        {
        }

        public Boolean Initialize(SclIED ied)
        {
            if (SclObjectFinder.ScdScl == null)
                return false;

            m_iedPath = ied.IdStructArray;
            return true;
        }

        public override bool Execute()
        {
            // Clearing the stack means a repeated Execute records only the commands of this run.
            m_commandStack.Clear();
            SclIED ied = SclObjectFinder.ResolveIdStructArray(m_iedPath) as SclIED;
            if (ied == null)
                return false;

            if (SclObjectFinder.ScdScl == null)
                return false;

            QuickRemoveSclItem qrCommand = new QuickRemoveSclItem();
            qrCommand.Initialize(ied);
            if (qrCommand.Execute())
                m_commandStack.Push(qrCommand);
            else
                return false;

            // The file is completed and its type templates packed before reference lists are read
            // by RemoveUnusedTypes.
            SclFile file = SclObjectFinder.ScdScl.Parent as SclFile;
            if (file != null)
            {
                file.Complete();
                file.PackDataTypeTemplates();
            }

            // The type eliminations done here are not pushed as commands onto m_commandStack.
            RemoveUnusedTypes();

            // An empty DataTypeTemplates element left over after pruning is removed as a separate
            // recorded command.
            if (SclObjectFinder.ScdScl.DataTypeTemplates != null
                && SclObjectFinder.ScdScl.DataTypeTemplates.ChildCount == 0)
            {
                QuickRemoveSclItem qrCommand1 = new QuickRemoveSclItem();
                qrCommand1.Initialize(SclObjectFinder.ScdScl.DataTypeTemplates);
                if (qrCommand1.Execute())
                    m_commandStack.Push(qrCommand1);
                else
                    return false;
            }
            return true;
        }

        private void RemoveUnusedTypes()
        {
            // Remove unused LNode type
            if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.DataTypeTemplates == null)
                return;
            ArrayList lNodesToEleminate = new ArrayList();
            // LNode types go first, because removing them can drop the last references to DO
            // types.
            foreach (SclLNodeType lNode in SclObjectFinder.ScdScl.DataTypeTemplates.LNodeTypes)
            {
                if (lNode.RefList.Length == 0)
                    lNodesToEleminate.Add(lNode);
            }
            SclDump.EliminateSclElements(lNodesToEleminate);
            SclObjectFinder.ScdScl.DataTypeTemplates.Complete();

            // DO types and  DA types, dependent types too
            bool anyRemoved = false;
            ArrayList nodesToEliminate;
            // This repeats because removing a DO type can leave other DO types unreferenced. For
            // example, if A is referenced only by an unreferenced B, pass one removes B, pass two
            // removes A, and pass three finds none and stops. Complete is called before RefList is
            // read again.
            do
            {
                anyRemoved = false;
                nodesToEliminate = new ArrayList();
                foreach (SclDOType type in SclObjectFinder.ScdScl.DataTypeTemplates.DOTypes)
                {
                    if (type.RefList.Length == 0)
                    {
                        anyRemoved = true;
                        nodesToEliminate.Add(type);
                    }
                }
                SclDump.EliminateSclElements(nodesToEliminate);
                SclObjectFinder.ScdScl.DataTypeTemplates.Complete();
            }
            while (anyRemoved);

            // DA types are pruned after DO types with the same repeat-until-nothing-removed loop,
            // since DO types and other DA types can reference them.
            do
            {
                anyRemoved = false;
                nodesToEliminate = new ArrayList();
                foreach (SclDAType type in SclObjectFinder.ScdScl.DataTypeTemplates.DATypes)
                {
                    if (type.RefList.Length == 0)
                    {
                        anyRemoved = true;
                        nodesToEliminate.Add(type);
                    }
                }
                SclDump.EliminateSclElements(nodesToEliminate);
                SclObjectFinder.ScdScl.DataTypeTemplates.Complete();
            }
            while (anyRemoved);

            // Remove unused EnumTypes
            ArrayList enumTypesToEliminate = new ArrayList();
            // Enum types are pruned last, in one pass, after the DA types that could reference
            // them are gone.
            foreach (SclEnumType type in SclObjectFinder.ScdScl.DataTypeTemplates.EnumTypes)
            {
                if (type.RefList.Length == 0)
                    enumTypesToEliminate.Add(type);
            }
            SclDump.EliminateSclElements(enumTypesToEliminate);
            SclObjectFinder.ScdScl.DataTypeTemplates.Complete();
        }
    }
}
