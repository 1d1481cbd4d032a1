/*
 * Checks DataTypeConverter round trips from text through ValueUnion and device bytes back to text,
 * its rejection of malformed or out-of-range text, min, max and length limits, and how one
 * ValueUnion shows a stored value through each typed view. The checking methods return null on
 * success and a message otherwise.
 */
using ObvaVex.Targeting;
using Xunit;

namespace Rendarel.Tests.Targeting
{
    public class ValuesTests
    {
        // text → parse → check limits → bytes → back → text, for each kind the code handles
        [Theory]
        [InlineData(DataKind.BOOL, "on", "TRUE")]
        [InlineData(DataKind.SINT, "-128", "-128")]
        [InlineData(DataKind.USINT, "255", "255")]
        [InlineData(DataKind.INT, "-300", "-300")]
        [InlineData(DataKind.UINT, "65535", "65535")]
        [InlineData(DataKind.DINT, "-70000", "-70000")]
        [InlineData(DataKind.UDINT, "4000000000", "4000000000")]
        [InlineData(DataKind.LINT, "-9000000000", "-9000000000")]
        [InlineData(DataKind.ULINT, "18446744073709551615", "18446744073709551615")]
        [InlineData(DataKind.REAL, "12.5", "12.5")]
        [InlineData(DataKind.LREAL, "-0.125", "-0.125")]
        [InlineData(DataKind.TIME, "00:01:00", "60000")]
        [InlineData(DataKind.DATE, "2024-02-29", "2024-02-29")]
        [InlineData(DataKind.CENTURY_DATE, "2024-02-29", "2024-02-29")]
        [InlineData(DataKind.TOD, "13:45:10", "13:45:10")]
        [InlineData(DataKind.DT, "2024-02-29-13:45:10", "2024-02-29-13:45:10")]
        [InlineData(DataKind.TIMESTAMP, "2024-02-29 13:45:10", "2024-02-29-13:45:10")]
        [InlineData(DataKind.STRING, "abc", "abc")]
        [InlineData(DataKind.WSTRING, "àbc", "àbc")]
        [InlineData(DataKind.ENUM, "3", "3")]
        public void TextRoundTripsThroughDeviceMemory(DataKind kind, string text, string expected)
        {
            // Some kinds normalize the text: "on" reads as TRUE, a TIME of one minute formats as
            // 60000 milliseconds, and a TIMESTAMP written with a space comes back in the DT dash
            // form.
            Assert.Null(DataTypeConverter.TryParseValue(text, kind, out ValueUnion value));
            // Null min and max apply no limits; 10 bounds the text length for STRING and WSTRING,
            // well above "abc".
            Assert.Null(DataTypeConverter.ValidateValue(value, kind, null, null, 10));
            // The same 4 goes to ConvertBytes, which takes a bit mask for BOOL (see 0x10 below),
            // so a BOOL is read back through the bit it was written to.
            var bytes = DataTypeConverter.ConvertValue(value, kind, 4);
            var back = DataTypeConverter.ConvertBytes(bytes, kind, 4);
            Assert.Equal(expected, DataTypeConverter.FormatValue(back, kind, null));
            // ToText on the union has to agree with FormatValue for every kind.
            Assert.Equal(expected, back.ToText(kind));
        }

        [Theory]
        [InlineData(DataKind.SINT, "128")]
        [InlineData(DataKind.UINT, "-1")]
        [InlineData(DataKind.BOOL, "maybe")]
        [InlineData(DataKind.REAL, "1e39")]
        [InlineData(DataKind.DATE, "2024-13-01")]
        [InlineData(DataKind.DT, "1969-12-31-23:59:59")]
        [InlineData(DataKind.DATE, "2200-01-01")]
        [InlineData(DataKind.CENTURY_DATE, "1999-12-31")]
        [InlineData(DataKind.ARRAY, "1")]
        public void BadTextIsReported(DataKind kind, string text)
        {
            // Covered: values outside SINT and UINT range, an unknown BOOL word, a REAL beyond
            // float range, month 13, a DT before 1970, a DATE in 2200, a CENTURY_DATE in 1999, and
            // ARRAY, which is not parsed from text.
            Assert.False(string.IsNullOrEmpty(DataTypeConverter.TryParseValue(text, kind, null, out _)));
        }

        [Fact]
        public void LimitsAndCapacityAreChecked()
        {
            DataTypeConverter.TryParseValue("-5", DataKind.INT, out ValueUnion value);
            // -5 is under min 0 and 101 is over max 100; "REF_MIN" and "" are not taken as numeric
            // limits, so -5 passes there.
            Assert.NotNull(DataTypeConverter.ValidateValue(value, DataKind.INT, "0", "100", 0));
            Assert.NotNull(DataTypeConverter.ValidateValue(new ValueUnion(101L), DataKind.INT, "0", "100", 0));
            Assert.Null(DataTypeConverter.ValidateValue(value, DataKind.INT, "REF_MIN", "", 0));
            // REAL limits work the same way, with 0.2 under 0.5; "abcdef" has 6 characters against
            // a capacity of 5.
            Assert.NotNull(DataTypeConverter.ValidateValue(new ValueUnion(0.2f), DataKind.REAL, "0.5", null, 0));
            Assert.NotNull(DataTypeConverter.ValidateValue(new ValueUnion("abcdef"), DataKind.STRING, null, null, 5));
        }

        [Fact]
        public void UnionFillsEveryViewAndBitsAreMasked()
        {
            // -1 sets every bit, so the 8-bit unsigned view reads 255 and the 16-bit view reads
            // -1.
            var value = new ValueUnion(-1L);
            Assert.Equal((byte)255, value.USINT);
            Assert.Equal(-1, value.INT);
            // The double constructor stores 3.75 so that the float view reads 3.75, rather than
            // the double's raw bits taken as a float.
            Assert.Equal(3.75f, new ValueUnion(3.75).REAL);
            // The third argument 0x10 masks the byte: 0x10 reads true, and 0xEF, every bit but
            // that one, reads false.
            Assert.True(DataTypeConverter.ConvertBytes(new byte[] { 0x10 }, DataKind.BOOL, 0x10).BOOL);
            Assert.False(DataTypeConverter.ConvertBytes(new byte[] { 0xEF }, DataKind.BOOL, 0x10).BOOL);
            Assert.Equal(16u, DataKind.WORD.GetSizeBit());
            Assert.True(DataKind.Digital.MatchWith(DataKind.BOOL));
        }
    }
}
