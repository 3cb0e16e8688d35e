using System;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

using System.ComponentModel;

namespace Siemens.Energy.UI.Controls
{
	#region CPropertyGridRow
	/// <summary>
	/// One grid row built from a single DataRow; the constructor throws if the label or the value
	/// editor cannot be created, so a row always has both.
	/// </summary>
	public class EAPropertyGridRow : Control
	{
		#region event handling
		private event EventHandlerNextRow m_NextRow;
		/// <summary>Event occurs when <see href="EAPropertyGridRow.OnNextRow">EAPropertyGridRow.OnNextRow</see> gets called</summary>
		public event EventHandlerNextRow NextRow
		{
			// Locking on this keeps concurrent add and remove from losing a handler, since += on a
			// delegate field is not atomic.
			add	{lock( this )	{m_NextRow += value;}}
			remove{lock( this ){m_NextRow -= value;}}
		}
        #endregion event handling

        private EAPropertyGridElement	m_RowName;
		private EAPropertyGridElement	m_RowValue;
		private string	m_RowTitle;
		private string	m_RowHelp;
		private int		m_RowNumber;
		private DataRow m_DataRow;
		private EAPropertyGridCategory	m_Category;
        private EAPropertyGrid m_PropertyGrid;

		internal bool	m_IsModified;
		internal object m_RowType;
        internal string m_RowAvailValues;

        /// <summary>C'tor</summary>
        /// <param name="grid">PropertyGrid. elements added to the grid will get provided by OnProvideDialog</param>
        /// <param name="row">DataRow containing needed attributes</param>
		public EAPropertyGridRow( EAPropertyGrid grid, DataRow row ) : base()
		{
			m_DataRow		= row;
			m_PropertyGrid	= grid;

			// A direct cast, so a DBNull visibleNameText throws InvalidCastException here instead
			// of giving an empty title.
			m_RowTitle = (string) row["visibleNameText"];
			m_RowName	= CreatePropertyGridName(row, m_RowTitle);

			if( m_RowName == null )
                throw new Exception( "RowName field can't be null" );

            // "as string" turns DBNull into null, so the help text falls back to categoryHelp and
            // then to an empty string, never null.
            m_RowHelp = row["visibleNameHelp"] as string;
            //use category help if row help is not defined
            if( String.IsNullOrEmpty(m_RowHelp) )
                m_RowHelp = row["categoryHelp"] as string;
            //if category is also not defined just set row help to ""
            if (String.IsNullOrEmpty(m_RowHelp))
                m_RowHelp =  "";

			// Convert.ToInt32 throws on DBNull or non-numeric text, so every row must carry a
			// position.
			m_RowNumber = Convert.ToInt32( m_DataRow["visibleNamePosition"]);


			m_RowType = row["controlTypeName"];
            // DBNull is kept as null here and again in UpdateRow, so AvailableValues is null when
            // no list is defined, never an empty string.
            m_RowAvailValues = row["availableValuesText"] != System.DBNull.Value ? row["availableValuesText"].ToString() : null;
            // attributeValueText is cast directly, so DBNull throws; the editor is chosen by
            // controlTypeName before access rights can be applied to it.
            m_RowValue = CreatePropertyGridValue(row, m_RowType.ToString(), m_RowTitle, (string) row["attributeValueText"]);
            
            if (m_RowValue == null)
                throw new Exception("RowValue field can't be null");

            // Must run after both elements exist, because the setter writes ReadOnly on m_RowName
            // and m_RowValue.
            AccessRightsInternal = CheckAccessRights( );

			m_RowName.PropertyGridRow = this;
			m_RowName.ClickEvent(new EventHandler(OnRowClick));

			m_RowValue.PropertyGridRow = this;
			m_RowValue.TabStop = true;
			m_RowValue.ClickEvent(new EventHandler(OnRowClick));
		}

        protected virtual EAPropertyGridElement CreatePropertyGridName(DataRow row, string title)
        {
            EAPropertyGridElement rowName = new EAPropertyGridLabel(title);
            rowName.Name = title;
            rowName.AccessibleRole = AccessibleRole.Cell;
            rowName.AccessibleName = title;
            
            return rowName;
        }

        /// <summary>
        /// Unknown or empty type names fall through to a text box, so any controlTypeName yields an
        /// editor.
        /// </summary>
        protected virtual EAPropertyGridElement CreatePropertyGridValue(DataRow row, string rowtype, string title, string rowvalue)
        {
            EAPropertyGridElement rowValue = null;
            switch (rowtype)
            {
                case "PGBrowseControl":
                    rowValue = new EAPropertyGridBrowseDialog(rowvalue);
                    break;
                case "PGColorBrowseControl":
                    rowValue = new EAPropertyGridColorBrowseDialog(rowvalue);
                    break;
                case "PGComboBox":
                    rowValue = new EAPropertyGridComboBox(rowvalue);
                    break;
                default:
                    rowValue = new EAPropertyGridTextBox(rowvalue);
                    try
                    {
                        // A missing or non-numeric attributeValueLength is swallowed, leaving the
                        // text box at its default length.
                        rowValue.Length = Convert.ToInt32(row["attributeValueLength"], CultureInfo.CurrentUICulture);
                    }
                    catch { }
                    break;
            }

            rowValue.AccessibleRole = AccessibleRole.Cell;
            rowValue.AccessibleName = title;

            return rowValue;
        }

        /// <summary>Contains the value of this instance's name</summary>
        /// <value>Property is read-only</value>
        public EAPropertyGridElement RowNameCtrl
		{
			get	{return m_RowName;}
		}

        /// <summary>Contains the value of this instance's value</summary>
        /// <value>Property is read-only</value>
        public EAPropertyGridElement RowValueCtrl
		{
			get	{return m_RowValue;}
		}

        /// <summary>Contains the value of this instance's name</summary>
        /// <value>Property is read-only</value>
        public string RowName
		{
			get	{return m_RowTitle;}
		}

        /// <summary>Contains the value of this instance's help text</summary>
        /// <value>Property is read-only</value>
        public string RowHelpText
		{
			get	{return m_RowHelp;}
		}

        /// <summary>Contains the value of this instance's number</summary>
        /// <value>Property is read-only</value>
        public int RowNumber
		{
			get	{return m_RowNumber;}
		}

		private void OnRowClick( object sender, EventArgs e )
		{
			// Clicking either the label or the value moves focus to the value editor, then
			// refreshes the description view.
			m_RowValue.Activate();
             
            //Selection changed event must be fired to update the description view
            this.OnSelectionChanged( );
		}

		internal void OnNextRow()
		{
			// The event is raised with only the row as argument and does nothing when no handler
			// is attached.
			if( m_NextRow != null )
				m_NextRow( this );
		}

        /// <summary>This instance's category</summary>
        /// <value>Any object that derives from CPropertyGridCategory</value>
        internal EAPropertyGridCategory Category
		{
			get	{return m_Category;}
			set	{m_Category = value;}
		}

        internal void OnErrorLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The category is opened first so the row is visible before it is scrolled into view;
            // m_Category must have been set or this throws.
            if (!m_Category.IsOpen)
                m_Category.ToggleOpenClose();

            Activate(true);
        }

        /// <summary>Results in setting the focus to the texunit which holds the value</summary>
        public void Activate(bool activate)
        {
            if (activate)
            {
                m_RowValue.ScrollControlIntoView((Control)m_RowValue);
                m_RowValue.Activate();
            }

            //Selection changed event must be fired to update the description view
            this.OnSelectionChanged( );
        }

        /// <summary>Provide a dialog which can be called for further value modification</summary>
        internal void OnProvideDialog(EAProvideDialogEventArgs e)
        {
            if (m_PropertyGrid != null)
                m_PropertyGrid.OnProvideDialog(e);
        }

        /// <summary>Return the data source of the property grid</summary>
        /// <value>Property is read-only</value>
        internal DataTable DataSource
        {
            get
            {
                if (m_PropertyGrid == null) return null;

                return m_PropertyGrid.DataSource;
            }
        }

        /// <summary>Return the row currently being modified</summary>
        /// <value>Property is read-only</value>
        internal DataRow CurrentDataRow
        {
            // Returns m_DataRow in both branches, so the null check has no effect on the result.
            get
            {
                if (m_DataRow == null) return null;

                return m_DataRow;
            }
        }

        /// <summary>Implementation for PropertyGridElement' OnLeave</summary>
        internal void OnControlForcesValidation()
        {
            if (m_PropertyGrid != null)
            {
                // The edited text is written back to the DataRow before the grid validates, so
                // validation sees the current value; with no grid the row is left unchanged.
                m_DataRow["attributeValueText"] = m_RowValue.Text;
                m_PropertyGrid.OnControlForcesValidation();
            }
        }

        /// <summary>Implementation for PropertyGridElement' OnEnter</summary>
        internal virtual void OnSelectionChanged()
        {
            if (m_PropertyGrid != null)
                m_PropertyGrid.OnSelectionChanged(this);
        }

        /// <summary>Implementation for PropertyGridElement' OnValidating</summary>
        internal void OnControlNeedsData()
        {
            if (m_PropertyGrid != null)
            {
                // Same write-back as OnControlForcesValidation, done before the grid is asked for
                // data.
                m_DataRow["attributeValueText"] = m_RowValue.Text;
                m_PropertyGrid.OnControlNeedsData(this);
            }
        }

        /// <summary>Indicates whether an attribute is modified</summary>
        /// <value>Property is read-only</value>
        public bool IsModified
        {
            get { return m_IsModified; }
        }

        /// <summary>Return the access rights for the property</summary>
        /// <value>Property is read-only</value>
        public AccessRights AccessRights
        {
            // Recomputed from the readOnly column on every read, so it follows later changes to
            // the DataRow.
            get { return CheckAccessRights(); }
        }

        /// <summary>Return the attribute value</summary>
        /// <value>Property is read-only</value>
        public string AttributeValue
        {
            // Any failure, such as a missing column, gives an empty string; DBNull gives its
            // ToString result.
            get { try { return m_DataRow != null ? m_DataRow["attributeValueText"].ToString() : String.Empty;} catch { return String.Empty;} }
        }

        /// <summary>Return the value available values if there are any defined</summary>
        /// <value>Property is read-only</value>
        public object AvailableValues
        {
            get { return m_RowAvailValues; }
        }

        /// <summary>Return the additional data for the attribute</summary>
        /// <value>Property is read-only</value>
        public object AdditionalData
        {
            get { try { return m_DataRow != null ? m_DataRow["additionalData"] : null; } catch {return null;} }
        }

        /// <summary>Control the access right in a internal way</summary>
        /// <value>Property is read-only</value>
        internal AccessRights AccessRightsInternal
        {
            set
            {
                const AccessRights wreq = AccessRights.Write;
                const AccessRights areq = AccessRights.All;
                const AccessRights bnly = AccessRights.Button;

                // Write or All unlocks both label and value; Button alone locks only the value;
                // anything else, including None, locks both.
                if ((value & wreq) == wreq || (value & areq) == areq)
                {
                    m_RowName.ReadOnly = false;
                    m_RowValue.ReadOnly = false;
                }
                else
                {
                    if ((value & bnly) == bnly)
                    {
                        m_RowValue.ReadOnly = true;
                    }
                    else
                    {
                        m_RowName.ReadOnly = true;
                        m_RowValue.ReadOnly = true;
                    }
                }
            }
        }

        /// <summary>Implementation for getting the right accessright</summary>
        /// <returns>AccessRight</returns>
        private AccessRights CheckAccessRights()
        {
            // Only "P" and "N" in the readOnly column are recognised; any other value, and a null
            // row, give None, which locks the row fully.
            AccessRights ar = AccessRights.None;

            if (m_DataRow != null)
            {
                //Check whether the row mote is readwrite, else kind of readonly or fully locked
                switch (m_DataRow["readOnly"].ToString().ToUpper(CultureInfo.CurrentUICulture))
                {
                    //If row is partly readonly
                    case "P":
                        // Partly read-only: the value stays locked but the Button flag keeps the
                        // label editable.
                        ar = AccessRights.Read | AccessRights.Button;
                        break;

                    //If read and write is allowed
                    case "N":
                        ar = AccessRights.All;
                        break;
                }
            }

            return ar;
        }

        /// <summary>Change row colors if data iv valid</summary>
        internal void UpdateRow()
        {
            //Update accessrights
            this.AccessRightsInternal = CheckAccessRights();
            
            //Update availavle values
            this.m_RowAvailValues = (m_DataRow["availableValuesText"] != System.DBNull.Value) 
                ? m_DataRow["availableValuesText"].ToString() 
                : null;

            //Update values
            m_RowValue.Text = (String)m_DataRow["attributeValueText"];
            // Text is set before the list refresh so the editor sees the new value; a DBNull
            // attributeValueText throws on the cast above.
            m_RowValue.UpdateAvailableValues();

            // Error colour wins over the read-only colour, so a faulty read-only row is still
            // shown as an error.
            if( m_DataRow.HasErrors )
            {
                m_RowValue.BackColor = Wrapper.GetColor("COL_ERROR");
                m_RowValue.ForeColor = Wrapper.GetColor("COL_WHITE");
            }
            else
            {
                m_RowValue.BackColor = Wrapper.GetColor(m_RowValue.ReadOnly ? "COL_RO" : "COL_WHITE");
                m_RowValue.ForeColor = Wrapper.GetColor("COL_FONT");
            }
        }
        #region ICommand members

        /// <summary>implementation for the ICommand, FromProperty.CanCut</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanCut
        {
            get
            {
                return m_RowValue.CanCut;
            }
        }

        /// <summary>Implementation for the ICommand, PropertyGridRow.Cut</summary>
        public virtual void Cut()
        {
            if (CanCut)
            {
                m_RowValue.Cut();
            }
        }

        /// <summary>implementation for the ICommand, PropertyGridRow.CanCopy</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanCopy
        {
            get
            {
                return m_RowValue.CanCopy;
            }
        }

        /// <summary>Implementation for the ICommand, PropertyGridRow.Copy</summary>
        public virtual void Copy()
        {
            if (CanCopy)
            {
                m_RowValue.Copy();
            }
        }

        /// <summary>implementation for the ICommand, FromProperty.CanPaste</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanPaste
        {
            get
            {
                // Paste is offered only when the editor allows it and the clipboard holds Unicode
                // text; clipboard access failures count as not pasteable.
                if (m_RowValue.CanPaste)
                {
                    try
                    {
                        IDataObject iData = Clipboard.GetDataObject();
                        return iData.GetDataPresent(DataFormats.UnicodeText);
                    }
                    catch { }
                }

                return false;
            }
        }

        /// <summary>Implementation for the ICommand, PropertyGridRow.Paste</summary>
        public virtual void Paste()
        {
            if (CanPaste)
            {
                m_RowValue.Paste();
            }
        }

       /// <summary>implementation for the ICommand, PropertyGridRow.CanDelete</summary>
       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanDelete
        {
            get
            {
                return m_RowValue.CanDelete;
            }
        }

        /// <summary>Implementation for the ICommand, PropertyGridRow.Delete</summary>
        public virtual void Delete()
        {
            if (CanDelete)
            {
                m_RowValue.Delete();
            }
        }

        #endregion
    }
	#endregion
}
