using System;
using System.Windows.Forms;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// This class is a little helper C# code to simplify the .NSG Code.
    /// 
    /// date: 2008.09.22
    /// </summary>
    public class FacadeHelper
    {
        /// <summary>
        /// The private constructor means the class is only used through its static members.
        /// </summary>
        private FacadeHelper() //a simple class: no instance
        {
        }

        ///<summary>
        ///Checks if a string is valid according to the max number of chars and a certain char PipeSymbol (|) 
        ///and the amount of maxchar is 1024
        ///</summary>
        ///<returns>A string that is valid according to the max number of chars and a certain char PipeSymbol (|) </returns>
        ///<remarks>
        /// Day/Doy of Creation  : 2008.09.22
        /// </remarks>
        public static string CheckString(string original)
        {
            // original must not be null. Both flags are taken from the text as typed, once, and
            // choose the warning; the length is checked again before the text is cut.
            bool _isMaxNumChars = original.Length > 1024;
            bool _isInvalidChar = original.IndexOf("|") != -1;

            // The three conditions exclude one another, so at most one warning is shown. Each one
            // passes the limit and/or the pipe as arguments for its message.
            if (_isMaxNumChars && _isInvalidChar)
            {
                MessageBox.Show("ChangeProperty.MaxCharReachedAndInvalidChar",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    1024.ToString(), "|");
            }

            if (_isMaxNumChars && !_isInvalidChar)
            {
                MessageBox.Show("ChangeProperty.MaxCharReached",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    1024.ToString());
            }

            if (!_isMaxNumChars && _isInvalidChar)
            {
                MessageBox.Show("ChangeProperty.InvalidCharInText",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    "|");
            }

            // Replace removes every pipe in the text, not only the first one.
            if (_isInvalidChar)
                original = original.Replace("|", "");

            if (original.Length > 1024)
                original = original.Substring(0, 1024);

            return original;
        }
    }
    // end of class
}
