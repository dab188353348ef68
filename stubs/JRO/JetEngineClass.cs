// Stand-in for the COM library JRO (Microsoft Jet and Replication Objects), which exists only on
// Windows. Only the member the code calls: CompactDatabase, which here copies the Jet database file
// named by "Data Source=" in the source connection string to the one in the destination string.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace JRO
{
    public class JetEngineClass
    {
        public void CompactDatabase(string sourceConnection, string destConnection)
        {
            File.Copy(DataSource(sourceConnection), DataSource(destConnection), true);
        }

        static string DataSource(string connection)
        {
            Match m = Regex.Match(connection, @"Data Source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
            if (!m.Success) { throw new ArgumentException("no Data Source: " + connection); }
            return GalviRen.Common.Bf.LocalPath(m.Groups[1].Value.Trim());
        }
    }
}
