namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Positions of the GOOSE application properties that ChangeGooseApplicationProperty changes
	/// (GooseApplicationBase.ChangeProperty).
	/// </summary>
	public sealed class CBS_IEC61850Conf
	{
		private CBS_IEC61850Conf()
		{
		}

		public sealed class PropertyName
		{
			public const int Name = 0;
			public const int Description = 1;
			public const int Text = 3;

			private PropertyName()
			{
			}
		}
	}
}
