/*
 * Holds printer name, orientation, margins and paper choices as plain fields behind pass-through
 * properties, so the settings can be stored with .NET serialization; the class is hidden from COM.
 */
namespace Siemens.Energy.Printing {
    using System;
    using System.Runtime.InteropServices;

    [Serializable]
	[ComVisible (false)]
	public class SerializablePrinterSettings {
		/// <summary>
		/// Because the class is [Serializable], its form is these private fields, so renaming or
		/// retyping them changes what is stored.
		/// </summary>
		string m_PrinterName;
		bool m_Landscape;

		int m_MarginsLeft;
		int m_MarginsRight;
		int m_MarginsTop;
		int m_MarginsBottom;

		string m_PaperSizeName;
		string m_PaperSourceName;
		int m_PaperSourceKind;

		public string PrinterName {
			get { return m_PrinterName; }
			set {
				m_PrinterName = value;
				}
			}

		public bool Landscape {
			get { return m_Landscape; }
			set {
				m_Landscape = value;
				}
			}

		/// <summary>
		/// No setter checks its value: margins may be negative or zero and names may be null.
		/// </summary>
		public int MarginsLeft {
			get { return m_MarginsLeft; }
			set {
				m_MarginsLeft = value;
				}
			}

		public int MarginsRight {
			get { return m_MarginsRight; }
			set {
				m_MarginsRight = value;
				}
			}

		public int MarginsTop {
			get { return m_MarginsTop; }
			set {
				m_MarginsTop = value;
				}
			}

		public int MarginsBottom {
			get { return m_MarginsBottom; }
			set {
				m_MarginsBottom = value;
				}
			}

		public string PaperSizeName {
			get { return m_PaperSizeName; }
			set {
				m_PaperSizeName = value;
				}
			}

		public string PaperSourceName {
			get { return m_PaperSourceName; }
			set {
				m_PaperSourceName = value;
				}
			}

		public int PaperSourceKind {
			get { return m_PaperSourceKind; }
			set {
				m_PaperSourceKind = value;
				}
			}

		}
    }
