using System;
using System.IO;

namespace BraneLio.Tests
{
    /// <summary>A fresh database made from the shipped schema, for tests that call the data classes directly.</summary>
    public static class Db
    {
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));

        public static string Fresh()
        {
            string file = Path.Combine(Path.GetTempPath(), "branelio-test.db");
            File.Delete(file);
            Assert("1", SQLiteHelper.CreatDataFile(file));
            new SQLiteHelper(file).ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "web/App_Data/schema.sql")));
            SqlControl.ConnectionString = file;
            return file;
        }

        static void Assert(string expected, string actual)
        {
            if (expected != actual) throw new Exception(actual);
        }
    }
}
