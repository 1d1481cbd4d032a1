namespace ObvaVex.Targeting
{
  public static class FormatRegularExpression
  {
    /// <summary>
    /// CHAR format with Apex: 'A'
    /// </summary>
    public const string RegularCharAsciiWithApex = @"^'.'$";

    /// <summary>
    /// CHAR format with Dollar: $A5
    /// </summary>
    public const string RegularCharAsciiDollar = @"^[$][A-Za-z0-9]{2}$";

    /// <summary>
    /// CHAR format with Dollar with Apex: '$A5'
    /// </summary>
    public const string RegularCharAsciiDollarWithApex = @"^'[$][A-Za-z0-9]{2}'$";

    /// <summary>
    /// WCHAR format with Apex: "A"
    /// </summary>
    public const string RegularCharUnicodeWithApex = @"^"".""$";

    /// <summary>
    /// WCHAR format with Dollar: $0041
    /// </summary>
    public const string RegularCharUnicodeDollar = @"^[$][A-Za-z0-9]{4}$";

    /// <summary>
    /// WCHAR format with Dollar: "$0041"
    /// </summary>
    public const string RegularCharUnicodeDollarWithApex = @"^""[$][A-Za-z0-9]{4}""$";

    /// <summary>
    /// INT regular exppression like 16#F6
    /// </summary>
    public const string RegularValueToBase = @"^{0}#[0-9a-fA-F]+$";
  }
}
