/*
 * Checks that VerifyApplicationLicense refuses a made-up key and leaves its out values at zero,
 * DateTime.MaxValue and an empty version.
 */
using System;
using TpRegister;
using Xunit;

namespace TellaLin.Tests
{
    public class RegistrationTests
    {
        [Theory]
        [InlineData("Muster GmbH", "0123456789ABCDEF0123456789ABCDEF")]
        public void VerifyApplicationLicense_RefusesMadeUpKeys(string licensedFor, string key)
        {
            var ok = Registration.VerifyApplicationLicense(licensedFor, key, out var count, out var validUntil, out var version);

            Assert.False(ok);
            Assert.Equal(0, count);
            Assert.Equal(DateTime.MaxValue, validUntil);
            Assert.Equal(string.Empty, version);
        }
    }
}
