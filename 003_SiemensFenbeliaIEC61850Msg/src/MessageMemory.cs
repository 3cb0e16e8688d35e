using System;
using System.Windows.Forms;
using System.Collections;

namespace Siemens.Fenbelia.IEC61850Msg
{
	/// <summary>
	/// Memento support according to the Memento Design Pattern (like a 'CommandStack')
	/// The members allow to load and save details.
	/// It is recommanded to implement the singleton pattern.
  /// The internal hashtable contains the answers to the questions registered in 'AllowedKeyButtons'.
	/// </summary>
	public class MessageMemory
	{
    private Hashtable m_messageVisibilities = new Hashtable();
    private static Hashtable s_allowedKeysButtons;

    /// <summary>
    /// All message box questions which should be silent have to registered in this Hashtable.
    /// This is an application data. It can't be changed from outside.
    /// </summary>
    public static Hashtable AllowedKeyButtons
    {
      get
      {
        return s_allowedKeysButtons;
      }
    }

    /// <summary>
    /// The whitelist is created before Instance, and all entries are added in this static
    /// constructor, before any member can be used.
    /// </summary>
    static MessageMemory()
    {
      s_allowedKeysButtons = new Hashtable();
      Instance = new MessageMemory();

      // Each entry maps a question key to the answers it allows. SetMessageSilent checks only that
      // the key is listed, not the answer given.
      s_allowedKeysButtons.Add("SipUpdate", new DialogResult[] { DialogResult.OK });
      s_allowedKeysButtons.Add("BufferedReportingModuleFW", new DialogResult[] { DialogResult.OK });
      s_allowedKeysButtons.Add("ConnectedAP.SelectedClockmasterIsFirst", new DialogResult[] {DialogResult.OK});
      s_allowedKeysButtons.Add("ConnectedAP.SelectedClockmasterIsSecond", new DialogResult[] {DialogResult.OK});
      s_allowedKeysButtons.Add("ConnectedAP.ClockmasterDeletedFirst", new DialogResult[] {DialogResult.OK});
      s_allowedKeysButtons.Add("ConnectedAP.ClockmasterDeletedSecond", new DialogResult[] {DialogResult.OK});
      s_allowedKeysButtons.Add("SclExpert.MulticastAddrNotUnique", new DialogResult[] {DialogResult.No});
      s_allowedKeysButtons.Add("RangierungFasGooseApplicationSiemens.MACChangeOnCouplingON", new DialogResult[] { DialogResult.No });
    }

    #region IMementoSupport Members

    /// <returns>All message visibility settings as a Hashtable</returns>
    public object GetMementoObject()
    {
      // Returns the live table, not a copy, so changes made by the caller affect this memory.
      return m_messageVisibilities;
    }

    /// <param name="obj">All message visibility settings as a Hashtable</param>
    public void SetMementoObject(object obj)
    {
      // Any object that is not a Hashtable makes the memory null at line 220. After that,
      // IsSilent, GetMessageAnswer and SetMessageSilent throw a NullReferenceException.
      Hashtable mementoString = obj as Hashtable;
      if(mementoString != null)
      {
        m_messageVisibilities = mementoString;
        return;
      }

      m_messageVisibilities = obj as Hashtable;
    }


    public void SetMessageSilent(string key, DialogResult answer)
    {
      if ((key == null) || ((key != null) && (key.Length == 0))) 
      {
        return;
      }

      // A key that is not on the whitelist is ignored silently, so it can never become silent.
      if(!s_allowedKeysButtons.Contains(key))
      {
        return;
      }

      if(!m_messageVisibilities.ContainsKey(key))
      {
        // The stored entry always has ShowMessage false, so storing an answer also makes IsSilent
        // true for that key.
        m_messageVisibilities.Add(key, new MessageVisibility(key, answer, false));
      }
      else
      {
        m_messageVisibilities[key] = new MessageVisibility(key, answer, false);
      }
    }

    public bool IsSilent(string key)
    {
      if ((key == null) || ((key != null) && (key.Length == 0)))
      {
        return false;
      }

      if (m_messageVisibilities.ContainsKey(key))
      {
        MessageVisibility message = m_messageVisibilities[key] as MessageVisibility;
        // An entry whose value is not a MessageVisibility, for example one from a restored
        // memento, counts as not silent.
        if (message == null)
        {
          return false;
        }
        return message.ShowMessage == false;
      }

      return false;
    }
    
    public DialogResult GetMessageAnswer(string key)
    {
      if ((key == null) || ((key != null) && (key.Length == 0)))
      {
        // Abort means no stored answer, for an empty key, a missing key or an entry of the wrong
        // type.
        return DialogResult.Abort;
      }

      if (m_messageVisibilities.ContainsKey(key))
      {
        MessageVisibility message = m_messageVisibilities[key] as MessageVisibility;
        if (message == null)
        {
          return DialogResult.Abort;
        }
        return message.PreviousAnswer;
      }

      return DialogResult.Abort;
    }


    #endregion

    #region ICommandGroup Members

    public static readonly MessageMemory Instance;

    #endregion
  }
}
