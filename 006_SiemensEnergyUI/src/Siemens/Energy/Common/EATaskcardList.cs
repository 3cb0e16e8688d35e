/*
 * A list of EATaskcard items that starts empty or is filled from an existing sequence.
 */
using System.Collections.Generic;
using Siemens.Energy.UI.Controls;

namespace Siemens.Energy.Common
{
    public class EATaskcardList : List<EATaskcard>
    {
        public EATaskcardList()
            : base()
        {
        }

        public EATaskcardList(IEnumerable<EATaskcard> collection)
        {
            // AddRange copies the items in order and throws ArgumentNullException when the
            // collection is null.
            AddRange(collection);
        }
    }
}
