using System;
using System.Globalization;
using System.Collections;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
  {
    /// <summary>
    /// Creates timestamps for history calculations...
    /// </summary>
  public class TimeStamp: IComparer
    {
    /// <summary>
    /// Day first, then month, then a two-digit year, so the strings do not sort by time as text;
    /// compare them with Compare. Example: 5 Mar 2024 14:07:09.123 becomes "050324140709123".
    /// </summary>
    private const string TimeStampFormat = "ddMMyyHHmmssfff";


	public TimeStamp()
	{
	}


    /// <summary>
    /// Creates the timestamp.
    /// </summary>
    /// <returns></returns>
    public static string CreateTimestamp()
      {
      DateTime dt = System.DateTime.Now;
      // The invariant culture keeps the digits the same on every system locale.
      string timestamp = dt.ToString(TimeStampFormat, CultureInfo.InvariantCulture);
      return timestamp;
      }


    #region IComparer Members


    /// <summary>
    /// Compares the specified timestamps.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    public int Compare(object x, object y)
      {
      string helper1 = x as string;
      string helper2 = y as string;
      DateTime dt1 = DateTime.MinValue;
      DateTime dt2 = DateTime.MinValue;

      // convert to Datetime for easier compare
      if (helper1 != null)
        {
        try
          {
          // A null, non-string or unparsable value is treated as DateTime.MinValue, so it sorts
          // before every valid timestamp and two such values compare equal.
          dt1 = DateTime.ParseExact(helper1, TimeStamp.TimeStampFormat, CultureInfo.InvariantCulture,DateTimeStyles.NoCurrentDateDefault);
          }
        catch
          {
          // nothing to do, return minvalue
          }
        }

      // convert to Datetime for easier compare
      if (helper2 != null)
        {
        try
          {
          dt2 = DateTime.ParseExact(helper2, TimeStamp.TimeStampFormat, CultureInfo.InvariantCulture,DateTimeStyles.NoCurrentDateDefault);
          }
        catch
          {
          // nothing to do, return minvalue
          }
        }

      // return compare
      return dt1.CompareTo(dt2);
      }

    #endregion
    }
  }
