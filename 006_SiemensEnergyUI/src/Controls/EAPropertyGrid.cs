using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Reflection;
using Siemens.Energy.Common;
using Timer = System.Windows.Forms.Timer;

namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Property grid control showing attribute rows grouped in categories, with optional description and error panels.
	/// </summary>
	public class EAPropertyGrid : Panel, IComparer<EAPropertyGridCategory>
	{
		#region ** private data ******************************************

		/// <summary>Key to control the Task-Card width ratio from the SessionData. </summary>
		private const string c_PropertyGridRatio = "PGHolderRatio";

		/// <summary>Key to control the Task-Card position ratio from the SessionData. </summary>
		private const string c_PropertyGridCat = "PGSplitRatio";

		#region ** member variables **************************************
		/// <summary> Counter that prevents double calling of BeginUpdate(). </summary>
		private int m_Updating = 0;
		/// <summary> Actively selected layout, described in EAPropertyGridLayout. </summary>
		private EAPropertyGridLayout m_Layout;

		#region ** containers ********************************************
		/// <summary> Task Card Holder containing the EATC_Properties Task-Card (always visible). </summary>
		private EATaskcardHolder m_HolderPrimary;
		/// <summary> Task Card Holder containing the EATC_Help and /or EATC_Errors Task-Cards (optional). </summary>
		private EATaskcardHolder m_HolderSecondary;

		/// <summary> Container for help text. It is either the Secondary Task Card Holder or the Primary Task Card Holder. </summary>
		private EATaskcardHolder m_HolderHelp;
		/// <summary> Container for error text. It is either the Secondary Task Card Holder or the Primary Task Card Holder. </summary>
		private EATaskcardHolder m_HolderError;

		/// <summary> Splitter which can divide the Task Card Holders. It is always between  the EATC_Holder_Primary Task Card Holder and the EATC_Holder_Secondary Task Card Holder. </summary>
		private EATaskcardSplitter m_Splitter;
		#endregion ** containers *****************************************

		#region ** task cards *********************************************
		/// <summary> Contains the Property categories and entries (always existing). </summary>
		private EAPropertyGridPropertyBox m_TC_Properties;
		/// <summary> Help text area (optional). </summary>
		private EATaskcard m_TC_Help;
		/// <summary> Error message area (optional). </summary>
		private EATaskcard m_TC_Errors;
		/// <summary> PropertyGrid area for long help text. </summary>
		private EAPropertyGridHelpBox m_PG_HelpBox;
		#endregion ** task cards ******************************************

		#region ** grid table data ***************************************
		/// <summary> A pointer to the original datatable; so we can detect changes. </summary>
		/// <remarks> This can be <code>null</code>. </remarks>
		private DataTable m_DataSourceOrg;
		/// <summary> The working datatable. </summary>
		/// <remarks> This can be <code>null</code>. </remarks>
		private DataTable m_DataSource;
		/// <summary> The list of currently existing categories. See also EATC_Properties.Categories. </summary>
		private List<EAPropertyGridCategory> m_Categories;

		/// <summary> Category that has the focus. So it is not accessible through the selected row. </summary>
		private EAPropertyGridCategory m_ActiveCategory;
		/// <summary> Row that has the focus. </summary>
		private EAPropertyGridRow m_ActiveRow;

		/// <summary> flag if the error panel is always visible even if there is no error. </summary>
		private bool m_ShowErrorPanelIfNoError = false;

		/// <summary> Dictionary for associating DataRow with PropertyGridRow. See also FillPropertyGrid(). </summary>
		private Dictionary<DataRow, EAPropertyGridRow> m_RowAssociation;
		#endregion ** grid table data ************************************

		#region ** misc **************************************************
		/// <summary> prevents recursive calling of OnPropertyChanged() and OnRowNeedsData(). </summary>
		protected bool m_NotificationLock = false;
		/// <summary> List of classes to be disposed (as soon as possible) </summary>
		private List<Control> m_DisposerList;
		/// <summary> Timer to call out disposer. </summary>
		private Timer m_DisposerTimer;
		/// <summary> To prevent multiple access to m_DisposerList. </summary>
		private bool m_DisposerLocked = false;
		/// <summary> Prevents double execution of LoadSessionDataLayout(). </summary>
		private int m_LoadSessionData;
		#endregion ** misc ************************************************
		#endregion ** member variables ***********************************

		#region ** eventhandling *****************************************

		#region ** event handlers ****************************************
		/// <summary> event handler to fire the Taskcard_ProvideDialog-Event. </summary>
		private event EventHandlerProvideDialog m_ProvideDialog;
		/// <summary> event handler called when the table has changed. </summary>
		private event EventHandlerPropertyChanged m_PropertyChanged;
		/// <summary> event handler to ask for data values. </summary>
		private event EventHandlerRowNeedsData m_RowNeedsData;
		/// <summary> event handler when the current selection has changed. </summary>
		private event EventHandlerSelectionChanged m_SelectionChanged;

		/// <summary> This event is triggered whenever a Taskcard_Entry needs a dialog. </summary>
		/// <remarks> The parameters are: 
		/// EAPropertyGrid -&gt; the sender PropertyGrid.
		/// EAProvideDialogEventArgs -&gt; the actual arguments.
		/// </remarks>
		public event EventHandlerProvideDialog ProvideDialog
		{
			add
			{ m_ProvideDialog += value; }
			remove
			{ m_ProvideDialog -= value; }
		}

		/// <summary> This event is triggered whenever the DataSource is updated. </summary>
		/// <remarks> The parameters are: 
		/// EAPropertyGrid -&gt; the sender PropertyGrid.
		/// DataTable -&gt; the changed DataSource.
		/// </remarks>
		public event EventHandlerPropertyChanged PropertyChanged
		{
			add
			{ m_PropertyChanged += value; }
			remove
			{ m_PropertyChanged -= value; }
		}

		/// <summary> This event is triggered whenever a PropertyGridRow requires a non-origin value. </summary>
		/// <remarks> The parameters are: 
		/// EAPropertyGrid -&gt; the sender PropertyGrid.
		/// DataRow -&gt; the currently selected DataRow.
		/// The alternative DataRow Property.
		/// </remarks>
		public event EventHandlerRowNeedsData RowNeedsData
		{
			add
			{ m_RowNeedsData += value; }
			remove
			{ m_RowNeedsData -= value; }
		}

		/// <summary> This event is triggered whenever an active row has been selected or deselected. </summary>
		/// <remarks> The parameters are: 
		/// EAPropertyGridRow -&gt; the selected row or null.
		/// </remarks>
		public event EventHandlerSelectionChanged SelectionChanged
		{
			add
			{ m_SelectionChanged += value; }
			remove
			{ m_SelectionChanged -= value; }
		}
		#endregion ** event handlers *************************************

		#endregion ** eventhandling ***************************************

		#endregion ** private data ***************************************

		#region ** an empty default constructor **************************
		/// <summary> Standard constructor that creates an EAPropertyGrid in the EAPropertyGridLayout.HelpErrorNormal style. </summary>
		public EAPropertyGrid()
			: this(EAPropertyGridLayout.HelpErrorNormal)
		{
		}
		#endregion ** an empty default constructor ***********************

		#region ** private property-variables ****************************
		private bool m_ShowDescPanel = true;
		#endregion ** private property-variables *************************

		#region ** constructor *******************************************
		/// <summary>Constructs the EAPropertyGrid object by setting up the containers, Tables and the events. </summary>		
		/// <param name="layout">Sets the initial layout of the task card container</param>
		public EAPropertyGrid(EAPropertyGridLayout layout)
		{
			this.Name = "EAPropertyGrid";
			this.AccessibleName = "EAPropertyGrid";

			#region ** initialize containers *****************************
			m_DisposerList = new List<Control>();

			m_DisposerTimer = new Timer();
			// Replaced controls are disposed 10 seconds after the last hand-over, not immediately.
			m_DisposerTimer.Interval = 10 * 1000;
			m_DisposerTimer.Tick += new EventHandler(OnDisposerTimerTick);

			m_HolderPrimary = new EATaskcardHolder();
			m_HolderSecondary = new EATaskcardHolder();
			m_Splitter = new EATaskcardSplitter(null);
			#region ** splitter settings *********************************
			// Each side of the splitter is kept at least 125 pixels wide; On_SplitterMoving and
			// OnResize use the same value.
			m_Splitter.MinSize = 125;
			m_Splitter.SplitterMoving += new SplitterEventHandler(On_SplitterMoving);
			m_Splitter.SplitterMoved += new SplitterEventHandler(On_SplitterMoved);
			#endregion ** splitter settings ******************************
			#region ** set Name and AccessibleName ************************
			m_HolderPrimary.Name = "Primary";
			m_HolderPrimary.AccessibleName = "Primary";
			m_HolderPrimary.TaskcardHeaderSelected += new EventHandler(OnTaskcardHeaderSelected);
			
			m_HolderSecondary.Name = "Secondary";
			m_HolderSecondary.AccessibleName = "Secondary";
			m_HolderSecondary.TaskcardHeaderSelected += new EventHandler(OnTaskcardHeaderSelected);
			#endregion ** set Name and AccessibleName *********************
			
			// Until a layout with a secondary holder is chosen, help and errors live in the
			// primary holder with the properties.
			m_HolderHelp = m_HolderPrimary;
			m_HolderError = m_HolderPrimary;
			#endregion ** initialize containers ************************** 
			
			m_RowAssociation = new Dictionary<DataRow, EAPropertyGridRow>();

			#region ** initialize task cards ******************************
			m_TC_Properties = new EAPropertyGridPropertyBox("Properties");
			m_TC_Help = new EATaskcard("Description");
			m_TC_Errors = new EATaskcard("Errors");
			m_Categories = new List<EAPropertyGridCategory>();
			#endregion ** initialize task cards ***************************

			
			#region ** set the accessible role for the task cards *********
			m_TC_Properties.AccessibleRole = AccessibleRole.Table;
			m_TC_Help.AccessibleRole = AccessibleRole.Table;
			m_TC_Errors.AccessibleRole = AccessibleRole.Table;
			#endregion ** set the accessible role for the task cards ******

			m_HolderPrimary.AddTaskcard(m_TC_Properties);

			#region ** initialize help taskcard ***************************
			m_TC_Help.Resize += new EventHandler(On_TC_Help_Resize);

			m_PG_HelpBox = new EAPropertyGridHelpBox(string.Empty, string.Empty);
			m_TC_Help.AddEntry(m_PG_HelpBox);
			m_PG_HelpBox.Dock = DockStyle.Fill;
			#endregion ** initialize help taskcard ************************

			m_TC_Properties.CardToggled += new EventHandler(OnTaskcardToggled);
			m_TC_Help.CardToggled += new EventHandler(OnTaskcardToggled);
			m_TC_Errors.CardToggled += new EventHandler(OnTaskcardToggled);

			this.CausesValidation = true;

			// Set last because the layout setter moves the task cards created above between
			// holders.
			this.PropertyGridLayout = layout;
		}
		#endregion ** constructor ****************************************

		#region ** clean-up control data *********************************
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void  Dispose(bool disposing)
		{
			// Erase Session data pointers
			SessionDataLayout = null;
			SessionDataObject = null;

			m_DisposerTimer.Stop();
			// Waits until no timer tick or fill is touching the disposer list.
			while (m_DisposerLocked)
			{
				Thread.Sleep(1);
			}
			// CleanDisposerList only acts while the flag is set, so it has to be taken here first.
			m_DisposerLocked = true;
			CleanDisposerList();
			m_DisposerLocked = false;

			#region ** clean up task cards ********************************
			if (m_TC_Properties != null)
			{
				m_TC_Properties.Dispose();
			}
			if (m_TC_Help != null)
			{
				m_TC_Help.Dispose();
			}
			if (m_TC_Errors != null)
			{
				m_TC_Errors.Dispose();
			}
			#endregion ** clean up task cards *****************************

			base.Dispose(disposing);
		}
		#endregion ** clean-up control data *******************************

		#region ** DataSource handling ***********************************
		/// <summary>
		/// Access to the DataSource contained by the EAPropertyGrid
		/// </summary>
		/// <code0>
		///   string selectString = "systemAttribute='N'";
		///   DataRow[] normalRows = EAPropertyGrid.DataSource.Select(selectString);
		///   for (int i = 0; i &lt; normalRows.Length; i++) 
		///   {
		///     normalRows[i].SetNull("attributeValue");
		///   }
		/// </code0>
		///
		/// <value>Pointer to the DataSource-Datatable. Can be null!</value>
		public DataTable DataSource
		{
			get
			{
				return m_DataSource;
			}
			set
			{
				// The comparison is against the caller's original table, so assigning the same
				// instance again is ignored even if its contents have changed since.
				if (m_DataSourceOrg == value)
				{
					return;
				}

				if (value != null)
				{
					// BeginUpdate and EndUpdate are paired only in this branch, so the suspended
					// drawing is always resumed.
					BeginUpdate();
					m_TC_Properties.ContentAreaVisible = false;
					m_TC_Properties.SuspendLayout();

					m_TC_Errors.RemoveAllEntries();

					m_DataSourceOrg = value;
					// The grid edits a copy and leaves the caller's table untouched; that table is
					// kept only for this reference comparison.
					m_DataSource = value.Copy();
					// AcceptChanges makes the copy start with no pending changes, so RejectChanges
					// in IsValid returns to this state.
					m_DataSource.AcceptChanges();

					m_Categories.Clear();

					// Clears the category open/closed state, which belongs to the previous table.
					SessionDataObject = null;

					if (m_DataSource != null)
					{
						FillPropertyGrid(m_DataSource);
					}

					m_TC_Properties.ResumeLayout(false);
					m_TC_Properties.ContentAreaVisible = true;
					EndUpdate();
				}
				else
				{
					// Null clears both the working and original reference without rebuilding rows.
					m_DataSource = m_DataSourceOrg = value;
				}
			}
		}

		/// <summary> Flag is true if all properties entries hold a valid value. </summary>
		public bool IsValid
		{
			get
			{
				return (m_DataSource == null || !m_DataSource.HasErrors);
			}
			set
			{
				if (value && m_DataSource.HasErrors)
				{
					m_DataSource.RejectChanges();
				}
			}
		}
		#endregion ** DataSource handling ********************************
		
		#region ** showing/hiding Errors, Border, Description ************
		/// <summary> flag if the error panel is always visible even if there is no error. </summary>
		public bool ShowErrorPanelIfNoError
		{
			get
			{
				return m_ShowErrorPanelIfNoError;
			}
			set
			{
				if (m_ShowErrorPanelIfNoError != value)
				{
					BeginUpdate();
					m_ShowErrorPanelIfNoError = value;
					ShowErrorPanel(value);
					EndUpdate();
				}
			}
		}
		
		/// <summary> Sets the border-style of the property grid.</summary>
		public BorderStyle BorderStyle
		{
			get
			{ return m_HolderPrimary.BorderStyle; }
			set
			{ 
				m_HolderPrimary.BorderStyle = value;
				m_HolderSecondary.BorderStyle = value;
			}
		}

		/// <summary>Whether to show the description panel or not. Layouts other than HelpErrorNormal always show it. </summary>
		public bool ShowDescPanel
		{
			get
			{ return m_ShowDescPanel; }
			set
			{
				// Layouts other than HelpErrorNormal always show the description, so a false value
				// is overridden there.
				if (m_Layout != EAPropertyGridLayout.HelpErrorNormal)
				{
					value = true;
				}
				if (m_ShowDescPanel != value)
				{
					BeginUpdate();
					m_ShowDescPanel = value;
					ShowDescriptionPanel(value);
					EndUpdate();
				}
			}
		}
		#endregion ** showing/hiding Errors, Border, Description **********

		#region ** layout switching **************************************
		/// <summary> Determines the layout of the control. Layout-Number see also EAPropertyGridLayout. </summary>
		public EAPropertyGridLayout PropertyGridLayout
		{
			get
			{
				return m_Layout;
			}
			set
			{
				if (m_Layout != value)
				{
					m_Layout = value;
					// Detaches help and errors from the holders currently in use, before
					// m_HolderHelp and m_HolderError are pointed elsewhere.
					ClearParentness(m_TC_Help, m_TC_Errors);

					switch (value)
					{
						case EAPropertyGridLayout.HelpErrorLeft:
							m_HolderPrimary.Dock = DockStyle.Right;
							m_HolderSecondary.Dock = DockStyle.Fill;
							m_Splitter.Dock = DockStyle.Right;
							// Add order matters for docking: the control added last is docked
							// first, so the primary holder takes its side, then the splitter, and
							// the Fill holder takes what is left.
							this.Controls.Add(m_HolderSecondary);
							this.Controls.Add(m_Splitter);
							this.Controls.Add(m_HolderPrimary);
							m_HolderHelp = m_HolderError = m_HolderSecondary;
							// Help is on the left here, so the secondary holder comes first in tab
							// order.
							SetHolderTabStop(1, 0);
							ShowDescPanel = true;
							break;
						case EAPropertyGridLayout.HelpErrorRight:
							m_HolderPrimary.Dock = DockStyle.Left;
							m_HolderSecondary.Dock = DockStyle.Fill;
							m_Splitter.Dock = DockStyle.Left;
							this.Controls.Add(m_HolderSecondary);
							this.Controls.Add(m_Splitter);
							this.Controls.Add(m_HolderPrimary);
							m_HolderHelp = m_HolderError = m_HolderSecondary;
							SetHolderTabStop(0, 1);
							ShowDescPanel = true;
							break;
						default:
							this.Controls.Remove(m_HolderSecondary);
							this.Controls.Remove(m_Splitter);
							this.Controls.Add(m_HolderPrimary);
							m_HolderPrimary.Dock = DockStyle.Fill;
							m_HolderHelp = m_HolderError = m_HolderPrimary;
							// -1 turns the tab stop off for the secondary holder, which is not
							// shown in this layout.
							SetHolderTabStop(0, -1);
							break;
					}

					// Re-adds the help and error cards to whichever holder the new layout uses.
					ShowDescriptionPanel(ShowDescPanel);
					ShowErrorPanel(ShowErrorPanelIfNoError);
				}
			}
		}

		/// <summary>Adapts the TabIndexes of the tasking cards holder to the current layout. </summary>
		/// <param name="primary"> The tab index of the primary taskcard area. </param>
		/// <param name="secondary"> The tab index of the secondary taskcard area. </param>
		private void SetHolderTabStop(int primary, int secondary)
		{
			// A negative index removes the holder from the tab order instead of setting an index.
			if (primary >= 0)
			{
				m_HolderPrimary.TabStop = true;
				m_HolderPrimary.TabIndex = primary;
			}
			else
			{
				m_HolderPrimary.TabStop = false;
			}

			if (secondary >= 0)
			{
				m_HolderSecondary.TabStop = true;
				m_HolderSecondary.TabIndex = secondary;
			}
			else
			{
				m_HolderSecondary.TabStop = false;
			}
		}

		/// <summary> Ensures that the Help- and Error-TC_Card are not longer attached to any other Taskcard Holder. </summary>
		/// <param name="help"> The Taskcard for Help Text. </param>
		/// <param name="error"> The Taskcard for Error Text. </param>
		private void ClearParentness(EATaskcard help, EATaskcard error)
		{
			m_HolderHelp.RemoveTaskcard(help);
			m_HolderError.RemoveTaskcard(error);
		}

		/// <summary> Shows or hides the Error-Task Card. </summary>
		/// <param name="show"> flag if the Error-Task Card is visible. </param>
		private void ShowErrorPanel(bool show)
		{
			m_HolderError.BeginUpdate();
			// With the always-show flag the error card is added whatever show says.
			if (m_ShowErrorPanelIfNoError)
			{
				// The second argument places the card; help uses 1, so errors follow it.
				m_HolderError.AddTaskcard(m_TC_Errors, 2);
			}
			else if ((show || IsValid))
			{
				// With show false and errors present, nothing happens here, so a visible error
				// panel is not hidden while errors remain.
				if (!show)
				{
					m_HolderError.RemoveTaskcard(m_TC_Errors);
				}
				else
				{
					m_HolderError.AddTaskcard(m_TC_Errors, 2);
				}
			}
			// Passes true so the holder lays out again after the card change.
			m_HolderError.EndUpdate(true);
		}

		/// <summary> Shows or hides the Description-Task Card. </summary>
		/// <param name="show"> flag if the Description-Task Card is visible. </param>
		private void ShowDescriptionPanel(bool show)
		{
			m_HolderHelp.BeginUpdate();
			if (show)
			{
				m_HolderHelp.AddTaskcard(m_TC_Help, 1);
			}
			else
			{
				m_HolderHelp.RemoveTaskcard(m_TC_Help);
			}
			m_HolderHelp.EndUpdate();
		}
		#endregion ** layout switching ************************************

		#region ** filling PropertyGrid ***********************************
		/// <summary> Creates Tables, categories and rows. Is called after a new DataSource has been assigned to the PropertyGrid. </summary>
		/// <param name="table">The newly assigned DataSource</param>
		private void FillPropertyGrid(DataTable table)
		{
			m_RowAssociation.Clear();

			CultureInfo cul = CultureInfo.CurrentUICulture;
			// Only rows marked 'Y' in the visible column and with a category position are shown; a
			// null position is mapped to -1 and dropped.
			string filter = "{0}='Y' AND IsNull({1}, -1) <> -1";
			string query = string.Format(cul, filter, Definitions.RowVisible, Definitions.CategoryPosition);
			cul = CultureInfo.CurrentUICulture;
			string sort = "{0}, {1} ASC";
			// Sorts by category position, then by name position within a category, so rows arrive
			// in display order.
			string order = string.Format(cul, sort, Definitions.CategoryPosition, Definitions.RowPosition);

			DataRow[] rows = table.Select(query, order, DataViewRowState.CurrentRows);

			Dictionary<int, EAPropertyGridCategory> pgcDict = new Dictionary<int, EAPropertyGridCategory>();

			for (int rowcounter = 0; rowcounter < rows.Length; rowcounter++)
			{
				DataRow dbrow = rows[rowcounter];

				// The category position groups rows; rows with the same position share one
				// category.
				int catpos = Convert.ToInt32(dbrow[Definitions.CategoryPosition], CultureInfo.CurrentUICulture);
				string catname = dbrow[Definitions.CategoryName] as string;

				// Rows with an empty category text get no grid row and no entry in
				// m_RowAssociation.
				if (!string.IsNullOrEmpty(catname))
				{
					EAPropertyGridCategory pgc;
					// The first row seen for a position supplies that category's name and help
					// text; later rows only add entries.
					if (!pgcDict.TryGetValue(catpos, out pgc))
					{
						string helptext = dbrow[Definitions.CategoryHelp] as string;
						pgc = CreatePropertyGridCategory(catpos, catname, helptext);

						pgcDict.Add(catpos, pgc);
						pgc.CategoryToggled += new EventHandler(On_CategoryToggled);
						pgc.SplitterPosChanged += new EventHandlerSplitterPosChanged(OnSplitterPosChanged);
						pgc.CategoryChanged += new EventHandlerCategoryChanged(OnCategoryChanged);
						m_Categories.Add(pgc);
					}
					EAPropertyGridRow rowentry = CreatePropertyGridRow(this, dbrow);
					pgc.AddEntry(rowentry);
					rowentry.NextRow += new EventHandlerNextRow(OnNextRow);
					// The indexer overwrites, so repeated use of the same DataRow keeps the last
					// grid row.
					m_RowAssociation[dbrow] = rowentry;
				}
			}

			// The old entries are handed to the disposer timer rather than disposed here, which
			// keeps controls that may still be handling an event alive until the next tick.
			Control[] disposelist = m_TC_Properties.EntriesList;
			m_TC_Properties.RemoveAllEntries();
			FillDisposerList(disposelist);

			if (m_Categories.Count > 0)
			{
				// Sorts through Compare below; positions 3, 1, 2 end up as 1, 2, 3.
				m_Categories.Sort(this);

				for (int i = 0; i < m_Categories.Count; i++)
				{
					Control category = m_Categories[i];
					if (category != null)
					{
						// Tab order follows the sorted category order.
						category.TabIndex = i;
					}
				}
				m_TC_Properties.AddEntries(m_Categories.ToArray());
			}
		}

		/// <summary> Virtual Function used to instantiate all classes derived from EAPropertyGridCategory. </summary>
		/// <returns> Instance of all classes derived from EAPropertyGridCategory. </returns>
		protected virtual EAPropertyGridCategory CreatePropertyGridCategory(int catpos,
																												string catname,
																												string helptext)
		{
			return new EAPropertyGridCategory(catpos, catname, helptext);
		}

		/// <summary> Virtual Function used to instantiate all classes derived from EAPropertyGridRow. </summary>
		/// <returns> Instance of all classes derived from EAPropertyGridRow. </returns>
		protected virtual EAPropertyGridRow CreatePropertyGridRow(EAPropertyGrid grid, DataRow row)
		{
			return new EAPropertyGridRow(grid, row);
		}
		#endregion ** filling PropertyGrid ********************************

		#region ** updating PropertyGrid and its containers ***************
		/// <summary>
		/// Corrects the content of TC_Errors if the ErrorRowsTable changed. And checks ErrorRowsTable for remaining errors to correct the background color.
		/// </summary>
		public void UpdateView()
		{
			// Set while the host is handling PropertyChanged or RowNeedsData;
			// OnControlForcesValidation calls this again once the lock is released.
			if (m_NotificationLock)
			{
				return;
			}

			m_TC_Errors.SuspendLayout();
			if (IsValid)
			{
				CleanErrorPanel();
				if (!ShowErrorPanelIfNoError)
				{
					ShowErrorPanel(false);
				}
			}
			else
			{
				CleanErrorPanel();
				// Labels are rebuilt from scratch each time, so errors that were fixed disappear.
				CreateErrorLabels();

				if (!m_TC_Errors.IsOpen)
				{
					// Opens the error card so new errors are not left collapsed.
					m_TC_Errors.ToggleOpenClose();
				}
			}
			m_TC_Errors.ResumeLayout(true);
			m_TC_Properties.UpdateCategories();
		}

		/// <summary>Deletes all openend error entries from the Taskcard.</summary>
		private void CleanErrorPanel()
		{
			Control[] disposelist = m_TC_Errors.EntriesList;
			m_TC_Errors.RemoveAllEntries();
			FillDisposerList(disposelist);
		}

		/// <summary>Fills the ErrorTC with new entries according to the errors in the DataSource.</summary>
		private void CreateErrorLabels()
		{
			if (!ShowErrorPanelIfNoError)
			{
				// HideErrorPanel lets the host keep the panel hidden even when the grid has
				// errors.
				if (HideErrorPanel)
				{
					ShowErrorPanel(false);
				}
				else
				{
					ShowErrorPanel(true);
				}
			}

			int rowCount = m_DataSource.Rows.Count;
			for (int r = 0; r < rowCount; r++)
			{
				DataRow dr = m_DataSource.Rows[r];
				if (dr.HasErrors)
				{
					string errorName = dr[Definitions.RowName].ToString();
					// Only the error on the attribute value column is shown.
					string errorText = dr.GetColumnError(Definitions.RowError);
					LinkLabelLinkClickedEventHandler delegateFunction = null;
					// Rows without a grid row get an error label without a link.
					if (m_RowAssociation.TryGetValue(dr, out EAPropertyGridRow rowentry))
					{
						delegateFunction = new LinkLabelLinkClickedEventHandler(rowentry.OnErrorLinkClicked);
					}
					m_TC_Errors.AddEntry(new EATaskcardEntryError(errorName, errorText, delegateFunction));
				}
			}
		}
		#endregion ** updating PropertyGrid and its containers ************

		#region ** event handler ******************************************
		/// <summary> Event handler for Taskcard_Toggled-Event. </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Eventarguments</param>
		private void OnTaskcardToggled(object sender, EventArgs e)
		{
			EATaskcard taskcard = sender as EATaskcard;
			if (taskcard == null)
			{
				return;
			}

			if (taskcard != m_TC_Properties)
			{
				// The help text is refreshed only when the properties card is open and a row is
				// active.
				if (taskcard == m_TC_Help && m_TC_Properties.IsOpen && m_ActiveRow != null)
				{
					m_PG_HelpBox.SetHelpText(m_ActiveRow.RowName, m_ActiveRow.RowHelpText);
				}
			}
			else
			{
				if (taskcard.IsOpen)
				{
					if (m_ActiveRow != null)
					{
						// Reopening the properties card activates the remembered row again.
						m_ActiveRow.Activate(true);
						m_PG_HelpBox.SetHelpText(m_ActiveRow.RowName, m_ActiveRow.RowHelpText);
					}
				}
				else
				{
					m_PG_HelpBox.SetHelpText(string.Empty, string.Empty);
					// Collapsing the properties card clears the help text and moves focus out of
					// the hidden rows.
					m_TC_Help.Focus();
				}
			}
		}

		/// <summary> Event handler for Category_Toggled-Event. Stores the open state in the SessionDataObject. </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Eventarguments</param>
		private void On_CategoryToggled(object sender, EventArgs e)
		{
			EAPropertyGridCategory cat = sender as EAPropertyGridCategory;
			if (cat != null)
			{
				// The key holds the category position, e.g. "CAT_3.Open"; LoadSessionDataObject
				// reads the same key.
				string name = string.Format("CAT_{0}.Open", cat.CategoryPosition);
				SessionDataObject[name] = cat.IsOpen;
			}
		}

		/// <summary> Event handler when a category's splitter is moved. </summary>
		/// <param name="pgc">Sender category of the newly set position.</param>
		/// <param name="pos">new position</param>
		private void OnSplitterPosChanged(EAPropertyGridCategory pgc, int pos)
		{
			// Stored as a ratio of the category width, e.g. position 150 in a 300-pixel category
			// gives 0.5, so it still fits after a resize.
			SessionDataLayout[c_PropertyGridCat] = (double)pos / (double)pgc.Width;
			for (int i = 0; i < m_Categories.Count; i++)
			{
				EAPropertyGridCategory cat = m_Categories[i];
				// All other categories follow the moved splitter so the columns stay aligned.
				if (cat != null && cat != pgc)
				{
					cat.SplitPosition = pos;
				}
			}
		}

		/// <summary> Event handler. Asked by an entry for the following entry. </summary>
		/// <param name="row">Sender</param>
		private void OnNextRow(EAPropertyGridRow row)
		{
			EAPropertyGridRow row2activate = null;
			// A null row means start from the active category, or from the first category if none
			// is active.
			if (row == null)
			{
				EAPropertyGridCategory cat = m_ActiveCategory;
				if (cat == null && m_Categories.Count > 0)
				{
					cat = m_Categories[0];
				}
				if (cat != null)
				{
					row2activate = cat.FirstRow;
				}
			}
			else
			{
				// After the last row of a category, moves on to the first row of the next
				// category.
				row2activate = row.Category.Next(row);
				if (row2activate == null)
				{
					int index = m_Categories.IndexOf(row.Category);
					index++;
					// Wraps from the last category back to the first.
					if (index >= m_Categories.Count)
					{
						index = 0;
					}
					EAPropertyGridCategory cat = m_Categories[index];
					if (cat == null)
					{
						return;
					}
					row2activate = cat.FirstRow;
				}
			}

			ChangeSelection(row2activate);
		}

		/// <summary>Changes the actively selected property.</summary>
		/// <param name="row2activate">Entry to be activated.</param>
		private void ChangeSelection(EAPropertyGridRow row2activate)
		{
			if (row2activate != null)
			{
				// The target row's category is opened so the activated row is visible.
				if (!row2activate.Category.IsOpen)
				{
					row2activate.Category.ToggleOpenClose();
				}

				row2activate.Activate(true);
			}
			else
			{
				m_ActiveRow = null;
			}
		}

		/// <summary> Notifies about the changed DataSource and updates the view afterwards. </summary>
		internal void OnControlForcesValidation()
		{
			if (m_DataSource != null)
			{
				// The lock makes UpdateView and the data request return early while the host's
				// handler runs.
				m_NotificationLock = true;
				Cursor oldCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				OnPropertyChanged(m_DataSource);
				Cursor.Current = oldCursor;
				m_NotificationLock = false;
				// Runs after the lock is released, so the error panel reflects what the handler
				// changed.
				UpdateView();
			}
		}

		/// <summary>Fires the SelectionChanged-Event.</summary>
		/// <param name="row">Sender</param>
		internal void RaiseSelectionChanged(EAPropertyGridRow row)
		{
			if (m_SelectionChanged != null)
			{
				m_SelectionChanged(row);
			}
		}

		/// <summary>Should be overridden in derived classes.</summary>
		/// <param name="row">Sender</param>
		internal virtual void OnSelectionChanged(EAPropertyGridRow row)
		{
			OnRowActivated(row);
			RaiseSelectionChanged(row);
		}

		/// <summary>Should be overridden in derived classes.</summary>
		/// <param name="pgc">Sender</param>
		internal virtual void OnCategoryChanged(EAPropertyGridCategory pgc)
		{
			// Selecting a category header clears the active row and shows the category's help
			// instead.
			OnRowActivated(null);
			RaiseSelectionChanged(null);
			if (pgc != null)
			{
				m_PG_HelpBox.SetHelpText(pgc.Text, pgc.HelpText);
			}
			else
			{
				m_PG_HelpBox.SetHelpText(string.Empty, string.Empty);
			}
		}

		/// <summary> Event handler for TaskcardHolders when the Taskcards Header is selected. </summary>
		/// <param name="sender"> Calling Taskcard. Not used. </param>
		/// <param name="e"> Arguments. Not used.</param>
		private void OnTaskcardHeaderSelected(object sender, EventArgs e)
		{
			OnSelectionChanged(null);
		}

		/// <summary> Event handler for PropertyGridRow requiring data values. </summary>
		/// <param name="sender">Sender, must be a EAPropertyGridRow. </param>
		internal void OnControlNeedsData(object sender)
		{
			EAPropertyGridRow taskcard = sender as EAPropertyGridRow;
			if (taskcard != null && m_DataSource != null)
			{
				// this code throws events so we need to freeze it first.
				m_NotificationLock = true;
				Cursor oldCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				OnRowNeedsData(taskcard.CurrentDataRow);
				Cursor.Current = oldCursor;
				m_NotificationLock = false;
			}
		}

		/// <summary> Event handler for invalidating the active EAPropertyGridRow and the PG_HelpBox's text when the control looses the focus. </summary>
		/// <param name="e"> Event argument. </param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			m_PG_HelpBox.SetHelpText(string.Empty, string.Empty);
			OnRowActivated(null);
		}

		/// <summary> Event invoker for PropertyChanged. </summary>
		/// <param name="datasource"> EAPropertyGrids's datasource, the current state of it contents. </param>
		protected virtual void OnPropertyChanged(DataTable datasource)
		{
			if (m_PropertyChanged != null)
			{
				m_PropertyChanged(this, datasource);
			}
		}

		/// <summary>Event invoker for RowNeedsData.</summary>
		/// <param name="row">DataRow which needs data.</param>
		protected virtual void OnRowNeedsData(DataRow row)
		{
			if (m_RowNeedsData != null)
			{
				m_RowNeedsData(this, row);
			}
		}
		#endregion ** event handler ***************************************

		#region ** event related methods **********************************
		/// <summary> Makes sure no drawing is done on a yet to be altered control; useful when filling in the PropertyGrid. </summary>
		public void BeginUpdate()
		{
			// Calls nest; only the outermost BeginUpdate suspends layout and drawing.
			m_Updating++;
			if (m_Updating == 1)
			{
				this.SuspendLayout();
				// WM_SETREDRAW with 0 stops the window from repainting until EndUpdate sends 1.
				Win32.SendMessage(this.Handle, Win32.WM_SETREDRAW, (IntPtr)0, IntPtr.Zero);
				m_HolderPrimary.BeginUpdate();
				m_HolderSecondary.BeginUpdate();
			}
		}

		/// <summary> Finish causing drawing on control when the PropertyGrid is filled. </summary>
		public void EndUpdate()
		{
			EndUpdate(true);
		}

		/// <summary> Finish causing drawing on control when the PropertyGrid is filled. </summary>
		/// <param name="performLayout"> true when ResumeLayout() should apply any layout changes. </param>
		public void EndUpdate(bool performLayout)
		{
			// Every EndUpdate must match a BeginUpdate; drawing resumes only when the count
			// returns to zero.
			m_Updating--;
			if (m_Updating == 0)
			{
				m_HolderPrimary.EndUpdate();
				m_HolderSecondary.EndUpdate();
				this.ResumeLayout(performLayout);
				Win32.SendMessage(this.Handle, Win32.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
				// Forces a full repaint because nothing was drawn while redraw was off.
				this.Refresh();
			}
		}
		#endregion ** event related methods *******************************

		#region ** misc. **************************************************
		/// <summary> Scrolls help text when there is a resize-event. </summary>
		/// <param name="sender">Sender, must be a EATaskcard. </param>
		/// <param name="e">EventArgs. Ignored.</param>
		private void On_TC_Help_Resize(object sender, EventArgs e)
		{
			EATaskcard ta = sender as EATaskcard;
			if (ta == null)
			{
				return;
			}
			ta.ScrollToTop();
		}

		/// <summary> Activates a row by setting the rows category open and showing its help text. </summary>
		/// <param name="row">Row to be activated. </param>
		private void OnRowActivated(EAPropertyGridRow row)
		{
			if (row == null)
			{
				m_ActiveRow = null;
			}
			else
			{
				// Activating the same row again does nothing.
				if (row != m_ActiveRow)
				{
					m_ActiveRow = row;

					m_ActiveCategory = row.Category;
					if (m_ActiveCategory != null && !m_ActiveCategory.IsOpen)
					{
						m_ActiveCategory.ToggleOpenClose();
					}

					m_PG_HelpBox.SetHelpText(row.RowName, row.RowHelpText);
					m_TC_Help.ScrollToTop();
					// Scrolls to the top for the first row of the first category so the category
					// header is visible too.
					if ((m_Categories.IndexOf(m_ActiveCategory) == 0) && (m_ActiveRow == m_ActiveCategory.FirstRow))
					{
						m_TC_Properties.ScrollToTop();
					}
					// Opens the properties card so the activated row can be seen.
					if (!m_TC_Properties.IsOpen)
					{
						m_TC_Properties.ToggleOpenClose();
					}
				}
			}
		}

		/// <summary> Invokes dialogs for entries with EAPropertyEntries.DialogType != null. </summary>
		/// <param name="e">Arguments for the dialog. </param>
		protected internal virtual void OnProvideDialog(EAProvideDialogEventArgs e)
		{
			// A built-in dialog named by the row is tried first; the host's ProvideDialog event is
			// raised only if none could be created.
			if (e.Dialog == null)
			{
				// try to create a build-in Dialog.
				string buildin = e.CurrentRow.AvailableValues.ToString();
				//nur den ersten wert nehmen falls es mehrere werte gibt (siehe lookup wert in der Datenbank)
				if (buildin.IndexOf(";") >= 0)
				{
					buildin = buildin.Split(';')[0];
				}
				// Example: "Lib.dll>Ns.Dlg;more" gives "Lib.dll" and "Ns.Dlg"; any other number of
				// '>'-separated parts creates no dialog.
				string[] tmpAvl = buildin.Split('>');
				IEAPropertyGridDialog dlg = tmpAvl.Length == 2 ? CreateDialogInstance(tmpAvl[0], tmpAvl[1]) : null;

				if (dlg == null)
				{
					// try to fire the event
					if (m_ProvideDialog != null)
					{
						m_ProvideDialog(this, e);
					}
				}
				else
				{
					// setup new dialog
					e.Dialog = dlg;
				}
			}
			
			// Applies to a dialog from either source, and to one the caller already supplied.
			if (e.Dialog != null)
			{
				// auf den aktuellen Entry im Dialog konfigurieren...
				e.Dialog.CopiedAttributeTable = e.DataSource;
				e.Dialog.AccessRights = e.CurrentRow.AccessRights;
				e.Dialog.AdditionalData = e.CurrentRow.AdditionalData;
				e.Dialog.AttributeValue = e.CurrentRow.Text;
				e.Dialog.AvailableValues = e.CurrentRow.AvailableValues;
			}
		}

		/// <summary>
		/// when the size of the EAPropertyGrid changed -> load the SessionData
		/// </summary>
		/// <param name="e">not used</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The sizes from the session data are relative, so they are applied again on every
			// size change.
			LoadSessionDataLayout();
			LoadSessionDataObject();
		}

		/// <summary>Interface implementation used to sort a List with categories before filling in the categories. </summary>
		/// <param name="x">First category to be compared.</param>
		/// <param name="y">Second category to be compared.</param>
		/// <returns></returns>
		public int Compare(EAPropertyGridCategory x, EAPropertyGridCategory y)
		{
			if (x != null && y != null)
			{
				// The result is the difference of positions; positions 2 and 5 give -3, so 2 sorts
				// first.
				return x.CategoryPosition - y.CategoryPosition;
			}
			// A null on either side counts as equal.
			return 0;
		}
		#endregion ** misc. ***********************************************

		#region ** Column/Dialog support data ****************************
		/// <summary> Run-Time cache for faster operations on the referenced dynamic link libraries.</summary>
		private static Dictionary<string, Assembly> m_AssemblyCache = new Dictionary<string, Assembly>();
		/// <summary> Collection of field-name-strings. </summary>
		private static string[] s_FieldNames;
		#region ** SessionData ********************************************
		/// <summary> Contains session-related data concerning the Layout of the PropertyGrid. </summary>
		private Hashtable m_SessionDataLayout = null;
		/// <summary> Contains session-related data concerning the State of the categories. </summary>
		private Hashtable m_SessionDataObject = null;
		#endregion ** SessionData *****************************************
		#region ** constructor ********************************************
		static EAPropertyGrid()
		{
			// Collects the distinct values of the public fields of Definitions; these become the
			// column names of a blank table.
			Type infotype = typeof(Definitions);
			ArrayList arraylist = new ArrayList();

			if (infotype != null)
			{
				FieldInfo[] info = infotype.GetFields();

				if (info != null)
				{
					for (int i = 0; i < info.Length; i++)
					{
						object field = info[i].GetValue(null);
						// Fields sharing a value produce a single column.
						if (!arraylist.Contains(field))
						{
							arraylist.Add(field);
						}
					}
				}

				// ToArray with typeof(string) needs every collected value to be a string.
				s_FieldNames = (string[])arraylist.ToArray(typeof(string));
			}
		}
		#endregion ** constructor *****************************************
		//-------------------------------------------------------------
		// - CreateBlankTable - Creates empty Attribute Datatable
		//-------------------------------------------------------------
		/// <summary> Standard method to create a DataTable (DataSource). </summary>
		/// <returns> New instance of a DataTable (DataSource). </returns>
		public static DataTable CreateBlankTable()
		{
			DataTable newTable = new DataTable();

			if (s_FieldNames != null)
			{
				for (int i = 0; i < s_FieldNames.Length; i++)
				{
					// Columns added by name only are of type string.
					newTable.Columns.Add(s_FieldNames[i]);
				}
			}

			return newTable;
		}

		/// <summary> Standard function to create a Dialog-Object to add via Event/EventHandler/Requested. </summary>
		/// <param name="assemblyname"> Assembly name(dll) containing the the classes full qualified. </param>
		/// <param name="classname"> Full qualified class name of the dialog (incl. namespace). </param>
		/// <returns> Instance of dialog created. </returns>
		public static IEAPropertyGridDialog CreateDialogInstance(string assemblyname, string classname)
		{
			IEAPropertyGridDialog dlg = null;
			try
			{
				// The cache is static, so an assembly is loaded once per name for all grids.
				if (!m_AssemblyCache.ContainsKey(assemblyname))
				{
					m_AssemblyCache[assemblyname] = Assembly.LoadFrom(assemblyname);
				}

				Assembly ass = m_AssemblyCache[assemblyname];
				// CreateInstance returns null if the class is not found; any failure here also
				// ends as a null return.
				dlg = (IEAPropertyGridDialog)ass.CreateInstance(classname);
			}
			catch
			{
			}
			return dlg;
		}
		#endregion ** Column/Dialog support data *************************

		#region ** PropertyGrid layout related methods *******************
		/// <summary> Stores session data concerning layout. This data must be supplied by the application. </summary>
		public System.Collections.Hashtable SessionDataLayout
		{
			get
			{
				// Created on first use with both ratios at 0.5, so reads never see null before the
				// host assigns its table.
				if (m_SessionDataLayout == null)
				{
					// during the init phase the Hashtable must always be there!
					m_SessionDataLayout = new System.Collections.Hashtable();
					m_SessionDataLayout[c_PropertyGridRatio] = 0.5;
					m_SessionDataLayout[c_PropertyGridCat] = 0.5;
				}
				return m_SessionDataLayout;
			}
			set
			{
				// BeginUpdate and EndUpdate are paired only for a non-null value; setting null
				// just drops the reference.
				if (value != null)
				{
					BeginUpdate();
				}

				if (m_SessionDataLayout != value)
				{
					m_SessionDataLayout = value;
					// The holders share the same table, so their own settings are stored next to
					// the grid's.
					m_HolderPrimary.SessionData = value;
					m_HolderSecondary.SessionData = value;
				}

				if (value != null)
				{
					LoadSessionDataLayout();
					EndUpdate();
				}
			}
		}

		/// <summary> Stores session data concerning the StateOfObject. This data must be supplied by the application. </summary>
		public System.Collections.Hashtable SessionDataObject
		{
			get
			{
				if (m_SessionDataObject == null)
				{
					// during the init phase the Hashtable must always be there!
					m_SessionDataObject = new System.Collections.Hashtable();
				}
				return m_SessionDataObject;
			}
			set
			{
				if (value != null)
				{
					BeginUpdate();
				}

				if (m_SessionDataObject != value)
				{
					m_SessionDataObject = value;
				}

				if (value != null)
				{
					LoadSessionDataObject();
					EndUpdate();
				}
			}
		}

		/// <summary> Loads the session layout data and sets sizes and positions accordingly. Should get called when a new SessionData is assigned to the EAPropertyGrid. </summary>
		protected void LoadSessionDataLayout()
		{
			BeginUpdate();
			// Setting the holder widths below raises size events that lead back here; the flag
			// ignores these nested calls.
			if (Interlocked.Exchange(ref m_LoadSessionData, 1) == 0)
			{
				// Applies only in a two-holder layout, with a stored ratio and a visible grid.
				if (this.Controls.Contains(m_HolderSecondary)
					&& this.SessionDataLayout.ContainsKey(c_PropertyGridRatio)
					&& this.Visible)
				{
					double ratio = Convert.ToDouble(this.SessionDataLayout[c_PropertyGridRatio]);
					// Example: width 400 and ratio 0.5 give 200 pixels for the primary holder and
					// 200 for the secondary.
					int width = (int)((double)this.Width * ratio);

					m_HolderSecondary.Width = this.Width - width;
					m_HolderPrimary.Width = width;
				}
				Interlocked.Exchange(ref m_LoadSessionData, 0);
			}
			EndUpdate(true);
		}

		/// <summary> Loads the session state data and sets sizes and positions accordingly. Should get called when a new SessionData is assigned to the EAPropertyGrid. </summary>
		protected void LoadSessionDataObject()
		{
			double splitRatio = 0.5;
			// Only a double is accepted; anything else falls back to 0.5.
			if (SessionDataLayout.ContainsKey(EAPropertyGrid.c_PropertyGridCat) && SessionDataLayout[EAPropertyGrid.c_PropertyGridCat] is double)
			{
				splitRatio = (double)SessionDataLayout[EAPropertyGrid.c_PropertyGridCat];
			}
			// Example: a 300-pixel primary holder and ratio 0.4 give a split position of 120.
			int splitPos = (int)((double)m_HolderPrimary.Width * splitRatio);

			for (int i = 0; i < m_Categories.Count; i++)
			{
				EAPropertyGridCategory cat = m_Categories[i];
				if (cat != null)
				{
					string name = string.Format("CAT_{0}.Open", cat.CategoryPosition);
					// Only a stored bool counts, and a category is toggled only when its state
					// differs.
					if (SessionDataObject.ContainsKey(name) && SessionDataObject[name] is bool && (bool)SessionDataObject[name] != cat.IsOpen)
					{
						cat.ToggleOpenClose();
					}

					cat.SplitPosition = splitPos;
				}
			}

		}
		#endregion ** PropertyGrid layout related methods ****************

		#region ** Properties for EAPropertyGrid-Internal TC~s ************
		/// <summary> Assigns/Retrieves the heading of the "Properties" Taskcard. </summary>
		public string TextProperties
		{
			get
			{ return m_TC_Properties.Text; }
			set
			{ m_TC_Properties.Text = value; }
		}

		/// <summary> Assigns/Retrieves the heading of the "Description" Taskcard. </summary>
		public string TextDescription
		{
			get
			{ return m_TC_Help.Text; }
			set
			{ m_TC_Help.Text = value; }
		}

		/// <summary> Assigns/Retrieves the heading of the "Errors" Taskcard. </summary>
		public string TextErrors
		{
			get
			{ return m_TC_Errors.Text; }
			set
			{ m_TC_Errors.Text = value; }
		}
		#endregion ** Properties for EAPropertyGrid-Internal TC~s *********

		#region ** general ordering methods for the EAPropertyGrid ********
		/// <summary> Tests if cut on property is possible. </summary>
		public bool CanCut
		{
			get
			{
				if (m_ActiveRow == null)
					return false;
				else
					return m_ActiveRow.CanCut;
			}
		}

		/// <summary> Executes cut-method on currently actively selected property. </summary>
		public void Cut()
		{
			if (CanCut)
			{
				m_ActiveRow.Cut();
			}
		}

		/// <summary> Tests if copy on property is possible. </summary>
		public bool CanCopy
		{
			get
			{
				if (m_ActiveRow == null)
					return false;
				else
					return m_ActiveRow.CanCopy;
			}
		}

		/// <summary> Executes copy-method on currently actively selected property. </summary>
		public void Copy()
		{
			if (CanCopy)
			{
				m_ActiveRow.Copy();
			}
		}

		/// <summary> Tests if paste on property is possible. </summary>
		public bool CanPaste
		{
			get
			{
				if (m_ActiveRow == null)
					return false;
				else
					return m_ActiveRow.CanPaste;
			}
		}

		/// <summary> Executes paste-method on currently actively selected property. </summary>
		public void Paste()
		{
			if (CanPaste)
			{
				m_ActiveRow.Paste();
			}
		}

		/// <summary> Tests if delete on property is possible. </summary>
		public bool CanDelete
		{
			get
			{
				if (m_ActiveRow == null)
					return false;
				else
					return m_ActiveRow.CanDelete;
			}
		}

		/// <summary> Executes delete-method on currently actively selected property. </summary>
		public void Delete()
		{
			if (CanDelete)
			{
				m_ActiveRow.Delete();
			}
		}

		/// <summary> Is the errorpanel hidden when the gridis wrong? </summary>
		public bool HideErrorPanel { get; set; }
		#endregion ** general ordering methods for the EAPropertyGrid *****

		#region ** splitter control ***************************************
		/// <summary> Event handler for splitting Task Card Holder. Ensures that the Secondary Task Card always has MinSize and therefore the Primary never exceeds the Gridwidth minus MinSize. </summary>
		/// <param name="sender"> Sender must be a Splitter. </param>
		/// <param name="e"> Splitter position. </param>
		private void On_SplitterMoving(object sender, SplitterEventArgs e)
		{
			Splitter splitter = sender as Splitter;
			if (splitter != null)
			{
				// The primary side may not exceed width minus MinSize; at width 500 the splitter
				// stops at 375.
				int newPos = this.Width - splitter.MinSize;
				if (e.SplitX > newPos)
				{
					e.SplitX = newPos;
				}
			}
		}

		/// <summary> Event handler for resize. Makes sure that the splitter position is still between min and max. </summary>
		/// <param name="e"> Resize EventArgs. </param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Clamps only when the grid is wider than twice MinSize, i.e. more than 250 pixels.
			if (this.Controls.Contains(m_Splitter) && this.Width > (2 * m_Splitter.MinSize))
			{
				int max = this.Width - m_Splitter.MinSize;

				if (m_Splitter.SplitPosition > max)
				{
					m_Splitter.SplitPosition = max;
				}
			}
		}

		/// <summary> Event handler for moved splitter. Saves new splitter position into SessionDataLayout. </summary>
		/// <param name="sender"> Calling Task Card Holder. </param>
		/// <param name="e"> Arguments. </param>
		private void On_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (this.Controls.Contains(m_HolderSecondary) && m_HolderPrimary.Width > 0)
			{
				// Stored as the primary holder's share of the grid width, which
				// LoadSessionDataLayout multiplies back.
				double ratio = (double)m_HolderPrimary.Width / (double)this.Width;
				SessionDataLayout[c_PropertyGridRatio] = ratio;
			}
			// Category splitters are recomputed from the new primary width.
			LoadSessionDataObject();
		}
		#endregion ** splitter control ************************************

		#region ** Disposer stuff *****************************************
		/// <summary> Timer unit for the disposer proc. </summary>
		/// <param name="sender"> DisposerTimer. </param>
		/// <param name="e"> Not used. </param>
		private void OnDisposerTimerTick(object sender, EventArgs e)
		{
			Timer src = sender as Timer;
			src.Stop();
			// If the list is in use, the timer is restarted and tries again on the next tick.
			if (!m_DisposerLocked)
			{
				m_DisposerLocked = true;
				CleanDisposerList();
				m_DisposerLocked = false;
			}
			else
			{
				src.Start();
			}
		}

		/// <summary> Fills DisposerList with controls to be disposed. </summary>
		/// <param name="controls"> Collection of controls. </param>
		private void FillDisposerList(Control[] controls)
		{
			if (controls != null)
			{
				// Waits until a tick or Dispose has finished with the list.
				while (m_DisposerLocked)
				{
					Thread.Sleep(1);
				}
				m_DisposerLocked = true;
				m_DisposerList.AddRange(controls);
				m_DisposerLocked = false;
				// Restarting the timer delays disposal until 10 seconds after the last hand-over.
				m_DisposerTimer.Start();
			}
		}

		/// <summary> Disposes all controls in the list. </summary>
		private void CleanDisposerList()
		{
			// Only runs while the caller holds m_DisposerLocked.
			if (m_DisposerLocked)
			{
				while (m_DisposerList.Count > 0)
				{
					Control dispose = m_DisposerList[0];
					if (dispose != null)
					{
						dispose.Dispose();
					}
					m_DisposerList.RemoveAt(0);
				}
			}
		}
		#endregion ** Disposer stuff **************************************
	}
}
