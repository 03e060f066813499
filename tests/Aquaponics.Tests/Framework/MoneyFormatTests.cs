using RENNOVIA.utils;
using Xunit;

namespace Aquaponics.Tests.Framework
{
    public class MoneyFormatTests
    {
        [Fact]
        public void MoneyIsFormattedWithSignAndThousands()
        {
            Assert.Equal("-$1,234", (-1234).getFormattedMoney());
            Assert.Equal("+$0", 0.getFormattedMoney(true));
            Assert.Equal("$1,500", 1500.getFormattedMoney());
            Assert.Equal("15K", StringUtil.getFormatKiloMoney(15000));
        }
    }
}
