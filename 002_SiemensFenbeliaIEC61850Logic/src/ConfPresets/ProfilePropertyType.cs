namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
	/// <summary>
	/// Values of GOOSEProfile.PropertyType: the one setting a profile change applies
	/// (numbered as ParameterValidator.PropertyTypeInfo; 8 applies all of them).
	/// </summary>
	public sealed class ProfilePropertyType
	{
		public const int MinTime = (int)ParameterValidator.PropertyTypeInfo.MinTime;
		public const int MaxTime = (int)ParameterValidator.PropertyTypeInfo.MaxTime;
		public const int VLANId = (int)ParameterValidator.PropertyTypeInfo.VlanId;
		public const int VLANPriority = (int)ParameterValidator.PropertyTypeInfo.VlanPrio;

		private ProfilePropertyType()
		{
		}
	}
}
