using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Siemens.Fenbelia.IEC61850Msg
{
	/// <summary>
	/// Summary description for MessageTable.
	/// </summary>
	public sealed class MessageTable 
	{
    /// <summary>
    /// Message texts, titles and help texts are looked up under the key suffixes ".Text", ".Title"
    /// and ".Help" in this one resource set.
    /// </summary>
    private static ResourceManager s_ResMgr  = new ResourceManager("Siemens.Fenbelia.IEC61850Msg.MessageTable",  Assembly.GetExecutingAssembly());
    /// <summary>
    /// List headers come from a separate resource set and are looked up under the bare key, with no
    /// suffix.
    /// </summary>
    private static ResourceManager s_ResTLVC = new ResourceManager("Siemens.Fenbelia.IEC61850Msg.TreeListViewHeaders",  Assembly.GetExecutingAssembly());
    /// <summary>
    /// Fixed culture for GetTextEnUS, so that text comes out in US English whatever the UI culture
    /// is.
    /// </summary>
    private static CultureInfo s_USEnglishCultureInfo = new CultureInfo("en-US");
    /// <summary>
    /// Shared by every call, so two threads calling GetText at once can overwrite each other's
    /// result before it is returned.
    /// </summary>
    private static string s_text = null;
    private static string s_title = null;
    private static string s_help = null;

    private MessageTable()
    {
    }

    /// <summary>
    /// GetText returns the localized text and localized strings in the intended position from the resource file.
    /// resKey is the resource key which depends on the ref/assembly file the resource file is located. E.g.
    /// the effective resKey in the resource file located in ProtClib has the prefix ProtClib.messageCode.
    /// Resource texts can contain placeholders like {0}, {1} ... which are successively replaced by args. Therefore
    /// optional arguments are effective in incrementing order of the placeholders, i.e. countable objects.
    /// </summary>
    /// <param name="resKey"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string GetText(string resKey, params object[] args)
    {
      // A missing key gives null here, and an empty string is returned instead, so callers never
      // get null.
      s_text = s_ResMgr.GetString(resKey + ".Text");
      if (s_text == null)
      {
        s_text = string.Empty;
      }
      else
      {
        if ((args != null) && (args.Length > 0))
        {
          // Formatting is skipped when no args are given, so a text with literal braces can still
          // be returned as it stands. With args, a placeholder index past the end of args makes
          // string.Format throw a FormatException.
          s_text = string.Format(CultureInfo.InvariantCulture, s_text, args);
        }
        // Resource texts hold the two characters backslash and n as a line-break marker. For
        // example "Line1\nLine2" becomes "Line1", CR LF, "Line2". This runs after formatting, so
        // it also affects a "\n" that came in through args.
        s_text = s_text.Replace("\\n", "\r\n");
      }
      return s_text;
    }

    /// <summary>
    /// GetText returns the localized text and localized strings in the intended position from the resource file.
    /// resKey is the resource key which depends on the ref/assembly file the resource file is located. E.g.
    /// the effective resKey in the resource file located in ProtClib has the prefix ProtClib.messageCode.
    /// Resource texts can contain placeholders like {0}, {1} ... which are successively replaced by args. Therefore
    /// optional arguments are effective in incrementing order of the placeholders, i.e. countable objects.
    /// </summary>
    /// <param name="resKey"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string GetTextEnUS(string resKey, params object[] args)
    {
      // Same as GetText, but the lookup is forced to en-US instead of the current UI culture.
      s_text = s_ResMgr.GetString(resKey + ".Text", s_USEnglishCultureInfo);
      if(s_text == null)
      {
        s_text = string.Empty;
      }
      else
      {
        if ((args != null) && (args.Length > 0))
        {
          s_text = string.Format(CultureInfo.InvariantCulture, s_text, args);
        }
        s_text = s_text.Replace("\\n", "\r\n");
      }
      return s_text;
    }

    /// <summary>
    /// GetTitle returns the localized text and localized strings in the intended position from the resource file.
    /// resKey is the resource key which depends on the ref/assembly file the resource file is located. E.g.
    /// the effective resKey in the resource file located in ProtClib has the prefix ProtClib.messageCode.
    /// Resource texts can contain placeholders like {0}, {1} ... which are successively replaced by args. Therefore
    /// optional arguments are effective in incrementing order of the placeholders, i.e. countable objects.
    /// 
    /// If you want to replace a title defined by GetTitle(string resKey) simply use the message.Message property by GetText(string resKey, params object[] args).
    /// 
    /// </summary>
    /// <param name="resKey"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string GetTitle(string resKey, params object[] args)
    {
      // Uses the ".Title" suffix. The empty, format and line-break rules are the same as in
      // GetText.
      s_title = s_ResMgr.GetString(resKey + ".Title");
      if (s_title == null)
      {
        s_title = string.Empty;
      }
      else
      {
        if ((args != null) && (args.Length > 0))
        {
          s_title = string.Format(CultureInfo.InvariantCulture, s_title, args);
        }
        s_title = s_title.Replace("\\n", "\r\n");
      }
      return s_title;
    }

    /// <summary>
    /// GetHelp returns the localized text and localized strings in the intended position from the resource file.
    /// resKey is the resource key which depends on the ref/assembly file the resource file is located. E.g.
    /// the effective resKey in the resource file located in ProtClib has the prefix ProtClib.messageCode.
    /// Resource texts can contain placeholders like {0}, {1} ... which are successively replaced by args. Therefore
    /// optional arguments are effective in incrementing order of the placeholders, i.e. countable objects.
    /// </summary>
    /// <param name="resKey"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string GetHelp(string resKey, params object[] args)
    {
      // Uses the ".Help" suffix. The empty, format and line-break rules are the same as in
      // GetText.
      s_help = s_ResMgr.GetString(resKey + ".Help");
      if (s_help == null)
      {
        s_help = string.Empty;
      }
      else
      {
        if ((args != null) && (args.Length > 0))
        {
          s_help = string.Format(CultureInfo.InvariantCulture, s_help, args);
        }
        s_help = s_help.Replace("\\n", "\r\n");
      }
      return s_help;
    }


    /// <summary>
    /// Returns the header of an TreeListView.
    /// </summary>
    /// <param name="resKey">Resource key for the header identification.</param>
    public static string GetTLVHeader(string resKey)
    {
      // No formatting or line-break replacement is done here. A missing key gives an empty string.
      string header = s_ResTLVC.GetString(resKey);
      if (header == null)
        header = string.Empty;
      return header;
    }
	}
}
