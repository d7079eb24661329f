/*
 * Reads and writes address rows in the BA_AREA table by building SQL text and handing it to
 * SqlControl, and lists the country, province, city and county lookup rows used to pick the region
 * of an address. Address is a plain holder whose properties mirror the BA_AREA columns:
 * getAddress(int) fills one from a single row, and AddAddress checks one and then updates or
 * inserts it. String values go through SqlEscape before being placed between single quotes, while
 * integers are concatenated directly. Save and delete report status as a string, "1" for success
 * or a Chinese message otherwise.
 */
using System;
using System.Data;
namespace BraneLio
{
    
    /// <summary>
    /// 地址类
    /// </summary>
    public class AddressController
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string SqlEscape(string value)
        {
            // Doubling each quote keeps it inside the SQL literal, so O'Brien becomes O''Brien.
            // Null stays null, and concatenating null gives empty text, so a null value ends up as
            // ''.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 根据引用编码和引用ID获取地址
        /// </summary>
        /// <param name="refCode">引用编码</param>
        /// <param name="refID">引用ID</param>
        /// <returns>返回匹配的地址集合</returns>
        public static System.Data.DataTable getAddress(string refCode, int refID)
        {
            // Passing 0 as refTypeID makes the three-argument overload leave out the REFTYPEID
            // condition.
            return getAddress(refCode, refID, 0);
        }
        /// <summary>
        /// 根据引用编码和引用ID获取地址
        /// </summary>
        /// <param name="refCode">引用编码</param>
        /// <param name="refID">引用ID</param>
        /// <param name="refTypeID">引用类型ID</param>
        /// <returns>返回匹配的地址集合</returns>
        public static System.Data.DataTable getAddress(string refCode, int refID, int refTypeID)
        {
            // For refCode "CUST" and refID 7 this builds ... where REFCODE='CUST' and REFID='7'.
            string strsql = "select * from BA_AREA where REFCODE='" + SqlEscape(refCode) + "' and REFID='" + refID + "'";
            // Only a positive type ID narrows the query; 0 or a negative value matches rows of
            // every reference type.
            if (refTypeID > 0)
            {
                strsql += " and REFTYPEID='" + refTypeID + "'";
            }
            return SqlControl.GetDataTable(strsql);
        }
        /// <summary>
        /// 根据地址ID查询地址信息
        /// </summary>
        /// <param name="ID">地址ID</param>
        /// <returns>地址</returns>
        public static Address getAddress(int ID)
        {
            // The object is created before the query, so the caller always gets an Address; if the
            // query does not return exactly one row, every property keeps its default, such as
            // AddressID 0 and null strings.
            Address address = new Address();
            string strsql = "select * from BA_AREA where ID='" + ID + "'";
            System.Data.DataTable dt = SqlControl.GetDataTable(strsql);
            if (dt.Rows.Count == 1)
            {
                address.AddressID = ID;
                // Convert.ToInt32 throws on a DBNull column value, so a null in any integer column
                // throws here, while the string columns below use ToString, which turns DBNull
                // into empty text.
                address.CountryID = Convert.ToInt32(dt.Rows[0]["COUNTRYID"]);
                address.ProvinceID = Convert.ToInt32(dt.Rows[0]["PROVINCEID"]);
                address.CityID = Convert.ToInt32(dt.Rows[0]["CITYID"]);
                address.CountyID = Convert.ToInt32(dt.Rows[0]["COUNTYID"]);
                address.PostCode = dt.Rows[0]["POSTCODE"].ToString();
                address.AddressDetail = dt.Rows[0]["ADDRESS"].ToString();
                address.RefTypeID = Convert.ToInt32(dt.Rows[0]["REFTYPEID"]);
                address.RefCode = dt.Rows[0]["REFCODE"].ToString();
                address.RefID = Convert.ToInt32(dt.Rows[0]["REFID"]);
            }
            return address;
        }
        /// <summary>
        /// 保存地址
        /// </summary>
        /// <param name="add">地址</param>
        /// <returns>保存成功返回1</returns>
        public static string AddAddress(Address address)
        {
            string strsql;
            // An address must belong to a record, so it needs a non-empty RefCode and a RefID of
            // at least 1; RefTypeID is not checked.
            if (address.RefCode == null || address.RefCode == "" || address.RefID < 1)
            {
                return "地址引用信息不正确";
            }
            // The address is rejected only when all four region IDs are below 1 and the detail is
            // empty; one set field is enough to pass. PostCode plays no part in this check.
            if (address.CountryID < 1 && address.ProvinceID < 1 && address.CityID < 1 && address.CountyID < 1 && (address.AddressDetail == null || address.AddressDetail == ""))
            {
                return "地址信息不能完全为空";
            }
            // The duplicate test compares the region IDs, the detail and all three reference
            // fields but not POSTCODE, so two addresses that differ only in postcode count as the
            // same.
            strsql = "select count(id) from BA_AREA where COUNTRYID='" + address.CountryID + "' and PROVINCEID='" + address.ProvinceID + "' and CITYID='" + address.CityID + "' and COUNTYID='" + address.CountyID + "' and ADDRESS='" + SqlEscape(address.AddressDetail) + "' and REFCODE='" + SqlEscape(address.RefCode) + "' and REFID='" + address.RefID + "' and REFTYPEID='" + address.RefTypeID + "'";
            // When editing, the row being saved is left out of the count, so saving it unchanged
            // is not reported as a duplicate of itself.
            if (address.AddressID > 0)
            {
                strsql += " and ID<>'" + address.AddressID + "'";
            }
            if (Convert.ToInt32(SqlControl.GetScalar(strsql)) > 0)
            {
                return "该地址信息已经存在";
            }
            // AddressID above 0 selects an update of that row; 0 or below inserts a new row, and
            // ID is left out of the column list so the database supplies it.
            if (address.AddressID > 0)
            {
                strsql = "update BA_AREA set COUNTRYID='" + address.CountryID + "',PROVINCEID='" + address.ProvinceID + "',CITYID='" + address.CityID + "',COUNTYID='" + address.CountyID + "',";
                strsql += "ADDRESS='" + SqlEscape(address.AddressDetail) + "',POSTCODE='" + SqlEscape(address.PostCode) + "',REFCODE='" + SqlEscape(address.RefCode) + "',REFID='" + address.RefID + "',REFTYPEID='" + address.RefTypeID + "' where ID='" + address.AddressID + "'";
            }
            else
            {
                strsql = "insert into BA_AREA(COUNTRYID,PROVINCEID,CITYID,COUNTYID,ADDRESS,POSTCODE,REFCODE,REFID,REFTYPEID) values (";
                strsql += "'" + address.CountryID + "','" + address.ProvinceID + "','" + address.CityID + "','" + address.CountyID + "','" + SqlEscape(address.AddressDetail) + "',";
                strsql += "'" + SqlEscape(address.PostCode) + "','" + SqlEscape(address.RefCode) + "','" + address.RefID + "','" + address.RefTypeID + "')";
            }
            // Success means exactly one affected row; for example, updating an ID that no longer
            // exists affects 0 rows and returns the failure message.
            if (SqlControl.NonQueryInt(strsql) == 1)
            {
                return "1";
            }
            else
            {
                return "添加地址失败";
            }
        }
        /// <summary>
        /// 删除指定地址
        /// </summary>
        /// <param name="ID">地址ID</param>
        public static string DeleteAddress(int ID)
        {
            // "1" is returned once the call completes, whatever number of rows was deleted,
            // including none.
            SqlControl.NonQuery("delete from BA_AREA where ID='" + ID + "'");
            return "1";
        }
        public static string DeleteAddress(string RefCode, int RefID)
        {
            // Removes every address attached to the reference, whatever its RefTypeID.
            SqlControl.NonQuery("delete from BA_AREA where REFCODE='" + SqlEscape(RefCode) + "' and REFID='" + RefID + "'");
            return "1";
        }
        /// <summary>
        /// 获取国家数据信息
        /// </summary>
        /// <returns>返回国家</returns>
        public static DataTable GetCountry()
        {
            // Rows come back sorted by country name for display in a list.
            string strsql = "select * from BA_COUNTRY order by COUNTRY";
            return SqlControl.GetDataTable(strsql);
        }
        /// <summary>
        /// 获取省信息
        /// </summary>
        /// <param name="countryID">国家ID</param>
        /// <returns>返回省信息</returns>
        public static DataTable GetProvince(string countryID)
        {
            // The country ID arrives as text and is escaped like other strings; each of these
            // lookups narrows by the parent region's ID and sorts by name.
            string strsql = "select * from BA_PROVINCE WHERE COUNTRYID='" + SqlEscape(countryID) + "' order by PROVINCE";
            return SqlControl.GetDataTable(strsql);
        }
        /// <summary>
        /// 获取城市信息
        /// </summary>
        /// <param name="PROVINCEID">省ID</param>
        /// <returns>返回城市信息</returns>
        public static DataTable GetCity(string PROVINCEID)
        {
            string strsql = "select * from BA_CITY WHERE PROVINCEID='" + SqlEscape(PROVINCEID) + "' order by CITY";
            return SqlControl.GetDataTable(strsql);
        }
        /// <summary>
        /// 获取县区信息
        /// </summary>
        /// <param name="CITYID">城市ID</param>
        /// <returns>返回县区信息</returns>
        public static DataTable GetCounty(string CITYID)
        {
            string strsql = "select * from BA_COUNTY WHERE CITYID='" + SqlEscape(CITYID) + "' order by COUNTY";
            return SqlControl.GetDataTable(strsql);
        }
    }
    /// <summary>
    /// 地址类
    /// </summary>
    public class Address
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Address()
        {
        }
        /// <summary>
        /// RefCode and RefID together identify the record that owns this address; AddAddress
        /// refuses to save without both.
        /// </summary>
        private string m_RefCode;
        /// <summary>
        /// 获取引用编码
        /// </summary>
       /// <remarks>
       /// 引用代码是引用该地址的业务或基础信息数据所在数据表的记录编码的值
       /// </remarks>
        public string RefCode
        {
            get { return this.m_RefCode; }
            set { this.m_RefCode = value; }
        }
        private int m_RefID;
        /// <summary>
        /// 获取引用ID
        /// </summary>
        public int RefID
        {
            get { return this.m_RefID; }
            set { this.m_RefID = value; }
        }
        /// <summary>
        /// A value of 0 leaves the type out of the filter in getAddress(refCode, refID).
        /// </summary>
        private int m_RefTypeID;
        /// <summary>
        /// 获取引用类型ID
        /// </summary>
        public int RefTypeID
        {
            get { return this.m_RefTypeID; }
            set { this.m_RefTypeID = value; }
        }
        /// <summary>
        /// 0 means the address is not yet stored, so AddAddress inserts it; a positive value makes
        /// it update that row.
        /// </summary>
        private int m_AddressID;
        /// <summary>
        /// 获取地址ID
        /// </summary>
        public int AddressID
        {
            get { return this.m_AddressID; }
            set { this.m_AddressID = value; }
        }
        /// <summary>
        /// Region IDs below 1 are treated as unset by the emptiness check in AddAddress.
        /// </summary>
        private int m_CountryID;
        /// <summary>
        /// 获取或设置国家ID
        /// </summary>
        public int CountryID
        {
            get { return this.m_CountryID; }
            set { this.m_CountryID = value; }
        }
        private int m_ProvinceID;
        /// <summary>
        /// 获取或设置省份ID
        /// </summary>
        public int ProvinceID
        {
            get { return this.m_ProvinceID; }
            set { this.m_ProvinceID = value; }
        }
        private int m_CityID;
        /// <summary>
        /// 获取或设置城市ID
        /// </summary>
        public int CityID
        {
            get { return this.m_CityID; }
            set { this.m_CityID = value; }
        }
        private int m_CountyID;
        /// <summary>
        /// 获取或设置县区ID
        /// </summary>
        public int CountyID
        {
            get { return this.m_CountyID; }
            set { this.m_CountyID = value; }
        }
        /// <summary>
        /// Stored in the ADDRESS column and compared in the duplicate check.
        /// </summary>
        private string m_AddressDetail;
        /// <summary>
        /// 获取或设置详细地址
        /// </summary>
        public string AddressDetail
        {
            get { return this.m_AddressDetail; }
            set { this.m_AddressDetail = value; }
        }
        /// <summary>
        /// Saved with the row but ignored when AddAddress looks for duplicates.
        /// </summary>
        private string m_PostCode;
        /// <summary>
        /// 获取或设置邮政编码
        /// </summary>
        public string PostCode
        {
            get { return this.m_PostCode; }
            set { this.m_PostCode = value; }
        }
    }
}
