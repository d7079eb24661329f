using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web.UI.WebControls;
using BraneLio.Common;
using Xunit;

namespace BraneLio.Tests
{
    /// <summary>Library calls no page uses (JOBS L1-L8), each through its own code on a fresh database.</summary>
    [Collection("db")]
    public class LibraryTests
    {
        public LibraryTests() { Db.Fresh(); }

        static Address Home(int id = 0)
        {
            var a = new Address();
            a.AddressID = id; a.RefCode = "USER"; a.RefID = 7; a.RefTypeID = 1;
            a.CountryID = 1; a.ProvinceID = 2; a.CityID = 3; a.CountyID = 4; a.AddressDetail = "长安街1号"; a.PostCode = "100000";
            return a;
        }

        [Fact]
        public void AddressesAreCheckedSavedListedAndDeleted()
        {
            var missing = Home(); missing.RefCode = "";
            Assert.Equal("地址引用信息不正确", AddressController.AddAddress(missing));
            var empty = new Address(); empty.RefCode = "USER"; empty.RefID = 7;
            Assert.Equal("地址信息不能完全为空", AddressController.AddAddress(empty));
            Assert.Equal("1", AddressController.AddAddress(Home()));
            Assert.Equal("该地址信息已经存在", AddressController.AddAddress(Home()));
            int id = Convert.ToInt32(AddressController.getAddress("USER", 7).Rows[0]["ID"]);
            var moved = Home(id); moved.AddressDetail = "长安街2号";
            Assert.Equal("1", AddressController.AddAddress(moved));
            Assert.Equal("长安街2号", AddressController.getAddress(id).AddressDetail);
            Assert.Equal(1, AddressController.getAddress("USER", 7, 1).Rows.Count);
            Assert.Equal("1", AddressController.DeleteAddress("USER", 7));
            Assert.Equal(0, AddressController.getAddress("USER", 7).Rows.Count);
            AddressController.AddAddress(Home());
            AddressController.DeleteAddress(Convert.ToInt32(AddressController.getAddress("USER", 7).Rows[0]["ID"]));
            Assert.Equal(0, AddressController.getAddress("USER", 7).Rows.Count);
        }

        [Fact]
        public void AreaListsFollowCountryProvinceAndCity()
        {
            SqlControl.NonQuery("insert into BA_COUNTRY(COUNTRY) values('中国');insert into BA_PROVINCE(COUNTRYID,PROVINCE) values(1,'山东'),(2,'外省');insert into BA_CITY(PROVINCEID,CITY) values(1,'青岛');insert into BA_COUNTY(CITYID,COUNTY) values(1,'市南区')");
            Assert.Equal("中国", AddressController.GetCountry().Rows[0]["COUNTRY"]);
            Assert.Equal(1, AddressController.GetProvince("1").Rows.Count);
            Assert.Equal("青岛", AddressController.GetCity("1").Rows[0]["CITY"]);
            Assert.Equal("市南区", AddressController.GetCounty("1").Rows[0]["COUNTY"]);
        }

        [Fact]
        public void BasicCodesHaveUniqueCodesAndSystemTypesStay()
        {
            var type = new BasicCodeType(); type.TypeCode = "SEX"; type.TypeName = "性别"; type.TypeNote = ""; type.IsSystem = 1;
            Assert.Equal("1", BasicCodeType.AddBaseCode(type));
            Assert.Equal("该基础数据类型编码已经存在", BasicCodeType.AddBaseCode(type));
            int typeId = Convert.ToInt32(SqlControl.GetScalar("select ID from BA_TYPE where TYPECODE='SEX'"));
            Assert.Equal("性别", BasicCodeType.GetBaseCodeType(typeId).TypeName);
            var male = new BasicCodeDetail(); male.PreID = typeId; male.BasicCode = "M"; male.BasicName = "男"; male.BasicNote = "";
            Assert.Equal("1", BasicCodeDetail.AddBaseCode(male));
            Assert.Equal("该基础数据编码已经存在", BasicCodeDetail.AddBaseCode(male));
            int id = Convert.ToInt32(SqlControl.GetScalar("select ID from BA_TYPE_DETAIL where BASICCODE='M'"));
            var edit = BasicCodeDetail.GetBaseCode(id); edit.BasicName = "男性";
            Assert.Equal("1", BasicCodeDetail.AddBaseCode(edit));
            Assert.Equal("男性", BasicCodeDetail.GetBaseCode(id).BasicName);
            Assert.Single(BasicCodeDetail.GetTypeDetail("SEX").Rows);
            Assert.Equal("删除失败", BasicCodeType.DelBaseCode(typeId));
            Assert.Equal("SEX", BasicCodeType.GetBaseCodeType(typeId).TypeCode);
            var user = new BasicCodeType(); user.TypeCode = "COLOR"; user.TypeName = "颜色"; user.TypeNote = "";
            BasicCodeType.AddBaseCode(user);
            int userType = Convert.ToInt32(SqlControl.GetScalar("select ID from BA_TYPE where TYPECODE='COLOR'"));
            Assert.Equal("1", BasicCodeType.DelBaseCode(userType));
            Assert.Equal(0, BasicCodeType.GetBaseCodeType(userType).ID);
            Assert.Equal("1", BasicCodeDetail.DelBaseCode(id));
            Assert.Equal(0, BasicCodeDetail.GetBaseCode(id).ID);
        }

        [Fact]
        public void TagsCountTheirUsesAndAreFoundByRelationAndName()
        {
            Assert.Equal("1", TagHelper.AddTag(new[] { "mono", "sqlite" }, "POST", 1));
            Assert.Equal("1", TagHelper.AddTag("mono", "POST", 2));
            Assert.Equal("1", TagHelper.AddTag("mono", "POST", 2));
            Assert.Equal(2, TagHelper.getTag("mono").TagCount);
            Assert.Equal(new[] { "mono", "sqlite" }, TagHelper.getTags("POST", 1));
            Assert.Equal(2, TagHelper.getTagRelation("POST", "mono").Rows.Count);
            Assert.Equal(new[] { "1", "2" }, TagHelper.getTagSearchRefID("POST", "mon"));
            Assert.Equal("1", TagHelper.DeleteTagRelation("POST", 2));
            Assert.Equal(1, TagHelper.getTag("mono").TagCount);
            Assert.Equal("1", TagHelper.DeleteTag("sqlite"));
            Assert.Equal(new[] { "mono" }, TagHelper.getTags("POST"));
            Assert.Equal("请输入标签信息", TagHelper.AddTag(" ", "POST", 3));
        }

        [Fact]
        public void RegLibAndOperationFormatAndCheck()
        {
            Assert.True(RegLib.IsNum("2024"));
            Assert.False(RegLib.IsNum("-1"));
            Assert.True(RegLib.IsMail("a.b@example.com"));
            Assert.False(RegLib.IsMail("a@b"));
            Assert.Equal("2024-03-05", RegLib.FormatDateTime("2024/3/5 7:08:00"));
            Assert.Equal("2024-03-05 07:08", RegLib.FormatDateTime("2024/3/5 7:08:00", "short"));
            Assert.Matches("^[0-9]{6}$", RegLib.RndNum(6));
            Assert.Matches("^" + DateTime.Now.ToString("yyMMdd") + "[0-9]{6}$", RegLib.PrintID());
            Assert.Equal("#ff0010", RegLib.ColorToString(Color.FromArgb(255, 0, 16)));
            Assert.Equal("2024-03-05", Operation.ShotDate("2024/3/5 7:08:09"));
            Assert.Equal("2024-03-05 07:08:09", Operation.ShotDate("2024/3/5 7:08:09", "long"));
            var a = new LinkButton { CssClass = "current" }; var b = new LinkButton();
            Operation.SetLinkButton(b, new[] { a, b });
            Assert.Equal("", a.CssClass);
            Assert.Equal("current", b.CssClass);
        }

        [Fact]
        public void SQLiteHelperPagesWithEveryOverloadAndMakesDataFiles()
        {
            string file = SqlControl.ConnectionString;
            var helper = new SQLiteHelper(file);
            for (int i = 1; i <= 7; i++)
                helper.ExecuteNonQuery("insert into TAG(TAG_NAME,TAG_COUNT) values(@name,@count)", new DBParameter(DbType.String, "name", "t" + i), new DBParameter(DbType.Int32, "count", i));
            int count;
            Assert.Equal(3, helper.ExecutePageDataTable(3, "select * from TAG order by ID").Rows.Count);
            Assert.Equal("t4", helper.ExecutePageDataTable(2, 3, "select * from TAG order by ID").Rows[0]["TAG_NAME"]);
            Assert.Equal(1, helper.ExecutePageDataTable(out count, 3, 3, "select * from TAG order by ID").Rows.Count);
            Assert.Equal(7, count);
            var p = new DBParameter(DbType.Int32, "min", 5);
            Assert.Equal(2, helper.ExecutePageDataTable(out count, 1, 2, "select * from TAG where TAG_COUNT>=@min", p).Rows.Count);
            Assert.Equal(3, count);
            Assert.Equal("t5", helper.ExecutePageDataTable(out count, 2, 2, "select * from TAG order by ID desc", "select ID from TAG where TAG_COUNT>5").Rows[0]["TAG_NAME"]);
            Assert.Equal(2, count);
            Assert.Equal("t6", helper.ExecutePageDataTable(out count, 1, 5, "select * from TAG where TAG_COUNT>@min order by ID", "select * from TAG where TAG_COUNT>@min", p).Rows[0]["TAG_NAME"]);
            Assert.Equal(7L, helper.ExecuteScalar("select count(*) from TAG"));
            Assert.Equal(7, helper.ExecuteDataTable("select * from TAG").Rows.Count);
            int open = Directory.GetFileSystemEntries("/proc/self/fd").Length;
            for (int i = 0; i < 20; i++)
                Assert.ThrowsAny<Exception>(() => helper.ExecuteNonQuery("insert into NO_SUCH_TABLE values(1)"));
            Assert.InRange(Directory.GetFileSystemEntries("/proc/self/fd").Length, 0, open + 5);
            string made = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            Assert.Equal("1", SQLiteHelper.CreatDataFile(made));
            Assert.True(File.Exists(made));
            Assert.NotEqual("1", SQLiteHelper.CreatDataFile(Path.Combine(made, "inside-a-file.db")));
        }

        [Fact]
        public void AUsersUnusedFilesLeaveOutTheFilesInUse()
        {
            SqlControl.NonQuery("insert into Files(FILECODE,OLDNAME,UPUID,REFTABLE,REFID,EXTENSION) values('u','used.txt',3,'ADMIN',1,'txt'),('f','free.txt',3,null,-1,'txt')");
            DataTable files = BraneLio.WebControl.Files.GetFiles(3);
            Assert.Equal(1, files.Rows.Count);
            Assert.Equal("free.txt", files.Rows[0]["OLDNAME"]);
        }

        [Fact]
        public void SqlControlAnswersEveryPublicCall()
        {
            Assert.Equal("it''s", SqlControl.KillSQL("it's"));
            Assert.Null(SqlControl.KillSQL(null));
            Assert.True(SqlControl.NonQueryBool("update BLOG_ARTICLE_TYPE set TYPENOTE='n'"));
            Assert.Equal(0, SqlControl.NonQueryInt("update BLOG_ARTICLE_TYPE set TYPENOTE='n' where ID=99"));
            SqlControl.NonQuery("insert into TAG(TAG_NAME) values('x')");
            SqlControl.NonQuery("insert into TAG(TAG_NAME) values(@n)", new DBParameter(DbType.String, "n", "y"));
            Assert.Equal(2, SqlControl.GetCurrentIdentValue("TAG"));
            Assert.Equal(3, SqlControl.GetPrimaryKeyValue("TAG"));
            Assert.Equal(2, SqlControl.GetDataSet("select * from TAG").Tables[0].Rows.Count);
            Assert.Equal(new[] { "x", "y" }, SqlControl.DataTableToArray(SqlControl.GetDataTable("select TAG_NAME from TAG order by ID")));
            Assert.Equal(new string[0], SqlControl.DataTableToArray(null));
            Assert.Equal("y", SqlControl.GetDataTable("select TAG_NAME from TAG where ID=@id", new DBParameter(DbType.Int32, "id", 2)).Rows[0][0]);
            Assert.Equal("x", SqlControl.GetScalar("select TAG_NAME from TAG where ID=1"));
        }
    }
}
