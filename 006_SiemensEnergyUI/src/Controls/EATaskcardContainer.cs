/*
 * A panel that a constructor flag either sets up as a double-buffered container control or strips
 * of both styles; the parameterless form takes the container setting and also stops validation.
 */
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
    #region EATaskcardContainer
    /// <summary>This class is a holder for ...</summary>
    public class EATaskcardContainer : Panel
    {
        #region construction

        /// <summary>c'tor</summary>
        public EATaskcardContainer()
            : this(false)
        {
            // This runs after the chained constructor, so only argument-free instances skip
            // validation; the bool constructor leaves CausesValidation at its default.
            this.CausesValidation = false;
        }

        /// <summary>c'tor</summary>
        public EATaskcardContainer(bool emptyownerpaint)
        {
            if (emptyownerpaint)
            {
                this.SetStyle(ControlStyles.ContainerControl, false);
                this.SetStyle(ControlStyles.DoubleBuffer, false);
            }
            else
            {
                this.SetStyle(ControlStyles.ContainerControl, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
            }
        }
        #endregion construction
    }
    #endregion EATaskcardContainer
}
