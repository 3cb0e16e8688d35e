/*
 * Supplies a property grid with a filtered, cached set of property descriptors for any derived
 * object. Subclasses call AddDynamicPropertyInList and SetIsReadOnly to record visibility and
 * read-only state by property name. GetProperties builds the collection once from those records
 * and keeps it until a visibility change clears it. The other ICustomTypeDescriptor members defer
 * to TypeDescriptor's default reflection.
 */
namespace Siemens.Fenbelia.IEC61850Conf
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// Base of the property-grid facades: the grid sees each property through a
    /// GlobalizedPropertyDescriptor (name, category and description from the facade's resources),
    /// without the properties the facade has hidden, and with the read-only state the facade set.
    /// </summary>
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        /// <summary>
        /// Cached descriptor collection; null means GetProperties must rebuild it.
        /// </summary>
        private PropertyDescriptorCollection m_GlobalizedProps;
        /// <summary>
        /// Maps a property name to a bool; a name that is not present is shown.
        /// </summary>
        private readonly Hashtable m_Visible = new Hashtable();
        private readonly Hashtable m_ReadOnly = new Hashtable();

        /// <summary>Shows or hides the property <paramref name="name"/> in the grid.</summary>
        protected void AddDynamicPropertyInList(bool visible, string name)
        {
            m_Visible[name] = visible;
            // The cache must be dropped because a hidden property is left out of the collection
            // entirely, not just flagged.
            m_GlobalizedProps = null;
        }

        /// <summary>Shows or hides the property and makes it editable or read-only.</summary>
        protected void AddDynamicPropertyInList(bool visible, bool editable, string name)
        {
            AddDynamicPropertyInList(visible, name);
            SetIsReadOnly(!editable, name);
        }

        protected void SetIsReadOnly(bool isReadOnly, string name)
        {
            m_ReadOnly[name] = isReadOnly;
            // Without a cache the flag is applied at the next rebuild; with one, the cached
            // descriptor is updated in place so no rebuild is needed.
            if (m_GlobalizedProps == null)
                return;
            GlobalizedPropertyDescriptor pd = m_GlobalizedProps[name] as GlobalizedPropertyDescriptor;
            if (pd != null)
                pd.SetIsReadOnly(isReadOnly);
        }

        #region ICustomTypeDescriptor

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (m_GlobalizedProps == null)
            {
                m_GlobalizedProps = new PropertyDescriptorCollection(null);
                // Passing true skips this class's own ICustomTypeDescriptor, which would otherwise
                // call back into this method.
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, attributes, true))
                {
                    // Only an explicit false hides a property.
                    if (m_Visible.Contains(pd.Name) && !(bool)m_Visible[pd.Name])
                        continue;
                    GlobalizedPropertyDescriptor gpd = new GlobalizedPropertyDescriptor(pd);
                    if (m_ReadOnly.Contains(pd.Name))
                        gpd.SetIsReadOnly((bool)m_ReadOnly[pd.Name]);
                    m_GlobalizedProps.Add(gpd);
                }
            }
            // Once built, the same collection is returned whatever attributes later calls pass,
            // until AddDynamicPropertyInList clears it.
            return m_GlobalizedProps;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor reads and writes on this object itself.
            return this;
        }

        #endregion
    }
}
