using System;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
  {
  /// <summary>
  /// TextRef Describes an dynamic text reference. i.e. references to
  /// IED, host port or similar that may change. Usually there are no null
  /// values since an pathed reference will not be invalidated by name or value
  /// changes. The only threat is deleting IEDs.
  /// </summary>
  public class TextRef : IComparable
    {
      // This is the seperator in a text Path. It is common for most types of
      // references, with a few additional keywords/text field per reference
      // type.
    public const string Separator ="/";
    /// <summary>
    /// Marks the reference as source or target; it is set only by the constructor and never takes
    /// part in ToString, Equals, CompareTo or GetHashCode.
    /// </summary>
    private bool m_IsSource = true;

      // This is the core part of the reference. Every reference needs every
      // field
    private string m_Ied = String.Empty;
    private string m_Ap = String.Empty;
    private string m_LDevice = String.Empty;
    private string m_Ln = String.Empty;
    private string m_Do = String.Empty;
    private string m_Da = String.Empty;

    /// <summary>
    /// This shared instance is mutable through its setters, so a change made through TextRef.Empty
    /// is seen by every user of it.
    /// </summary>
    public static TextRef Empty = new TextRef(true);

      // Constructor.
    public TextRef(bool isSource)
      {
      this.m_IsSource = isSource;
      }

    #region Path Methods
    /// <summary>
    /// Gets that full path as string.
    /// </summary>
    /// <returns>A String describing the reference</returns>
    public override string ToString()
      {
      // All six parts are always joined, so empty parts still leave their separators, e.g. IED "A"
      // and LN "L" alone give "A///L//".
      string retVal= m_Ied + Separator + m_Ap + Separator + m_LDevice + Separator
        + m_Ln + Separator + m_Do + Separator + m_Da;
      return retVal;
      }

    /// <summary>
    /// Returns the part of the reference up to the Do part, without the Da part.
    /// </summary>
    /// <returns>A String describing the reference up to the Do part</returns>
    public string DoPath()
      {
      // The Da part is never included; the Do part is appended only when it is not empty, so no
      // trailing separator appears.
      string retVal= m_Ied + Separator + m_Ap + Separator + m_LDevice + Separator + m_Ln;
      
      if (m_Do != String.Empty) // if we got a Do, add it.
          retVal += Separator + m_Do;

      return retVal;
      }

      /// <summary>
      /// Returns the part of the reference up to the Do part, 
      /// without SDO (i.e. DO.SDO combination with chained information ahead
      /// the first point between DO and SDO name reported in DO, see IEC61850-1,
      /// rep. 8.4
      /// </summary>
      /// <returns>A String describing the reference up to the Do part without SDO</returns>
    public string DoPathWithoutSdo()
      {
      string retVal = m_Ied + Separator + m_Ap + Separator + m_LDevice + Separator
      + m_Ln;

      // The Do part is cut at its first dot, so "Pos.stVal" gives "Pos" and a Do without a dot is
      // appended whole.
      if (m_Do != String.Empty) // if we got a Do, add it.
        {
        // check if we got a SDO part
        int index = m_Do.IndexOf(".");

        // if we got the index.
        if (index > -1)
          {
          retVal += Separator + m_Do.Substring(0, index);
          }
        else
          {
          retVal += Separator + m_Do;
          }
        }

      return retVal;
      }

    #endregion

    #region Accessors

      /// <summary>
      /// Gets or sets the IED.
      /// </summary>
      /// <value>The IED.</value>
    public string IED
      {
      get
        {
        return this.m_Ied;
        }
      set
        {
        this.m_Ied = value;
        }
      }

      /// <summary>
      /// Gets or sets the ap.
      /// </summary>
      /// <value>The ap.</value>
    public string AP
      {
      get
        {
        return this.m_Ap;
        }
      set
        {
        this.m_Ap = value;
        }
      }

      /// <summary>
      /// Gets or sets the l device.
      /// </summary>
      /// <value>The l device.</value>
    public string LDevice
      {
      get
        {
        return this.m_LDevice;
        }
      set
        {
        this.m_LDevice = value;
        }
      }

      /// <summary>
      /// Gets or sets the l N.
      /// </summary>
      /// <value>The l N.</value>
    public string LN
      {
      get
        {
        return this.m_Ln;
        }
      set
        {
        this.m_Ln = value;
        }
      }

      /// <summary>
      /// Gets or sets the DO.
      /// </summary>
      /// <value>The DO.</value>
    public string DO
      {
      get
        {
        return this.m_Do;
        }
      set
        {
        this.m_Do = value;
        }
      }

      /// <summary>
      /// Gets or sets the DA.
      /// </summary>
      /// <value>The DA.</value>
    public string DA
      {
      get
        {
        return this.m_Da;
        }
      set
        {
        this.m_Da = value;
        }
      }
    #endregion


    #region Common ComparerMethods
      /// <summary>
      /// Determines whether the specified <see cref="TextRef"/> is equal to 
      /// this instance.
      /// </summary>
      /// <param name="textRef">The object to compare with this instance.</param>
      /// <returns>
      /// 	<c>true</c> if the specified <see cref="TextRef"/> is equal
      /// to this instance; otherwise, <c>false</c>.
      /// </returns>
    public override bool Equals(object textRef)
      {
      TextRef rhsTextRef = textRef as TextRef;
      if (rhsTextRef == null)
        return false;

      // Equality compares all six parts; GetHashCode hashes the joined path, so two equal
      // references always get the same hash.
      return ((this.m_Ied == rhsTextRef.IED) && (this.m_Ap == rhsTextRef.AP) 
            && (this.m_LDevice == rhsTextRef.LDevice) && (this.m_Ln == rhsTextRef.LN)
            && (this.m_Do == rhsTextRef.DO)
            && (this.m_Da == rhsTextRef.DA));
      }

      /// <summary>
      /// Compares the current instance with another object of the same type.
      /// 
      /// Consider this:
      /// compares this with referenced object.
      /// negative return value: this comes before referenced object.
      /// zero: this is the same as the referenced object.
      /// positive value: this comes after the referenced object.
      /// </summary>
      /// <param name="textRef">The referenced object.</param>
      /// <returns>A 32-bit signed integer that indicates the relative order of 
      /// the comparands.</returns>
    public int CompareTo(object textRef)
      {
      TextRef rhsTextRef = textRef as TextRef;
      // Comparing against null or any other type throws instead of ordering it.
      if (rhsTextRef == null)
        {
        throw new ArgumentException();
        }
      
      // Ordering goes part by part in the order IED, AP, LDevice, LN, DO, DA, and the first part
      // that differs decides the result; string.CompareTo is culture sensitive.
      int ret = this.m_Ied.CompareTo(rhsTextRef.IED);
      
      if (ret != 0)
        {
        return ret;
        }
      else
        {
        ret = this.m_Ap.CompareTo(rhsTextRef.AP);
        
        if (ret != 0)
          {
          return ret;
          }
        else
          {
          ret = this.m_LDevice.CompareTo(rhsTextRef.LDevice);
          
          if (ret != 0)
            {
            return ret;
            }
          else
            {
            ret = this.m_Ln.CompareTo(rhsTextRef.LN);
            if (ret != 0)
              {
              return ret;
              }

            ret = this.m_Do.CompareTo(rhsTextRef.DO);
            
            if (ret != 0)
              {
              return ret;
              }
            else
              {
              return this.m_Da.CompareTo(rhsTextRef.DA);
              }
            }
          }
        }
      }

      /// <summary>
      /// Serves as a hash function for a particular type.
      /// </summary>
      /// <returns>
      /// A hash code for the current <see cref="T:System.Object"></see>.
      /// </returns>
    public override int GetHashCode()
      {
      // Built from ToString, so the hash follows any later change to a part; a reference changed
      // while it is a key in a hashtable can no longer be found there.
      return this.ToString().GetHashCode();
      }

    #endregion
    }
  }
