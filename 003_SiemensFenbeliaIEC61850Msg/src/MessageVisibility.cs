using System;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Msg
{
	/// <summary>
	/// MessageVisibility
	/// </summary>
  [Serializable]
	public class MessageVisibility
	{
    private string m_key;
    /// <summary>
    /// Abort is the default, matching the "no answer" value used by MessageMemory.GetMessageAnswer.
    /// </summary>
    private DialogResult m_previousAnswer = DialogResult.Abort;
    /// <summary>
    /// A new instance is shown by default. Only an instance with ShowMessage false is treated as
    /// silent.
    /// </summary>
    private bool m_showMessage = true;

    /// <summary>
    /// Default constructor
    /// </summary>
    public MessageVisibility()
    {}
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="previousAnswer">The previousAnswer.</param>
    /// <param name="showMessage">If true the message key will be shown.</param>
    public MessageVisibility(string key, DialogResult previousAnswer, bool showMessage)
    {
      m_key = key;
      m_previousAnswer = previousAnswer;
      m_showMessage = showMessage;
    }

    public string Key
    {
      get { return m_key; }
      set { m_key = value; }
    }
    public DialogResult PreviousAnswer
    {
      get { return m_previousAnswer; }
      set { m_previousAnswer = value; }
    }
    public bool ShowMessage
    {
      get { return m_showMessage; }
      set { m_showMessage = value; }
    }
	}
}
