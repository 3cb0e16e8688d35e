/*
 * Imports the data type templates of an ICD into the project SCD's DataTypeTemplates section. The
 * importer makes sure the section exists and collects the IDs already there, with one collection
 * per kind. Each incoming type is renamed in place until its ID is free within its kind, and is
 * then copied into a new container under the SCD templates. Complete is called on the copies only
 * after all of them exist. Kinds are processed as enum, DA, DO, then LNodeType types. Any failure
 * returns false and leaves the copies made so far in place.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;
using Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
	public class DataTypeImporter
	{
        /// <summary>
        /// Order of this array is the order in which kinds are renamed and imported.
        /// </summary>
        private static SclClassIdNet[] s_clsIds = new SclClassIdNet[] {
                                                  SclClassIdNet.enumType,
                                                  SclClassIdNet.daType,
                                                  SclClassIdNet.doType,
                                                  SclClassIdNet.lnodeType 
                                                  };
        private static TraceSwitch s_traceSwitch    = new TraceSwitch("FENBELIA_IEC61850Logic_DataTypeImporter", 
                                                      "Alle Traces den DatenTypen Import betreffend.");

        /// <summary>
        /// IDs are kept per kind, so the same ID used by a DO type and a DA type is not a clash.
        /// </summary>
        private StringCollection m_existingLNodeTypeNames = new StringCollection();
        private StringCollection m_existingDOTypeNames    = new StringCollection();
        private StringCollection m_existingDATypeNames    = new StringCollection();
        private StringCollection m_existingEnumTypeNames  = new StringCollection();
        private ArrayList        m_types2Rename           = new ArrayList();

        public DataTypeImporter()
        {
        }

        /// <summary>
        /// Returns false if either root or templates section is missing, or if any copy fails.
        /// </summary>
        public bool ImportIcdDataTypes(SclSCL icdRoot)
        {
            if (icdRoot == null || icdRoot.DataTypeTemplates == null || 
                SclObjectFinder.ScdScl == null)
                return false;

            if (!CheckScdDataTypeSection()) return false;
            // Resets all collections, so one importer can be used for more than one import.
            if (!BuildScdTypeNameCollections()) return false;

            ArrayList  importedTypes = new ArrayList();
            ArrayList  newTypes2Check = new ArrayList();
            
            //Verarbeitete Typen sammeln, evlt umwandeln
            foreach(SclClassIdNet clsId in s_clsIds)
            {
                // All children are scanned once for each kind, so types of other classes are
                // skipped here.
                foreach(Scl type in icdRoot.DataTypeTemplates.Children)
                {
                    if (type.IsClass(clsId) == false)
                        continue;

                    SclContainer container = type as SclContainer;
                    if (container == null)
                        continue;

                    // The ICD container's own ID is changed before it is copied, so the copy gets
                    // the unique ID.
                    MakeIdUnique(container);
                    newTypes2Check.Add(container);
                    AddTypeName(container);
                }
            }

            //Typen ins Projekt uebernehmen
            foreach(SclContainer container in newTypes2Check)
            {
                SclContainer rootedTmplate = ImportType(container);
                if (rootedTmplate == null)
                    return false;

                importedTypes.Add(rootedTmplate);
            }

            //Typen vervollstaendigen
            foreach(SclContainer rootedTmplate in importedTypes)
                rootedTmplate.Complete();

            return true;
        }

        private bool CheckScdDataTypeSection()
        {
            SclDataTypeTemplates templates = SclObjectFinder.ScdScl.DataTypeTemplates;
            if (templates == null)
            {
                templates = SclObjectFinder.ScdScl.CreateDataTypeTemplates(-1);
                if (templates == null)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not create DataTypeTemplateSection", 
                                      "IcdImport.ImportAllTypesAsUniqueTypes");
                    return false;
                }
            }

            return true;
        }

        private SclContainer ImportType(SclContainer type)
        {
            if (type == null)
                return null;

            // A new container of the same class is created in the SCD templates, and the ICD
            // type's content is then copied into it.
            SclContainer newType = SclObjectFinder.ScdScl.DataTypeTemplates.CreateSclContainer(type.ClassId);
            if (newType == null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Error creating a SclContainer of type:" + type.ClassId.ToString(),
                                  "ImportIcd.ImportTypesAsUnique");
                return null;
            }

            SclErrorNet retVal = newType.Copy(type);
            if (retVal != SclErrorNet.NO_ERROR)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Error copying a SclContainer of type:" + type.ClassId.ToString(),
                                  "ImportIcd.ImportTypesAsUnique");
                return null;
            }

            return newType;
        }

        /// <summary>
        /// Does nothing when the SCD root is missing or its parent is not an SclFile.
        /// </summary>
        public static void PackTypes()
        {
            if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Parent == null)
                return;

            SclFile file = SclObjectFinder.ScdScl.Parent as SclFile;
            if (file == null)
                return;

            file.PackDataTypeTemplates();
        }



        //****************************************Helpers*******************************
        private void MakeIdsUnique()
        {
            foreach(SclContainer type in m_types2Rename)
                MakeIdUnique(type);
        }

        /// <summary>
        /// Each try appends "_" and the counter to the current ID until no type of that kind uses
        /// it. Example: "T" is taken, so the ID becomes "T_0". The new ID is then recorded so that
        /// later types avoid it.
        /// </summary>
        private void MakeIdUnique(SclContainer type)
        {
            if (type == null)
                return;

            int     index   = 0;
            string  newId   = type.GetStringVal(SclAttributeIdNet.ID);
            while (DoesIdAllreadyExist(type))
            {
                newId = type.GetStringVal(SclAttributeIdNet.ID) + "_" + index.ToString();
                type.SetStringVal(SclAttributeIdNet.ID, newId);

                index++;
            }

            AddTypeName(type);
        }

        private bool BuildScdTypeNameCollections()
        {
            m_existingDATypeNames.Clear();
            m_existingDOTypeNames.Clear();
            m_existingEnumTypeNames.Clear();
            m_existingLNodeTypeNames.Clear();
            m_types2Rename.Clear();
            
            // With no templates section, the collections stay empty, and that still counts as
            // success.
            if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.DataTypeTemplates == null)
                return true;

            foreach(Scl typeElement in SclObjectFinder.ScdScl.DataTypeTemplates.Children)
                AddTypeName(typeElement as SclContainer);

            return true;
        }

        /// <summary>
        /// Class ids other than the four template kinds are ignored.
        /// </summary>
        private void AddTypeName(SclContainer type)
        {
            if (type == null)
                return;

            switch(type.ClassId)
            {
                case SclClassIdNet.lnodeType:
                    m_existingLNodeTypeNames.Add(type.GetStringVal(SclAttributeIdNet.ID));
                    break;

                case SclClassIdNet.doType:
                    m_existingDOTypeNames.Add(type.GetStringVal(SclAttributeIdNet.ID));
                    break;

                case SclClassIdNet.daType:
                    m_existingDATypeNames.Add(type.GetStringVal(SclAttributeIdNet.ID));
                    break;

                case SclClassIdNet.enumType:
                    m_existingEnumTypeNames.Add(type.GetStringVal(SclAttributeIdNet.ID));
                    break;
            }
        }

        /// <summary>
        /// Any other kind returns false, so MakeIdUnique never renames it.
        /// </summary>
        private bool DoesIdAllreadyExist(SclContainer newType)
        {
            if (newType == null)
                return false;

            switch(newType.ClassId)
            {
                case SclClassIdNet.lnodeType:
                    return m_existingLNodeTypeNames.Contains(newType.GetStringVal(SclAttributeIdNet.ID));

                case SclClassIdNet.doType:
                    return m_existingDOTypeNames.Contains(newType.GetStringVal(SclAttributeIdNet.ID));

                case SclClassIdNet.daType:
                    return m_existingDATypeNames.Contains(newType.GetStringVal(SclAttributeIdNet.ID));

                case SclClassIdNet.enumType:
                    return m_existingEnumTypeNames.Contains(newType.GetStringVal(SclAttributeIdNet.ID));
            }

            return false;
        }

	}
}
