/*
 * Dictionary mapping each EATaskcard to an int height, adding no members of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.UI.Controls;

namespace Siemens.Energy.Common {
    internal class EATaskcardHeights : Dictionary<EATaskcard, int> {
        public EATaskcardHeights() {
        }
    }
}
