using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
	/// <summary>
	/// ParameterValidator stellt Methoden zum Überprüfen von KB-Property-
	/// Parameterwerten bereit.
	/// </summary>
	public class ParameterValidator
	{
		/// <summary>
		/// Defines the PropertyType needed for min/max-values
		/// </summary>
		public enum PropertyTypeInfo
		{
			None,
			MinTime,
			MaxTime,
			VlanId,
			VlanPrio,
			ConfRev,
			MacAddr,
			APPId,
			AllProperties
		};

		/// <summary>
		/// Verhindert das Erstellen von ParameterValidator-Objekten, da keine Instanzvariablen benötigt werden.
		/// </summary>
		private ParameterValidator()
		{
		}

		/// <summary>
		/// Diese Methode Überprüft den Wert für MinTime anhand der Conf-Preset-Vorgaben.
		/// </summary>
		/// <param name="time">Der MinTime-Wert.</param>
		/// <param name="maxTime">Der aktuelle MaxTime-Wert um die Prüfung mehr als einmal zu verwenden.</param>
		public static bool IsMinTimeValid(int time, int maxTime)
		{
			int minVal = 0;
			int maxVal = 0;

			//get min/max-values
			GetMinMaxValues(out minVal, out maxVal, ConfPresets.ParameterValidator.PropertyTypeInfo.MinTime);

			// Valid only inside the preset range and strictly below the current MaxTime; with no
			// preset both limits are 0, so only 0 passes the range check.
			if (time < minVal || time >= maxTime || time > maxVal)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Diese Methode Überprüft den Wert für MaxTime anhand der Conf-Preset-Vorgaben.
		/// </summary>
		/// <param name="time">Der MaxTime-Wert.</param>
		/// <param name="minTime">Der aktuelle MinTime-Wert um die Prüfung mehr als einmal zu verwenden.</param>
		public static bool IsMaxTimeValid(int time, int minTime)
		{
			int minVal = 0;
			int maxVal = 0;
			//get min/max-values
			GetMinMaxValues(out minVal, out maxVal, ConfPresets.ParameterValidator.PropertyTypeInfo.MaxTime);
			
			// Must lie inside the preset range and be strictly greater than the current MinTime,
			// so MinTime and MaxTime can never be equal.
			if (time < minVal || time <= minTime || time > maxVal)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Diese Methode Überprüft den Wert für den VLAN-Priotity anhand der Conf-Preset-Vorgaben.
		/// </summary>
		/// <param name="prioStr">Der Wert der Priotiy wie er aus der Datei kommt, also potentiell auch ungültig.</param>
		/// <param name="prio">Der Priortity-Wert mit Datentyp.</param>
		public static bool IsVLANPriorityValid(string prioStr, int prio)
		{
			//check leading digit
			Match match = Regex.Match(prioStr, "^[0-9]{1}");
			// Only the first character must be a digit; the range check then uses the already
			// parsed prio, not the string.
			if (!match.Success)
				return false;

			int minVal = 0;
			int maxVal = 0;
			//get min/max-values
			GetMinMaxValues(out minVal, out maxVal, ConfPresets.ParameterValidator.PropertyTypeInfo.VlanPrio);
			if (prio < minVal || prio > maxVal)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Diese Methode Überprüft den Wert für die VLAN-ID anhand der Conf-Preset-Vorgaben.
		/// </summary>
		/// <param name="vlanId">Der VLAN-ID-Wert.</param>
		public static bool IsVLANIdValid(string vlanId)
		{
			if (vlanId == null)
				return false;
				//check length
			else if (vlanId.Length > 3)
				return false;

			int minVal = 0;
			int maxVal = 0;
			//get min/max-values
			GetMinMaxValues(out minVal, out maxVal, ConfPresets.ParameterValidator.PropertyTypeInfo.VlanId);

			// An empty value or characters that are not hex digits make the value invalid.
			int idConv;
			try
			{
				idConv = Convert.ToInt32(vlanId, 16);
			}
			catch (FormatException)
			{
				return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
			
			if (idConv < minVal || idConv > maxVal)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Diese Methode Überprüft den Wert für den ConfRev anhand der Conf-Preset-Vorgaben.
		/// </summary>
		/// <param name="confRev">Der ConfRev-Wert.</param>
		/// <param name="minConfRev">Die minimale ConfRev in der gegebenen Configuration.</param>
		/// <param name="maxConfRev">Die maximale ConfRev in der gegebenen Configuration.</param>
		public static bool IsConfRevValid(int confRev, out int minConfRev, out int maxConfRev)
		{
			//get min/max-values
			minConfRev = 0;
			maxConfRev = 0;
			// The bounds are passed out as well, so the caller can report the allowed range.
			GetMinMaxValues(out minConfRev, out maxConfRev, ConfPresets.ParameterValidator.PropertyTypeInfo.ConfRev);

			if (confRev < minConfRev || confRev > maxConfRev)
				return false;
			else
				return true;
		}
		/// <summary>
		/// Diese Funktion liest des aus der Datei ConfPreset die min/max-Werte die der angegebene Property-Parameter haben darf.
		/// </summary>
		/// <param name="minVal">Der minimale Wert laut ConfPreset-Datei.</param>
		/// <param name="maxVal">Der maximale Wert laut ConfPreset-Datei.</param>
		/// <param name="typeInfo">Der Property-Parameter für den die min/max Werte aus der ConfPreset.xml-Datei gelesen werden sollen.</param>
		private static void GetMinMaxValues(out int minVal, out int maxVal, ParameterValidator.PropertyTypeInfo typeInfo)
		{
			// Zero is the default for both limits when the GOOSE preset is missing and for
			// MacAddr, which sets no limits.
			minVal = 0;
			maxVal = 0;

			int typeInfoInt = Convert.ToInt32(typeInfo, CultureInfo.InvariantCulture);

			// Weil Events auch in anderen Anwendungen ausgeliefert werden, müssen hier 
			// alle Eigenschaften auf 0 gesetzt werden.
			if (ConfPresetManager.Instance != null &&
				ConfPresetManager.Instance.Preset != null &&
				ConfPresetManager.Instance.Preset.CommunicationPresets != null &&
				ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset != null)
			{
				// AllProperties and None match no case and keep the 0..0 range.
				switch (typeInfoInt)
				{
					case (int)PropertyTypeInfo.MinTime:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MinTimeMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MinTimeMax;
						break;
					case (int)PropertyTypeInfo.MaxTime:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MaxTimeMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MaxTimeMax;
						break;
					case (int)PropertyTypeInfo.VlanId:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.VlanIdMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.VlanIdMax;
						break;
					case (int)PropertyTypeInfo.VlanPrio:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.VlanPrioMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.VlanPrioMax;
						break;
					case (int)PropertyTypeInfo.MacAddr:
						break;
					case (int)PropertyTypeInfo.ConfRev:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.ConfRevMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.ConfRevMax;
						break;
					case (int)PropertyTypeInfo.APPId:
						minVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMin;
						maxVal = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMax;
						break;
				}
			}
		}
	}
}
