namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Property positions of GooseApplicationBase.ChangeProperty used by the commands.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Position of the AppId/MAC address coupling flag.
        /// </summary>
        public const int CouplingProperty = 10;
    }
}
