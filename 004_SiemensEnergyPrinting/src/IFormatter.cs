namespace Siemens.Energy.Printing
{
    /// <summary>
    /// Common base for output formatters that use shared style and culture settings.
    /// </summary>
    public interface IFormatter
    {
        string Text { get; }
        string Name { get; }
        string CurrentUICultureName { get; set; }
        IStyleSettings StyleSettings { get; set; }
    }
}
