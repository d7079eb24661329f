using System.Data;
using Xunit;

namespace BraneLio.Tests
{
    [Collection("db")]
    public class SqlControlTests
    {
        [Fact]
        public void RunsStatementsThroughSQLiteHelperOnTheShippedSchema()
        {
            Db.Fresh();
            Assert.Equal(2, SqlControl.GetPrimaryKeyValue("BLOG_ARTICLE_TYPE"));
            SqlControl.NonQuery("insert into BLOG_ARTICLE_TYPE(TYPECODE,TYPENAME) values (@code,@name)",
                new DBParameter(DbType.String, "code", "C2"), new DBParameter(DbType.String, "name", "Second"));
            Assert.Equal("Second", SqlControl.GetScalar("select TYPENAME from BLOG_ARTICLE_TYPE where ID=@id", new DBParameter(DbType.Int32, "id", 2)));
            Assert.Equal(3, SqlControl.GetPrimaryKeyValue("BLOG_ARTICLE_TYPE"));
            int count;
            DataTable page = SqlControl.GetDataTableByPage("select * from BLOG_ARTICLE_TYPE order by ID", 2, 1, out count);
            Assert.Equal(2, count);
            Assert.Equal("C2", page.Rows[0]["TYPECODE"]);
        }
    }
}
