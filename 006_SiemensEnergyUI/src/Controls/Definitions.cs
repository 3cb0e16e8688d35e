/*
 * Holds string constants that other code can share as fixed keys: the Category ones for category
 * entries and the Row ones for row entries. Because they are const, each assembly that references
 * them compiles the literal value in, so changing a value means rebuilding those assemblies to
 * keep them in agreement.
 */
namespace Siemens.Energy.UI.Controls
{
    public class Definitions
    {
        public const string CategoryHelp = "categoryHelp";
        public const string CategoryName = "categoryText";
        public const string CategoryPosition = "categoryPosition";
        public const string RowAdditionalData = "additionalData";
        public const string RowAvailValues = "availableValuesText";
        public const string RowControlType = "controlTypeName";
        /// <summary>
        /// RowError holds "attributeValue", which is not the same as RowValue's
        /// "attributeValueText", so the two keys stay distinct.
        /// </summary>
        public const string RowError = "attributeValue";
        public const string RowHelp = "visibleNameHelp";
        public const string RowName = "visibleNameText";
        public const string RowPosition = "visibleNamePosition";
        public const string RowReadonly = "readOnly";
        public const string RowResourceId = "resourceId";
        public const string RowResourceName = "resourceName";
        public const string RowResourceTypeId = "resourceTypeId";
        public const string RowResourceTypeName = "resourceTypeName";
        public const string RowResourceValue = "resourceValue";
        public const string RowValue = "attributeValueText";
        public const string RowValueLength = "attributeValueLength";
        public const string RowVisible = "visible";
    }
}
