/*
 * Checks two rules of UserLoginInfo: binary serialization keeps the account details but drops the
 * password, and turning on the fourth constructor flag forces the stored-password flag on.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UICommons.Model;
using Xunit;

namespace Galvelio.Tests
{
    public class UserLoginInfoTests
    {
        [Fact]
        public void BinarySerializationDropsThePassword()
        {
            var info = new UserLoginInfo("alice", "secret", true, false, "+44", 42);
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, info);
            stream.Position = 0;

            // The name, country code and login date survive the round trip, but the password comes
            // back null.
            var copy = (UserLoginInfo)formatter.Deserialize(stream);

            Assert.Equal("alice", copy.Name);
            Assert.Equal("+44", copy.CountryCode);
            Assert.Equal(42, copy.LoginDate);
            Assert.Null(copy.Password);
        }

        [Fact]
        public void AutoLoginForcesAStoredPassword()
        {
            // With the third argument false, setting the fourth argument to true still makes
            // StorePassword true. With both false it stays false.
            Assert.True(new UserLoginInfo("alice", "secret", false, true, "+86", 0).StorePassword);
            Assert.False(new UserLoginInfo("alice", "secret", false, false, "+86", 0).StorePassword);
        }
    }
}
