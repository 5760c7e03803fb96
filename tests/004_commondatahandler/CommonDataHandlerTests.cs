using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using commondatahandler;
using Ionic.Zip;
using Xunit;

namespace Tests.CommonDataHandler
{
    public class ZipHelperTests
    {
        [Fact]
        public void FilesAndFoldersAddedToAnArchiveAreExtractedBack()
        {
            var dir = BrandRoots.NewTempDir();
            var file = Path.Combine(dir, "notes.txt");
            File.WriteAllText(file, "first");
            Directory.CreateDirectory(Path.Combine(dir, "session"));
            File.WriteAllText(Path.Combine(dir, "session", "values.txt"), "second");
            var zip = Path.Combine(dir, "works", "work_1.zip");

            Assert.True(ZipHelper.AddItem(zip, "pwd", false, file, Path.Combine(dir, "session")));
            Assert.False(ZipHelper.IsEmpty(zip));

            var extracted = ZipHelper.ExtractEntries(zip, "pwd", Path.Combine(dir, "out"), "values.txt");
            Assert.Single(extracted);
            Assert.Equal("second", File.ReadAllText(Path.Combine(dir, "out", "session", "values.txt")));
            using (var reader = new StreamReader(ZipHelper.ExtractToStream(zip, "pwd", "notes.txt")))
            {
                reader.BaseStream.Position = 0;
                Assert.Equal("first", reader.ReadToEnd());
            }

            Assert.True(ZipHelper.RemoveEntries(zip, "notes.txt"));
            Assert.Empty(ZipHelper.FindItems(zip, "notes"));
        }

        [Fact]
        public void AFolderAddedAgainOrRemovedTakesOnlyItsOwnEntries()
        {
            var dir = BrandRoots.NewTempDir();
            foreach (var name in new[] { "logs", "oldlogs" })
            {
                Directory.CreateDirectory(Path.Combine(dir, name));
                File.WriteAllText(Path.Combine(dir, name, "a.txt"), name);
            }
            var zip = Path.Combine(dir, "work_1.zip");
            Assert.True(ZipHelper.AddItem(zip, "", false, Path.Combine(dir, "logs"), Path.Combine(dir, "oldlogs")));

            Assert.True(ZipHelper.AddItem(zip, "", false, Path.Combine(dir, "logs")));
            Assert.Equal(new[] { "logs/a.txt", "oldlogs/a.txt" }, ZipHelper.FindItems(zip, "a.txt").OrderBy(n => n));

            Assert.True(ZipHelper.RemoveEntries(zip, "logs/"));
            Assert.Equal(new[] { "oldlogs/a.txt" }, ZipHelper.FindItems(zip, "a.txt"));
        }

        [Fact]
        public void AnEntryThatLeadsOutOfTheTargetFolderIsNotExtracted()
        {
            var dir = BrandRoots.NewTempDir();
            var zip = Path.Combine(dir, "evil.zip");
            using (var zipFile = new ZipFile())
            {
                zipFile.AddEntry("../escaped.txt", Encoding.UTF8.GetBytes("x"));
                zipFile.Save(zip);
            }

            Assert.Empty(ZipHelper.ExtractEntries(zip, "", Path.Combine(dir, "out"), "escaped"));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        }
    }

    public class SQLiteHelperTests
    {
        [Fact]
        public void ADatabaseMadeWithAPasswordOpensWithItAndIsRefusedWithAnother()
        {
            var db = Path.Combine(BrandRoots.NewTempDir(), "cm.db");
            using (var helper = new SQLiteHelper(db, "secret"))
            {
                helper.ExecuteNonQuery("CREATE TABLE [tbl_customer] (id INTEGER PRIMARY KEY, surname TEXT);");
                Assert.Equal(1, helper.ExecuteNonQuery("tbl_customer", "INSERT INTO [tbl_customer] (surname) VALUES (@surname);",
                    SQLiteHelper.GetParameter("@surname", DbType.String, "Rossi")));
            }

            // The file is encrypted: no plain SQLite header.
            var header = new byte[15];
            using (var stream = File.OpenRead(db)) stream.Read(header, 0, header.Length);
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(header));

            using (var helper = new SQLiteHelper(db, "secret"))
            {
                Assert.Equal("Rossi", helper.ExecuteScalar("SELECT surname FROM [tbl_customer];"));
            }
            using (var helper = new SQLiteHelper(db, "other"))
            {
                Assert.False(helper.TableExists("tbl_customer"));
                Assert.Null(helper.ExecuteScalar("SELECT surname FROM [tbl_customer];"));
            }
        }
    }

    public class PdfHelperTests
    {
        [Fact]
        public void AnHtmlFileIsTurnedIntoAPdfBesideIt()
        {
            var dir = BrandRoots.NewTempDir();
            var html = Path.Combine(dir, "operation.html");
            File.WriteAllText(html, "<html><body><h1>Operation 1</h1><p>Brake test: OK</p></body></html>");

            var pdf = PdfHelper.ConvertHtmlDocToPdf(html);

            Assert.Equal(Path.Combine(dir, "operation.pdf"), pdf);
            var magic = new byte[4];
            using (var stream = File.OpenRead(pdf)) stream.Read(magic, 0, magic.Length);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(magic));
        }
    }
}
