/*
 * Offers a fixed list of conducting-equipment type labels as the suggested values for a string
 * property shown in a TypeDescriptor-driven editor such as a property grid. Conversion to and from
 * string is inherited unchanged. Because exclusivity is not overridden, the inherited default lets
 * users type text outside the list.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf;
using System.Resources;


namespace Siemens.Fenbelia.IEC61850Conf

{
    public class ConductingEquipmentTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes editors call GetStandardValues to fill the drop-down.
            return true;
        }
        
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Each label except "Other" ends with its three-letter code in parentheses; a new
            // array is built on every call.
            return new TypeConverter.StandardValuesCollection(new string[]      
            {
            "Circuit breaker (CBR)",
            "Disconnector (DIS)",
            "Voltage transformer (VTR)",
            "Current transformer (CTR)",
            "Generator (GEN)",   
            "Capacitor bank (CAP)",  
            "Reactor (REA)",  
            "Converter (CON)",  
            "Motor (MOT)",  
            "Earth fault neutralizer (Peterson coil) (EFN)",   
            "Power shunt (PSH)",   
            "Battery (BAT)",  
            "Bushing (BSH)",   
            "Power Cable (CAB)",   
            "Gas insulated line (GIL)",   
            "Power overhead line/Line segment (LIN)",   
            "Rotating reactive component (RRC)",   
            "Surge arrestor (SAR)",   
            "Thyristor controlled frequency converter (TCF)",   
            "Thyristor controlled reactive component (TCR)",   
            "Infeeding line (IFL)",  
            "Other",
            });
        }
    }
}
