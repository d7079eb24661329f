/*
 * Loads and stores photo albums and the photos placed in them, mapping rows of BLOG_Album and
 * BLOG_Album_File to Album and AlbumFile objects through SqlControl. Album.GetAlbum reads one
 * album row and fills Photos through AlbumFile.GetAlbumFiles, which in turn loads each photo with
 * AlbumFile.GetAlbumFile. It also follows DefaultPhotoID to a link row and then to a row in files
 * to build a thumbnail URL. An AlbumFile row ties an album (aid) to a row in files (fileid). Image
 * URLs are built from that files row as savepath + "/" + filename, and thumbnails as savepath +
 * "/Thumb_" + filename. Write methods return "1" on success, or a message for the user when input
 * is rejected.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace BraneLio.Blog
{
	/// <summary>
	/// Album 的摘要说明
	/// </summary>
    public class Album
	{
		public Album()
		{
			
		}
        /// <summary>
        /// Zero marks an album that has no row yet. Save inserts while ID is not above zero, and
        /// updates the row with this id otherwise.
        /// </summary>
        private int _id = 0;
        private string _name = "";
        private string _desc = "";
        private int _orderid = 0;
        /// <summary>
        /// Defaults to the moment the object is built; GetAlbum overwrites it with the stored
        /// value.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        /// <summary>
        /// Starts at 1. OpenAlbum flips the stored value with 1-isopen, and the paged GetAlbums
        /// lists only rows where it is 1.
        /// </summary>
        private int _isopen=1;
        /// <summary>
        /// Holds the id of a BLOG_Album_File row, not of a files row. IsDefaultFile and the
        /// thumbnail lookups in GetAlbum both join on that link id.
        /// </summary>
        private int _defaultID = 0;
        /// <summary>
        /// Stays empty unless a thumbnail is resolved. GetAlbum leaves it empty when no photo is
        /// found, while the paged GetAlbums falls back to a template image.
        /// </summary>
        private string _defaultImageUrl = "";
        /// <summary>
        /// Comma-separated tag text. Save also accepts full-width commas as separators.
        /// </summary>
        private string _tags = "";

        /// <summary>
        /// 相册ID
        /// </summary>
        public int ID
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 相册名称
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        /// 相册描述
        /// </summary>
        public string Desc
        {
            set { _desc = value; }
            get { return _desc; }
        }
        /// <summary>
        /// 默认显示照片ID
        /// </summary>
        public int DefaultPhotoID
        {
            set { _defaultID = value; }
            get { return _defaultID; }
        }
        /// <summary>
        /// 相册默认显示图片的缩略图地址
        /// </summary>
        public string DefaultThumbPhotoUrl
        {
            get { return _defaultImageUrl; }
            set { _defaultImageUrl = value; }
        }

        /// <summary>
        /// 相册排序
        /// </summary>
        public int OrderID
        {
            set { _orderid = value; }
            get { return _orderid; }
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        /// <summary>
        /// 是否开启
        /// </summary>
        public int IsOpen
        {
            set { _isopen = value; }
            get { return _isopen; }
        }
        /// <summary>
        /// 相册标签
        /// </summary>
        public string TAGS
        {
            set { _tags = value; }
            get { return _tags; }
        }
        /// <summary>
        /// Starts empty and is replaced by GetAlbum. Save never writes photos; they are stored one
        /// by one through AlbumFile.Save.
        /// </summary>
        List<AlbumFile> _photos = new List<AlbumFile>();
        /// <summary>
        /// 相片
        /// </summary>
        public List<AlbumFile> Photos
        {
            set { _photos = value; }
            get { return _photos; }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public string Save()
        {
            // The name check runs before any SQL, so a rejected album writes nothing, tags
            // included.
            if (String.IsNullOrEmpty(Name))
            {
                return "请输入相册名称";
            }
            string strSql = "";
            if (ID > 0)
            {
                // DefaultPhotoID is not in the SET list, so a default chosen through
                // SetDefaultPhoto survives a later Save. Name and Desc go in as parameters; the
                // other values are written into the statement text.
                strSql = "update BLOG_Album set name=@name,[desc]=@desc,orderid='" + OrderID + "',addtime='" + AddTime + "',isopen='" + IsOpen + "' where id='" + ID + "'";
            }
            else
            {
                // The new id is fetched before the insert and assigned to ID. The insert then
                // writes it explicitly, and after Save the object and the tag call below both use
                // this id.
                ID = SqlControl.GetPrimaryKeyValue("BLOG_Album");
                strSql = "insert into BLOG_Album(id,[name],[desc],orderid,addtime,isopen) values ('" + ID + "',@name,@desc,'" + OrderID + "','" + AddTime + "','" + IsOpen + "')";
            }
            // Exactly two parameters, matching the @name and @desc markers that both the update
            // and the insert statements use.
            DBParameter[] ps = new DBParameter[2];
            ps[0] = new DBParameter( System.Data.DbType.String, "name", Name );
            ps[1] = new DBParameter( System.Data.DbType.String, "desc", Desc );
            SqlControl.NonQuery(strSql, ps);
            //添加标签
            string tags=TAGS.Replace("，",",");
            // Example: TAGS "a，b,c" becomes "a,b,c" and then {"a","b","c"}. An empty TAGS still
            // splits into one empty element, so AddTag is called on every successful save.
            TagHelper.AddTag(tags.Split(new char[]{','}), "BLOG_ALBUM", ID);
            return "1";
        }
        /// <summary>
        /// 删除相册
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string Delete(int id)
        {
            // Removes the album's link rows before the album row itself. The files rows and the
            // album's comments in BLOG_Album_COMMENT are not touched here.
            AlbumFile.DeleteFiles(id);
            SqlControl.NonQuery("delete from BLOG_Album where id='" + id + "'");
            return "1";
        }
        /// <summary>
        /// 设置默认显示
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="fid"></param>
        /// <returns></returns>
        public static string SetDefaultPhoto(int aid, int fid)
        {
            // fid is a BLOG_Album_File id, as GetAlbum and IsDefaultFile expect. Nothing checks
            // that the row belongs to album aid.
            SqlControl.NonQuery("update BLOG_Album set DefaultPhotoID='" + fid + "' where id='" + aid + "'");
            return "1";
        }
        /// <summary>
        /// 获得所有相册
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAlbumsDataTable()
        {
            // Includes closed albums and sorts by ascending orderid, unlike the paged GetAlbums,
            // which shows only open albums in descending order.
            return SqlControl.GetDataTable("select * from BLOG_Album order by orderid");
        }
        /// <summary>
        /// 获得所有相册
        /// </summary>
        /// <returns></returns>
        public static List<Album> GetAlbums()
        {
            // Each row is reloaded through GetAlbum, so every album in the list carries its
            // photos. The cost is several queries per album.
            List<Album> albums = new List<Album>();
            DataTable dt = GetAlbumsDataTable();
            foreach (DataRow dr in dt.Rows)
            {
                albums.Add(GetAlbum(Convert.ToInt32(dr["ID"])));
            }
            return albums;
        }
        /// <summary>
        /// 获得相册
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Album GetAlbum(int id)
        {
            Album a = new Album();
            // If the id matches no row, or more than one, the returned Album keeps its defaults,
            // with ID 0 and an empty Name. Callers can test ID to tell.
            DataTable dt=SqlControl.GetDataTable("select * from BLOG_Album where id='"+id+"'");
            if(dt.Rows.Count==1)
            {
                a.ID = id;
                a.AddTime = Convert.ToDateTime(dt.Rows[0]["ADDTIME"]);
                // A NULL DefaultPhotoID leaves the property at 0, and the thumbnail query below
                // then finds no row.
                if (dt.Rows[0]["DefaultPhotoID"] != null && dt.Rows[0]["DefaultPhotoID"] != DBNull.Value)
                    a.DefaultPhotoID = Convert.ToInt32(dt.Rows[0]["DefaultPhotoID"]);
                a.Desc = dt.Rows[0]["desc"].ToString();
                a.IsOpen = Convert.ToInt32(dt.Rows[0]["isopen"]);
                a.Name = dt.Rows[0]["name"].ToString();
                a.OrderID = Convert.ToInt32( dt.Rows[0]["orderid"]);
                a.Photos = AlbumFile.GetAlbumFiles(id);
                //相册默认缩略图
                DataTable dt1 = SqlControl.GetDataTable("select savepath,filecode,filename from files where id in (select fileid from BLOG_Album_File where id in (select DefaultPhotoID from blog_album where id='"+Convert.ToInt32(dt.Rows[0]["ID"])+"'))");
                if (dt1.Rows.Count == 1)
                {
                    a.DefaultThumbPhotoUrl = dt1.Rows[0]["savepath"]+"/Thumb_"+ dt1.Rows[0]["filename"];
                }
            }
            return a;
        }
        /// <summary>
        /// 获得相册列表分页
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="pageindex"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        public static List<Album> GetAlbums(int pagesize, int pageindex, out int pages)
        {
            List<Album> albums = new List<Album>();
            int TotalCount = 0;
            // Only open albums, newest orderid first. TotalCount receives the row total from
            // GetDataTableByPage and is used below to count pages.
            DataTable dt = SqlControl.GetDataTableByPage("select * from BLOG_Album where isopen=1 order by orderid desc", pageindex, pagesize, out TotalCount);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Built straight from the page row, not through GetAlbum. Only ID, AddTime,
                    // Name, Desc and the thumbnail are set; Photos stays empty and OrderID,
                    // IsOpen, DefaultPhotoID and TAGS keep their defaults.
                    Album a = new Album();
                    a.ID = Convert.ToInt32(dr["ID"]);
                    a.AddTime = Convert.ToDateTime(dr["ADDTIME"]);
                    a.Name = dr["name"].ToString();
                    a.Desc = dr["desc"].ToString();
                    //相册默认缩略图
                    DataTable dt1 = SqlControl.GetDataTable("select savepath,filecode,filename from files where id in (select fileid from BLOG_Album_File where id in (select DefaultPhotoID from blog_album where id='" + Convert.ToInt32(dr["ID"]) + "'))");
                    if (dt1.Rows.Count == 1)
                    {
                        a.DefaultThumbPhotoUrl = dt1.Rows[0]["savepath"] + "/Thumb_" + dt1.Rows[0]["filename"];
                    }
                    else
                    {
                        // With no default photo, the thumbnail falls back to AlbumDefault.jpg in
                        // the Images folder of the template set in the portal framework's UseTemp.
                        a.DefaultThumbPhotoUrl = Common.Utils.RelativeWebRoot + "/Templates/" + BraneLio.Portals.FrameWorkController.PortalFrameWork().UseTemp + "/Images/AlbumDefault.jpg";
                    }
                    albums.Add(a);
                }
            }
            // Rounds up: 23 albums at pagesize 10 give 2 from the division, plus 1 for the
            // remainder 3, so 3 pages. pagesize must be above zero, or the division throws.
            pages = TotalCount / pagesize;
            if (TotalCount % pagesize > 0)
            {
                pages = pages + 1;
            }
            return albums;
        }
        /// <summary>
        /// 开启/关闭相册
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string OpenAlbum(int id)
        {
            // Toggles the flag in one statement: 1 becomes 0 and 0 becomes 1. Any other stored
            // value is mapped by the same formula, so 2 would become -1.
            string sql = "update BLOG_Album set isopen=1-isopen where id='" + id + "'";
            SqlControl.NonQuery(sql);
            return "1";
        }
        /// <summary>
        /// 获得相册中照片数量
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static int GetAlbumNum(int aid)
        {
            // Counts link rows for the album, without checking that their files rows still exist.
            return Convert.ToInt32(SqlControl.GetScalar("select count(*) from BLOG_Album_File where aid='" + aid + "'"));
        }
	}
    /// <summary>
    /// AlbumFile 的摘要说明
    /// </summary>
    public class AlbumFile
    {
        public AlbumFile()
        {
            
        }
        /// <summary>
        /// Zero means a new link row. Save inserts while ID is not above zero, and the insert does
        /// not write the new id back into this property.
        /// </summary>
        private int _id = 0;
        private int _aid = 0;
        /// <summary>
        /// Id of the row in the files table that holds the image; GetAlbumFile reads savepath and
        /// filename from that row.
        /// </summary>
        private int _fid = 0;
        private string _desc = "";
        private string _camaddr = "";
        /// <summary>
        /// Defaults to the moment the object is built. Save writes it as given, so a new photo
        /// without an explicit time gets that moment.
        /// </summary>
        private DateTime _camtime = DateTime.Now;
        private int _orderid = 0;
        private string _thumburl = "";
        private string _imgurl = "";
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 相册ID
        /// </summary>
        public int AlbumID
        {
            set { _aid = value; }
            get { return _aid; }
        }
        /// <summary>
        /// 文件ID
        /// </summary>
        public int FileID
        {
            set { _fid = value; }
            get { return _fid; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Desc
        {
            set { _desc = value; }
            get { return _desc; }
        }
        /// <summary>
        /// 拍摄地址
        /// </summary>
        public string CamAddr
        {
            set { _camaddr = value; }
            get { return _camaddr; }
        }
        /// <summary>
        /// 拍摄时间
        /// </summary>
        public DateTime CamTime
        {
            set { _camtime = value; }
            get { return _camtime; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int OrderID
        {
            set { _orderid = value; }
            get { return _orderid; }
        }
        /// <summary>
        /// Set only by GetAlbumFile, to savepath + "/Thumb_" + filename of the linked files row.
        /// Save never writes it.
        /// </summary>
        public string ThumbImageUrl
        {
            get { return _thumburl; }
            set { _thumburl = value; }
        }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUrl
        {
            get { return _imgurl; }
            set { _imgurl = value; }
        }
        
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public string Save()
        {
            // AlbumID and FileID are required only for new rows. For an existing row both checks
            // pass, because the update does not touch AID or FILEID.
            if (AlbumID<1 && ID<1)
            {
                return "请选择相册";
            }
            if (FileID < 1 && ID<1)
            {
                return "请选择照片";
            }
            string strSql = "";
            if (ID > 0)
            {
                // Updates description, order, time and place only. A photo cannot be moved to
                // another album or file through Save.
                strSql = "update BLOG_Album_File set [DESC]=@desc,ORDERID='" + OrderID + "',CAMTIME='" + CamTime + "',CAMADDR=@camaddr where id='" + ID + "'";
            }
            else
            {
                // No id column is written. ID stays 0 on this object after the insert, so calling
                // Save again inserts a second row.
                strSql = "insert into BLOG_Album_File(AID,FILEID,[DESC],ORDERID,CAMTIME,CAMADDR) values ('" + AlbumID + "','" + FileID + "',@desc,'" + OrderID + "','" + CamTime + "',@camaddr)";
            }
            DBParameter[] ps = new DBParameter[2];
            ps[0] = new DBParameter(System.Data.DbType.String, "desc", Desc);
            ps[1] = new DBParameter(System.Data.DbType.String, "camaddr", CamAddr);
            SqlControl.NonQuery(strSql, ps);
            return "1";
        }
        /// <summary>
        /// 指定的文件ID是否为相册默认图片
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsDefaultFile(int aid, int id)
        {
            // The join yields a row only when album aid's DefaultPhotoID equals link id id. A
            // count above zero therefore means id is that album's default photo.
            string strSql = "select COUNT(*) from BLOG_Album_File as a join BLOG_Album as b on B.DefaultPhotoID=A.id where B.id='" + aid + "' and A.id='" + id + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(strSql)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string Delete(int id)
        {
            // An album whose DefaultPhotoID points at this row keeps that value, and its thumbnail
            // lookups then find no files row.
            SqlControl.NonQuery("delete from BLOG_Album_File where id='" + id + "'");
            return "1";
        }
        /// <summary>
        /// 删除相册中的所有照片
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static string DeleteFiles(int aid)
        {
            // Used by Album.Delete to drop every link row of an album in one statement.
            SqlControl.NonQuery("delete from BLOG_Album_File where aid='" + aid + "'");
            return "1";
        }
        /// <summary>
        /// 获得相册中照片的DataTable
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static DataTable GetAlbumFileDataTable(int aid)
        {
            // The left join keeps link rows whose files row is missing, with NULL file columns.
            // Rows come in ascending orderid.
            return SqlControl.GetDataTable("select a.*,b.savepath,b.filecode,b.filename from BLOG_Album_File as A left join Files as B on A.FILEID=B.ID where aid='" + aid + "' order by orderid");
        }
        /// <summary>
        /// 获得相册中照片的集合
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static List<AlbumFile> GetAlbumFiles(int aid)
        {
            List<AlbumFile> afs = new List<AlbumFile>();
            DataTable dt = GetAlbumFileDataTable(aid);
            foreach (DataRow dr in dt.Rows)
            {
                // Only the ID column of each joined row is used. Each photo is then reloaded
                // through GetAlbumFile, which costs two more queries per photo.
                afs.Add(GetAlbumFile(int.Parse(dr["ID"].ToString())));
            }
            return afs;
        }
        /// <summary>
        /// 获得相册中的照片
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AlbumFile GetAlbumFile(int id)
        {
            AlbumFile af = new AlbumFile();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_Album_File where id='"+id+"'");
            // A missing id gives an AlbumFile with ID 0 and empty URLs, not null.
            if (dt.Rows.Count == 1)
            {
                af.ID = id;
                af.AlbumID = Convert.ToInt32(dt.Rows[0]["aid"]);
                af.CamAddr = dt.Rows[0]["camaddr"].ToString();
                af.CamTime = Convert.ToDateTime(dt.Rows[0]["camtime"]);
                af.Desc = dt.Rows[0]["desc"].ToString();
                af.FileID = Convert.ToInt32(dt.Rows[0]["fileid"]);
                af.OrderID = Convert.ToInt32(dt.Rows[0]["orderid"]);
                // If the files row is absent, both URLs stay empty while the other fields are
                // still filled.
                DataTable dt1 = SqlControl.GetDataTable("select savepath,filecode,filename from files where id='"+dt.Rows[0]["fileid"]+"'");
                if (dt1.Rows.Count == 1)
                {
                    // Example: savepath "/up" and filename "b.jpg" give "/up/Thumb_b.jpg" here and
                    // "/up/b.jpg" below.
                    af.ThumbImageUrl = dt1.Rows[0]["savepath"] + "/Thumb_" + dt1.Rows[0]["filename"];
                    af.ImageUrl = dt1.Rows[0]["savepath"] + "/" + dt1.Rows[0]["filename"];
                }
            }
            return af;
        }

    }
}
