/*
 * Holds a message text together with its message type and a word-wrap flag; the constructor sets
 * the text once, while the type and the wrap flag can still be changed later.
 */
using Siemens.Fenbelia.IEC61850SharedReporterPage;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
	{
	public class MessageIconCombo
		{
			#region public properties
			public string Message
				{
					get { return m_message; }
				}

			public FenbeliaMessageType MessageType
				{
					get { return m_messageType; }
					set { m_messageType = value; }
				}

			public bool WordWrap
				{
					get { return m_wordWrap; }
					set { m_wordWrap = value; }
				}
			#endregion

			#region private members

			/// <summary>
			/// The only constructor overwrites all three fields, so these initial values never
			/// survive construction.
			/// </summary>
			private string m_message = string.Empty;
			private FenbeliaMessageType m_messageType = FenbeliaMessageType.Success;
			private bool m_wordWrap = true;
			#endregion

			#region constructor
			public MessageIconCombo(string pMessage, FenbeliaMessageType pMessageType, bool pWordWrap)
				{
					m_message =  pMessage;
					m_messageType = pMessageType;
					m_wordWrap = pWordWrap;
				}
			#endregion

		}
	}
