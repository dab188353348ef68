using System.IO;
using System.Text;
using GalviRen.Common;
using GalviRen.Interface;
using Xunit;

namespace GalviRen.Tests
{
    public class CommonTests
    {
        [Fact]
        public void IniSettingsWrittenWithBackslashPathsAreReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "galviren-ini-" + Path.GetRandomFileName());
            string ini = folder + "\\Server\\Test.ini";
            Bf.PutSetting("Server Socket", "port", 7790, ini);
            Bf.PutSetting("System", "SystemName", "iFPos テスト", ini);
            Bf.PutSetting("server socket", "PORT", 7791, ini);

            Assert.True(File.Exists(Path.Combine(folder, "Server", "Test.ini")));
            Assert.Equal(7791, Bf.GetSetting("Server Socket", "port", 0, ini));
            Assert.Equal("iFPos テスト", Bf.GetSetting("System", "SystemName", "", ini));
            Assert.Equal(5, Bf.GetSetting("System", "missing", 5, ini));
            Assert.Equal("def", Bf.GetSetting("Other", "port", "def", ini));
        }

        [Fact]
        public void Cs017RequestIsParsedAndReplyFormatted()
        {
            var cs017 = new Cs017i();
            cs017.Cs017tToStruct(new StringBuilder("Cs017\t0\t1\t2\t5\t\t0\tTERM01\t\t9\t1\t2\t3\t"));
            Assert.Equal("Cs017", cs017.t.B.Transaction);
            Assert.Equal("TERM01", cs017.t.B.X1);
            Assert.Equal(9, cs017.t.Mode);
            Assert.Equal(3, cs017.t.Terminal);

            cs017.h.B = cs017.SetResult("Cs017", "", 0, "");
            cs017.h.IpAddress = "127.0.0.1";
            cs017.h.Company = 1;
            Assert.Equal("Cs017\t\t0\t\t0\t127.0.0.1\t\t1\t0\t0\t0\t0\t0\t0\t\t0\t", cs017.Cs017hToString().ToString());
        }
    }
}
