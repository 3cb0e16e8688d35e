using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Collections;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary>
    /// Provides IEC61850 naming functionalities for SCL objects.
    /// </summary>
    public class SclNaming
    {
        /// <summary>
        /// The default value for the name attribute of LN0 nodes.
        /// </summary>
        public const string LN0Name = "LLN0";

        /// <summary>
        /// BasicUnit Seconds -> "s".
        /// </summary>
        public const string UnitSecond = "s";

        /// <summary>
        /// BasicUnit Bits/Second -> "b/s".
        /// </summary>
        public const string UnitBitPerSecond = "b/s";

        /// <summary>
        /// BasicUnit Volt -> "V".
        /// </summary>
        public const string UnitVolt = "V";

        /// <summary>
        /// Multiplier Milli -> "m"
        /// </summary>
        public const string MultiplierMilli = "m";

        /// <summary>
        /// Multiplier Kilo -> "K"
        /// </summary>
        public const string MultiplierKilo = "K";

        /// <summary>
        /// Multiplier Mega -> "M"
        /// </summary>
        public const string MultiplierMega = "M";

        #region member variables

        // The Scl objects that have set a unique name type attribute (name or desc).
        private static ArrayList m_uniqueNameTypes = new ArrayList(new SclClassIdNet[] {SclClassIdNet.SCL_SUBNETWORK, SclClassIdNet.SCL_VOLTAGE_LEVEL, SclClassIdNet.SCL_BAY,
                                                                                        SclClassIdNet.SCL_CONNODE, SclClassIdNet.SCL_CONDUCTINGEQUIPMENT, SclClassIdNet.SCL_BAY,
                                                                                        SclClassIdNet.SCL_TERMINAL, SclClassIdNet.SCL_SUBSTATION, SclClassIdNet.SCL_IED,
                                                                                        SclClassIdNet.SCL_FUNCTION, SclClassIdNet.SCL_SUBFUNCTION, SclClassIdNet.SCL_POWERTRANSFORMER,
                                                                                        SclClassIdNet.SCL_TRAFOWINDING, SclClassIdNet.SCL_TAPCHANGER, SclClassIdNet.SCL_GENERALEQUIPMENT});
        #endregion

        /// <summary>
        /// Protected so the class acts as a holder of static helpers while still allowing
        /// subclasses.
        /// </summary>
        protected SclNaming()
        {
        }

        /// <summary>
        /// Check, if the proposed name for a child of the given container instance is well formed
        /// for a unique-named child (desc only as well).
        /// </summary>
        /// <param name="container">The container to perform the name on.</param>
        /// <param name="type">The SCL child class id of the instance.</param>
        /// <param name="name">The proposed name.</param>
        public static bool IsChildNameUniqueTyped(SclContainer container, SclClassIdNet type, string name)
        {
            // A missing container or an empty or null name is never accepted.
            if (container == null) return false;
            if (name == String.Empty || name == null) return false;

            // get all used names for the children
            StringCollection usedNames = new StringCollection();
            // Only children that are both unique-class and of the given type count, so a
            // same-named child of another type does not block the name; the cast assumes every
            // unique-class child is a container.
            foreach (Scl obj in container.Children)
                if (obj.IsClass(SclClassIdNet.SCL_UNIQUE) && obj.IsClass(type))
                {
                    SclContainer child = (SclContainer)obj;
                    if (child.HasId)
                        usedNames.Add(child.Id);
                }

            return !usedNames.Contains(name);
        }

        /// <summary>
        /// Check, if the name for a child of the given container instance is well formed for a very simple name.
        /// (Inside a bay the name of a LD has simply to be unique).
        /// </summary>
        /// <param name="container">The container to perform the name on.</param>
        /// <param name="name">The proposed name.</param>
        public static bool IsChildNamePossible(SclContainer container, string name)
        {
            // A missing container or an empty or null name is never accepted.
            if (container == null) return false;
            if (name == String.Empty || name == null) return false;

            // get all used names for the children
            StringCollection usedNames = new StringCollection();
            // Unlike the typed check, every unique-class child counts whatever its type; the
            // comparison is case-sensitive.
            foreach (Scl obj in container.Children)
                if (obj.IsClass(SclClassIdNet.SCL_UNIQUE))
                {
                    SclContainer child = (SclContainer)obj;
                    if (child.HasId)
                    usedNames.Add(child.Id);
                }

            return (!usedNames.Contains(name));
        }

        /// <summary>
        /// Check, if the name for a child of the given container instance is well formed (for a unique-named child as well).
        /// </summary>
        /// <param name="container">The container to perform name validation for.</param>
        /// <param name="name">The proposed name.</param>
        public static bool IsNameValid(SclContainer container, string name)
        {
            // A container without a parent is rejected before its children are looked at.
            if (container == null || container.Parent == null)
                return false;
            return IsChildNamePossible(container, name);
        }

        /// <summary>
        /// Whether connection scope for children with this type is 'By name' or not.
        /// </summary>
        /// <param name="classId">The type for the check.</param>
        public static bool IsTypeUniqueNamed(SclClassIdNet classId)
        {
            // The list holds SCL_BAY twice; that has no effect on Contains.
            return m_uniqueNameTypes.Contains(classId);
        }

        /// <summary>
        /// Convenience function. Creates a unique name for a child to be added below parent.
        /// </summary>
        /// <param name="parent">The parent (children to serve as naming base).</param>
        /// <param name="classId">The instance class id to create the name for.</param>
        public static string CreateUniqueChildName(SclContainer parent, SclClassIdNet classId)
        {
            string defaultBase = GetDefaultNameBaseFromType(classId);
            // An unlisted class id yields an empty base, which matches every named child as a
            // prefix, so the result is a bare number such as "1".
            return CreateUniqueChildName(parent, defaultBase, true);
        }

        /// <summary>
        /// Identify a unique name for a child to be added below parent.
        /// </summary>
        /// <param name="parent">the parent (children to serve as naming base)</param>
        /// <param name="defaultBase">The default name base to use for child naming.</param>
        /// <param name="tagFirst">Whether a tag is used immediately, or the first name free check is done with default base</param>
        public static string CreateUniqueChildName(SclContainer parent, string defaultBase, bool tagFirst)
        {
            if (parent == null) return string.Empty;

            // With tagFirst false the bare base is returned as long as no unique-class child
            // already uses it; otherwise, and always when tagFirst is true, a number is appended.
            if (!tagFirst && IsChildNamePossible(parent, defaultBase)) return defaultBase;

            // child names
            StringCollection usedNames = new StringCollection();
            foreach (Scl obj in parent.Children)
            {
                SclContainer child = obj as SclContainer;
                if (child == null)
                    continue;
                // Prefix matching ignores case, so "BAY3" blocks number 3 for base "Bay"; the
                // stored suffix keeps its original case and is compared as text, so "Bay03" does
                // not block 3.
                if (child.HasId && child.Id.ToUpper().StartsWith(defaultBase.ToUpper()))
                {
                    string cName = child.Id;
                    usedNames.Add(cName.Remove(0, defaultBase.Length));
                }
            }

            // do identify new name
            string sNewName = null;
            int iNewNumber = 0;
            // test for single numeric char as a name ending
            const string ConstRegExp = @"^?[0-9]$";
            // The leading anchor is optional ("^?"), so any base that ends in a digit, such
            // as "3" or "Bay1", gets "_" before the number.
            bool baseEndsInDigit = Regex.IsMatch(defaultBase, ConstRegExp);
            // Counts up from 1 and takes the first number whose text is not among the used
            // suffixes; with children "Bay1" and "Bay3" under base "Bay" the result is "Bay2".
            while (sNewName == null)
            {
                iNewNumber++;
                bool bExists = false;
                foreach (string s in usedNames)
                    if (iNewNumber.ToString() == s || (baseEndsInDigit && "_" + iNewNumber.ToString() == s))
                    {
                        bExists = true;
                        break;
                    }

                if (!bExists)
                {
                    // new valid number found, create new Name

                    if (baseEndsInDigit)
                        sNewName = defaultBase + "_" + iNewNumber.ToString();
                    else
                        sNewName = defaultBase + iNewNumber.ToString();
                }
            }

            System.Diagnostics.Debug.Assert(sNewName != null);
            return sNewName;
        }

        /// <summary>
        /// Used to produce a name for a copied object.
        /// </summary>
        /// <param name="parent">parent to serve as naming base</param>
        /// <param name="orginal">original name</param>
        public static string CreateUniqueChildNameForCopy(SclContainer parent, string orginal)
        {
            // The copy prefix comes from the localized message table.
            string defaultBase = MessageTable.GetText("BasicTools.CreateUniqueChildNameForCopy.defaultBase");
            string sNewName = orginal;
            // Returns an empty string rather than the original when there is no parent.
            if (parent == null)
                return string.Empty;

            foreach (Scl obj in parent.Children)
            {
                SclContainer child = obj as SclContainer;
                if (child == null)
                    continue;
                // The prefix is prepended once for every child whose name ends with the original,
                // so two matching children give the prefix twice; the result is not rechecked
                // against sibling names.
                if (child.HasId && child.Id.EndsWith(orginal))
                    sNewName = defaultBase + sNewName;
            }
            return sNewName;
        }

        /// <summary>
        /// Checks siblings of one type for duplicate Ids; unlike the static checks it reads Id
        /// without testing HasId.
        /// </summary>
        public bool AreChildNamesUnique(SclContainer parent, SclClassIdNet childType)
        {
            if (parent == null) return false;

            //collect children
            ArrayList scls = new ArrayList();
            foreach (Scl obj in parent.Children)
            {
                if (!(obj is SclContainer))
                    continue;
                if (!obj.IsClass(childType))
                    continue;
                scls.Add(obj);
            }

            ArrayList names = new ArrayList();
            // Stops at the first repeated Id; an empty parent or one with no children of this type
            // counts as unique.
            foreach (SclContainer container in scls)
            {
                if (names.Contains(container.Id))
                    return false;
                names.Add(container.Id);
            }

            return true;
        }

        /// <summary>
        /// Return the naming base of a class id.
        /// </summary>
        private static string GetDefaultNameBaseFromType(SclClassIdNet classId)
        {
            switch (classId)
            {
                case SclClassIdNet.SCL_SUBNETWORK:
                    return MessageTable.GetTextEnUS("DefaultNameBase.Subnetwork");

                case SclClassIdNet.SCL_VOLTAGE_LEVEL:
                    return MessageTable.GetTextEnUS("DefaultNameBase.VoltageLevel");

                case (SclClassIdNet.SCL_BAY):
                    return MessageTable.GetTextEnUS("DefaultNameBase.Bay");

                case (SclClassIdNet.SCL_CONNODE):
                    return MessageTable.GetTextEnUS("DefaultNameBase.ConNode");

                case (SclClassIdNet.SCL_CONDUCTINGEQUIPMENT):
                    return MessageTable.GetTextEnUS("DefaultNameBase.ConductingEquipment");

                case (SclClassIdNet.SCL_TERMINAL):
                    return MessageTable.GetTextEnUS("DefaultNameBase.Terminal");

                case (SclClassIdNet.SCL_SUBEQUIPMENT):
                    return MessageTable.GetTextEnUS("DefaultNameBase.SubEquipment");

                case (SclClassIdNet.SCL_SUBSTATION):
                    return MessageTable.GetTextEnUS("DefaultNameBase.Substation");

                case (SclClassIdNet.SCL_IED):
                    return MessageTable.GetTextEnUS("DefaultNameBase.IED");

                case (SclClassIdNet.SCL_FUNCTION):
                    return MessageTable.GetTextEnUS("DefaultNameBase.Function");

                case (SclClassIdNet.SCL_SUBFUNCTION):
                    return MessageTable.GetTextEnUS("DefaultNameBase.SubFunction");

                case (SclClassIdNet.SCL_POWERTRANSFORMER):
                    return MessageTable.GetTextEnUS("DefaultNameBase.PowerTransformer");

                case (SclClassIdNet.SCL_TRAFOWINDING):
                    // This entry is read with the localized lookup, while the other bases come
                    // from the en-US table.
                    return MessageTable.GetText("DefaultNameBase.TransformerWinding");

                case (SclClassIdNet.SCL_TAPCHANGER):
                    return MessageTable.GetTextEnUS("DefaultNameBase.TapChanger");

                case (SclClassIdNet.SCL_GENERALEQUIPMENT):
                    return MessageTable.GetTextEnUS("DefaultNameBase.GeneralEquipment");

                case (SclClassIdNet.SCL_DATASET):
                    return MessageTable.GetTextEnUS("DefaultNameBase.DataSet");
            }
            // Class ids without a case, including ones in the unique-name list, get an empty base.
            return string.Empty;
        }

    }
}
