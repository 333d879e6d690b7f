/*
 * Checks NumberOper's parsers on good input and on rejected text: non-numbers, null, a fraction
 * given to the long parser and a number beyond the long range give 0, and getDoubleFromStringNull
 * gives the number as text when it parses and an empty string when it does not.
 */
using King;
using Xunit;

namespace Tests
{
    public class NumberOperTests
    {
        [Fact]
        public void ParsesGoodTextAndGivesZeroOrEmptyForRejectedText()
        {
            Assert.Equal(12.5, NumberOper.getDoubleFromString("12.5"));
            Assert.Equal(0, NumberOper.getDoubleFromString("abc"));
            Assert.Equal(0, NumberOper.getDoubleFromString(null));
            Assert.Equal(9000000000L, NumberOper.getLongFromString("9000000000"));
            Assert.Equal(0L, NumberOper.getLongFromString("1.5"));
            // 99999999999999999999 is above long.MaxValue, about 9.22e18, so it counts as
            // rejected.
            Assert.Equal(0L, NumberOper.getLongFromString("99999999999999999999"));
            Assert.Equal("3.25", NumberOper.getDoubleFromStringNull("3.25"));
            Assert.Equal("0", NumberOper.getDoubleFromStringNull("0"));
            Assert.Equal("", NumberOper.getDoubleFromStringNull("x1"));
        }
    }
}
