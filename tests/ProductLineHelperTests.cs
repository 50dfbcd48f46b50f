/*
 * Checks that TellaLinOne and TellaLinTen come back from their own application keys, that tp gives
 * TellaLinPro and that null gives Undefined.
 */
using TellaLin.Enums.Core;
using Xunit;

namespace TellaLin.Tests
{
    public class ProductLineHelperTests
    {
        [Fact]
        public void EveryLineMapsBackFromItsKeys()
        {
            foreach (var line in new[] { ProductLine.TellaLinOne, ProductLine.TellaLinTen })
            {
                Assert.Equal(line, ProductLineHelper.ToProductLine(line.ToApplicationKey()));
            }
            Assert.Equal(ProductLine.TellaLinPro, ProductLineHelper.ToProductLine("tp"));
            Assert.Equal(ProductLine.Undefined, ProductLineHelper.ToProductLine(null));
        }
    }
}
