/*
 * The kind of text an input dialog asks for, which picks its keyboard and checks.
 */
namespace ObvaVex.Components.Services
{
    public enum DialogInputType
    {
        Text,
        SingleLine,
        NotEmptyText,
        Email,
        Password,
        Numeric,
        DecimalNumeric,
        Telephone,
        Custom,
    }
}
