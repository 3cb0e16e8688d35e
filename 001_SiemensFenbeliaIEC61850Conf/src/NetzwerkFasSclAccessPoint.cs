/*
 * Wraps an SCL access point so a property grid can show it, with read-only details of the access
 * point and its parent IED, an editable description text, and a buffered report memory option. The
 * constructor registers that memory option with a flag that depends on the parent IED, then hands
 * the option's value to a BufMemoryPropertyStrategy. Getters read live from the wrapped access
 * point or its parent and fall back to an empty string when either is missing. Text edits go
 * through ExecuteCommand, which validates the value and runs it as a ChangeSclItemProperty command
 * through CommandManager.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using SclToolkit = Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Conf
{
	[DefaultProperty("Name")]
	public class NetzwerkFasSclAccessPoint : GlobalizedObject
	{
		#region PrivateMembers
		SclAccessPoint m_AccessPoint = null;
        String m_HelpProviderNamespace;
		BufMemoryPropertyStrategy m_StrategyForBufMemoryOption = null;
		#endregion

		#region Ctor

		/// <summary>
		/// Being private, this keeps other code from creating an instance that wraps no access
		/// point.
		/// </summary>
		private NetzwerkFasSclAccessPoint(){}

        public NetzwerkFasSclAccessPoint(SclContainer obj, String helpProviderNamespace)
		{
			// obj must be an SclAccessPoint, because the cast gives null for any other type and
			// the next line then dereferences it.
			this.m_AccessPoint = obj as SclAccessPoint;
			SclIED sclied = m_AccessPoint.Parent as SclIED;
			// Both branches register B_SIPROTECBufReportMemUsage with true as the second flag;
			// only the first flag follows the IEDTools.IsSip4Device result for the parent IED.
			if (SclToolkit.IEDTools.IsSip4Device(sclied))
			{
				AddDynamicPropertyInList(true, true, "B_SIPROTECBufReportMemUsage");
			}
			else
			{
				AddDynamicPropertyInList(false, true, "B_SIPROTECBufReportMemUsage");
			}
            this.m_HelpProviderNamespace = helpProviderNamespace;
			// The strategy is built last, after m_AccessPoint is set, and it also receives this
			// wrapper; B_SIPROTECBufReportMemUsage reads and writes through it without a null
			// check.
			m_StrategyForBufMemoryOption = new BufMemoryPropertyStrategy(m_AccessPoint, this);
		}

		#endregion Ctor

		#region Properties Category General
        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string A_AccPointName
		{
			get {
				if (this.m_AccessPoint == null)
					return string.Empty;
				else
					return AccessPointTools.GetNormText(m_AccessPoint);
			}	
		}

        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string AA_S7ObjectName
		{
			get 
			{
				if (m_AccessPoint == null)
					return string.Empty;

				return AccessPointTools.GetFENBELIAName(m_AccessPoint);
			}
		}

        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[EditorAttribute(typeof(TextBoxEditor), typeof(UITypeEditor))]
		[ReadOnlyAttribute(false)]
		public string B_AccPointText
		{
			get 
			{
				// An access point can exist without a Text element, so both are checked before
				// Content is read.
				if (this.m_AccessPoint == null || this.m_AccessPoint.Text == null)
					return string.Empty;
				else
					return this.m_AccessPoint.Text.Content;
			}
			set 
			{
				// When no access point is wrapped, the edit is dropped without a message;
				// otherwise the value is validated and applied as a command.
				if (this.m_AccessPoint != null)
					ExecuteCommand(this.m_AccessPoint, value, SclNameIdNet.TEXT_ITEM);
			}
		}
		
		[CategoryAttribute("A_General")]
		[BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string C_Type
		{
			get
			{
				string result = string.Empty;

				// The message key comes from AccessPointTools.IsSingle, and the localized text for
				// that key is returned.
				string name = AccessPointTools.IsSingle(this.m_AccessPoint) ? "SingleAccessPointIED" : "MultipleAccessPointsIED";
				result = MessageTable.GetText(name);

				return result;
			}
		}

        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string E_IEDType
		{
			get 
			{
				// A missing access point, or a parent that is not an SclIED, gives an empty
				// string; the configVersion and manufacturer getters below follow the same rule.
				if (this.m_AccessPoint == null || !(this.m_AccessPoint.Parent is SclIED))
					return string.Empty;
				else
					return (this.m_AccessPoint.Parent as SclIED).type;
			}
		}

        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string F_IEDConfigVersion
		{
			get 
			{
				if (this.m_AccessPoint == null || !(this.m_AccessPoint.Parent is SclIED))
					return string.Empty;
				else
					return (this.m_AccessPoint.Parent as SclIED).configVersion;
			}
		}

        [CategoryAttribute("A_General")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string G_IEDManufacturer
		{
			get 
			{
				if (this.m_AccessPoint == null || !(this.m_AccessPoint.Parent is SclIED))
					return string.Empty;
				else
					return (this.m_AccessPoint.Parent as SclIED).manufacturer;
			}
		}
		#endregion

		#region Properties
		[ReadOnlyAttribute(true)]
		[BrowsableAttribute(false)]
		public SclAccessPoint AccessPoint
		{
			get
			{
				return this.m_AccessPoint;
			}
		}
		#endregion Properties

		/// <summary>
		/// Gets the Content of <see cref="HelpProviderNamespace"/>-field. This is used for defining the
		/// HelpProvider in the ApplicationLogic.
		/// </summary>
		/// <returns></returns>
		public string GetHelpProviderNamespace()
		{
			return this.m_HelpProviderNamespace;
		}
		
		#region Properties Category Parameter
        [CategoryAttribute("B_Parameter")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(true)]
		public string A_IPAddress
		{
			get
			{ 
                //wird von IEFLogic gesetzt
				return string.Empty;
			}
		}

        [CategoryAttribute("B_Parameter")]
        [BrowsableAttribute(true)]
		[ReadOnlyAttribute(true)]
		public string AA_GOOSE
		{
			get 
			{
				if (this.m_AccessPoint == null ||!(this.m_AccessPoint.Parent is SclIED))
					return string.Empty;

				SclIED iED = this.m_AccessPoint.Parent as SclIED;
				
                // #155646: die String-Werte in dieser Methode sind nicht optimal, aber nur hier wichtig, dass
                // neue Strings übersetzt werden müssen: dafür müsste hier und Excel-Datei geändert werden!
                if (IEDTools.IsGooseCapable(iED, true))
                    return MessageTable.GetText("Services.GOOSE.Server");
                else if (IEDTools.IsGooseCapable(iED, false))
                    return MessageTable.GetText("Services.GOOSE.ClientOnly");
                else
                    return MessageTable.GetText("Services.GOOSE.NotAvail");
            }
		}

        [CategoryAttribute("B_Parameter")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(true)]
        public string AB_Report
        {
            get
            {
                if (this.m_AccessPoint == null || !(this.m_AccessPoint.Parent is SclIED))
                    return string.Empty;

                SclIED iED = this.m_AccessPoint.Parent as SclIED;

                // #155646: die String-Werte in dieser Methode sind nicht optimal, aber nur hier wichtig, dass
                // neue Strings übersetzt werden müssen: dafür müsste hier und Excel-Datei geändert werden!
                bool serverIsCap = IEDTools.IsReportCapable(iED, true);
                bool clientIsCap = IEDTools.IsReportCapable(iED, false);
                // The four combinations map as follows: server and client give the
                // Services.GOOSE.Server key, server only gives ServerOnly, client only gives
                // ClientOnly, and neither gives NotAvail; the GOOSE message keys are reused for
                // reports.
                if (serverIsCap && clientIsCap)
                    return MessageTable.GetText("Services.GOOSE.Server");
                else if (serverIsCap && !clientIsCap)
                    return MessageTable.GetText("Services.GOOSE.ServerOnly");
                else if (!serverIsCap && clientIsCap)
                    return MessageTable.GetText("Services.GOOSE.ClientOnly");
                else
                    return MessageTable.GetText("Services.GOOSE.NotAvail");

            }
        }

        [CategoryAttribute("B_Parameter")]
		public string B_RouterFlag
		{
			get 
			{	
				// A null access point shows the same false-flag title as a non-router. Titles come
				// from GetTitle rather than GetText.
				if (this.m_AccessPoint == null || !AccessPointTools.IsRouter(m_AccessPoint))
					return MessageTable.GetTitle("FlagStateFalse");
				else
					return MessageTable.GetTitle("FlagStateTrue");
			}
		}
		
		[CategoryAttribute("B_Parameter")]
		public string C_ClockFlag
		{
			get 
			{
				if (this.m_AccessPoint == null || !AccessPointTools.IsClock(m_AccessPoint))
					return MessageTable.GetTitle("FlagStateFalse");
				else
					return MessageTable.GetTitle("FlagStateTrue");
			}
		}
        #endregion Properties Category Parameter

        #region Properties Category C_SIEMENS-Parameter
        /// <summary>
        /// MemoryModeConverter handles the conversion between the grid and the string, and the
        /// stored value lives in the strategy object.
        /// </summary>
        [CategoryAttribute("C_SIEMENS-Parameter")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(MemoryModeConverter))]
        public String B_SIPROTECBufReportMemUsage
        {
            get
            {
                return m_StrategyForBufMemoryOption.Value;
            }
            set
            {
                m_StrategyForBufMemoryOption.Value = value;
            }
        }
        #endregion Properties Category C_SIEMENS-Parameter


		#region Methods

		/// <summary>
		/// Befehl (in candidate-Manager) für Value-Wertänderung
		/// </summary>
		private static void ExecuteCommand(SclContainer sclitem, string newvalue, SclNameIdNet nameid)
		{
			// A null item returns before validation, so no error box is shown.
			if (sclitem == null)
				return;
			
			// The value that CheckString returns, not the raw input, is what the command stores.
			newvalue = IEC61850Logic.SclCheck.PropertyValidator.CheckString(newvalue);
			ChangeSclItemProperty cmd = new ChangeSclItemProperty();
			// Execute runs only when Initialize succeeds, because the or short-circuits; either
			// failure leads to the same error box.
			if (!cmd.Initialize(sclitem, newvalue, nameid) || !CommandManager.Instance.Execute(cmd))
			{
				IEC61850Msg.MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		#endregion
		
	}//class NetzwerkFasSclAccessPoint
}
