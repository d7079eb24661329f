/*
 * Stores metadata for uploaded files in the Files table and manages the physical files under each
 * record's SAVEPATH. A Files instance is a plain record. The static methods build SQL text, escape
 * string values with SqlStr, and run it through SqlControl. GetFile(int) is the shared lookup: the
 * delete, path, link, download and note methods load the record first, and most of them treat ID 0
 * as not found. A file counts as unused while REFTABLE is empty and REFID is -1. SetFileInUse and
 * SetFileNotInUse move a file between states, and GetFiles can filter on that state.
 */
using System;
using System.Data;
using BraneLio.WebControl;
namespace BraneLio.WebControl
{

	/// <summary>
	/// WebControl.Files 的摘要说明。
	/// </summary>
	public class Files
	{
		/// <summary>
		/// Zero means the record has not been stored. AddFiles inserts when ID is not positive and
		/// updates otherwise, and GetFile leaves ID at zero when no single row matches.
		/// </summary>
		private int _id = 0;
		private string _filecode = "";
		private string _filename = "";
		private string _oldname = "";
		private string _filetype = "";
		private string _EXTENSION = "";
		private string _filenote = "";
		private string _savepath = "";
		private int _filesize = 0;
		/// <summary>
		/// Both timestamps default to the moment the instance is created, so a new record gets the
		/// current time unless the caller sets another.
		/// </summary>
		private DateTime _uptime = DateTime.Now;
		private DateTime _lastupdate = DateTime.Now;
		private int _upuid = 0;
		/// <summary>
		/// REFTABLE and REFID tie the file to the record that uses it. An empty table with REFID -1
		/// is the unused state that GetFiles tests for.
		/// </summary>
		private string _reftable = "";
		private int _refid = 0;
		
		public int ID
		{
			get{ return _id; }
			set{ _id = value; }
		}
		public string FileCode
		{
			get{ return _filecode; }
			set{ _filecode = value; }
		}
		public string FILENAME
		{
			get{ return _filename; }
			set{ _filename = value; }
		}
		public string OLDNAME
		{
			get{ return _oldname; }
			set{ _oldname = value; }
		}
		public string FILETYPE
		{
			get{ return _filetype; }
			set{ _filetype = value; }
		}
		public string EXTENSION
		{
			get{ return _EXTENSION; }
			set{ _EXTENSION = value; }
		}
		public string FILENOTE
		{
			get{ return _filenote; }
			set{ _filenote = value; }
		}
		public string SAVEPATH
		{
			get{ return _savepath; }
			set{ _savepath = value; }
		}
		public int FILESIZE
		{
			get{ return _filesize; }
			set{ _filesize = value; }
		}
		public DateTime UPTIME
		{
			get{ return _uptime; }
			set{ _uptime = value; }
		}
		public DateTime LASTUPDATE
		{
			get{ return _lastupdate; }
			set{ _lastupdate = value; }
		}
		public int UPUID
		{
			get{ return _upuid; }
			set{ _upuid = value; }
		}
		public string REFTABLE
		{
			get{ return _reftable; }
			set{ _reftable = value; }
		}
		public int REFID
		{
			get{ return _refid; }
			set{ _refid = value; }
		}

		
		
		#region 方法
		
		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="value">字符串</param>
		/// <returns></returns>
		private static string SqlStr(string value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal; for
			// example, it's becomes it''s. Null passes through as null.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 添加文件
		/// </summary>
		/// <param name="file">文件对像</param>
		/// <returns>1表示成功</returns>
		public static string AddFiles(Files file)
		{
			string strSql="";
			// A positive ID updates only LASTUPDATE, FILENOTE and OLDNAME, and all other columns
			// are written only on insert. ID is not in the insert column list. Dates are
			// concatenated using the default DateTime text form of the current culture.
			if(file.ID>0)
				strSql="update Files set LASTUPDATE='"+file.LASTUPDATE+"',FILENOTE='"+SqlStr(file.FILENOTE)+"',OLDNAME='"+SqlStr(file.OLDNAME)+"' where ID='"+file.ID+"'";
			else
                strSql = "insert into Files(FILECODE,FILENAME,OLDNAME,FILETYPE,SAVEPATH,FILESIZE,UPTIME,LASTUPDATE,UPUID,REFTABLE,REFID,EXTENSION,FILENOTE) values ('" + SqlStr(file.FileCode) + "','" + SqlStr(file.FILENAME) + "','" + SqlStr(file.OLDNAME) + "','" + SqlStr(file.FILETYPE) + "','" + SqlStr(file.SAVEPATH) + "','" + file.FILESIZE + "','" + file.UPTIME + "','" + file.LASTUPDATE + "','" + file.UPUID + "','" + SqlStr(file.REFTABLE) + "','" + file.REFID + "','" + SqlStr(file.EXTENSION) + "','" + SqlStr(file.FILENOTE) + "')";
			
            // The result of NonQuery is not inspected, so "1" is returned whenever no exception is
            // thrown.
            SqlControl.NonQuery(strSql);  
			return "1";
		}
		

		
		/// <summary>
		/// 获取某个用户上传的未使用的文件
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public static System.Data.DataTable GetFiles(int UserID)
		{
			// Chains to GetFiles(UserID, null, false): no type filter, and only unused files.
			return GetFiles(UserID,null);
		}
		/// <summary>
		/// 获取某个用户上传的未使用的文件
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="type">文件类型</param>
		/// <returns></returns>
		public static System.Data.DataTable GetFiles(int UserID, string type)
		{
			return GetFiles(UserID,type,false);
		}
		/// <summary>
		/// 获取某个用户上传的文件
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public static System.Data.DataTable GetFiles(int UserID,bool IsUsed)
		{
			return GetFiles(UserID, null , IsUsed);
		}
		/// <summary>
		/// 获取某个用户上传的文件
		/// </summary>
		/// <param name="UserID">用户</param>
		/// <param name="type">文件类型</param>
		/// <param name="IsUsed">是否包括已使用的</param>
		/// <returns>文件数据表</returns>
		public static System.Data.DataTable GetFiles(int UserID,string type,bool IsUsed)
		{
			string strSql;
			strSql="select * from Files where UPUID='"+UserID+"'";
			// Without IsUsed, keeps only files not attached to any record, which is the state
			// SetFileNotInUse writes (REFTABLE NULL, REFID -1).
			if(!IsUsed)
				strSql+=" and ((REFTABLE is null or REFTABLE='') and (REFID is null or REFID=-1))";
			if(type!=null && type!="")
			{
				// Maps the type code to its File_Type ID and then to the extensions registered for
				// it, so files match on their stored EXTENSION, not on FILETYPE.
				strSql+=" and EXTENSION in (select EXTENSION from FILE_TYPE_EXTENSION where TYPEID= (select ID from File_Type where TYPECODE='"+SqlStr(type)+"'))";
			}
			return SqlControl.GetDataTable ( strSql );
		}
		/// <summary>
		/// 获取全部文件
		/// </summary>
		/// <returns></returns>
		public static System.Data.DataTable GetFiles()
		{
			string strSql;
			strSql="select * from Files";
			return SqlControl.GetDataTable ( strSql );
		}

		/// <summary>
		/// 根据ID集合获取文件集合
		/// </summary>
		/// <param name="IDs">ID集合</param>
		/// <returns></returns>
		public static  System.Data.DataTable GetFilesByID(string IDs)
		{
			// Each comma-separated part becomes an integer before it reaches the SQL, and parts
			// that fail to parse become -1. For example, "3, x,7" becomes "3,-1,7", and a null or
			// empty list becomes "-1".
			if(string.IsNullOrEmpty(IDs))IDs="-1";
			string[] parts=IDs.Split(',');
			for(int i=0;i<parts.Length;i++)
			{
				int id;
				if(!int.TryParse(parts[i].Trim(),out id))id=-1;
				parts[i]=id.ToString();
			}
			IDs=string.Join(",",parts);
			string strSql="select * from Files where ID in ("+IDs+")";
			return SqlControl.GetDataTable(strSql);
		}
		/// <summary>
		/// 根据文件ID获取文件信息
		/// </summary>
		/// <param name="FileID">文件ID</param>
		/// <returns></returns>
		public static Files GetFile(int FileID)
		{
			// Returns a new instance even when nothing matches. With zero or several rows, ID
			// stays 0 and every other field keeps its default, which is how callers detect a
			// missing file.
			Files file=new Files();
			System.Data.DataTable dt=SqlControl.GetDataTable("select * from Files where ID='"+FileID+"'");
			if(dt.Rows.Count==1)
			{
				file.ID=FileID;
				file.FileCode=dt.Rows[0]["FILECODE"].ToString();
				file.OLDNAME=dt.Rows[0]["OLDNAME"].ToString();
				// Numeric and date columns are converted through their string form, so a NULL in
				// REFID, UPUID, FILESIZE or a date column makes Convert throw instead of yielding
				// a default.
				file.REFID=Convert.ToInt32(dt.Rows[0]["REFID"].ToString());
				file.REFTABLE=dt.Rows[0]["REFTABLE"].ToString();
				file.SAVEPATH=dt.Rows[0]["SAVEPATH"].ToString();
				file.UPTIME=Convert.ToDateTime(dt.Rows[0]["UPTIME"].ToString());
				file.LASTUPDATE=Convert.ToDateTime(dt.Rows[0]["LASTUPDATE"].ToString());
				file.UPUID=Convert.ToInt32(dt.Rows[0]["UPUID"].ToString());
				file.FILETYPE=dt.Rows[0]["FILETYPE"].ToString();
				file.FILESIZE=Convert.ToInt32(dt.Rows[0]["FILESIZE"].ToString());
				file.FILENOTE=dt.Rows[0]["FILENOTE"].ToString();
				file.FILENAME=dt.Rows[0]["FILENAME"].ToString();
				file.EXTENSION=dt.Rows[0]["EXTENSION"].ToString();
			}
			return file;
		}
		/// <summary>
		/// 获取文件包括上传用户、上传时间等信息
		/// </summary>
		/// <param name="code">文件标识,利用文件代令获取</param>
		/// <returns></returns>
		public static Files GetFile(string code)
		{
			Files file=new Files();
			// Uses the same mapping as GetFile(int) but is keyed on FILECODE, the value that
			// appears in download links. ID is read from the row, so an unknown code still yields
			// ID 0.
			System.Data.DataTable dt=SqlControl.GetDataTable("select * from Files where FILECODE='"+SqlStr(code)+"'");
			if(dt.Rows.Count==1)
			{
				file.ID=Convert.ToInt32(dt.Rows[0]["ID"].ToString());
				file.FileCode=code;
				file.OLDNAME=dt.Rows[0]["OLDNAME"].ToString();
				file.REFID=Convert.ToInt32(dt.Rows[0]["REFID"].ToString());
				file.REFTABLE=dt.Rows[0]["REFTABLE"].ToString();
				file.SAVEPATH=dt.Rows[0]["SAVEPATH"].ToString();
				file.UPTIME=Convert.ToDateTime(dt.Rows[0]["UPTIME"].ToString());
				file.LASTUPDATE=Convert.ToDateTime(dt.Rows[0]["LASTUPDATE"].ToString());
				file.UPUID=Convert.ToInt32(dt.Rows[0]["UPUID"].ToString());
				file.FILETYPE=dt.Rows[0]["FILETYPE"].ToString();
				file.FILESIZE=Convert.ToInt32(dt.Rows[0]["FILESIZE"].ToString());
				file.FILENOTE=dt.Rows[0]["FILENOTE"].ToString();
				file.FILENAME=dt.Rows[0]["FILENAME"].ToString();
				file.EXTENSION=dt.Rows[0]["EXTENSION"].ToString();
			}
			return file;
		}
		
		/// <summary>
		/// 修改文件备注和名称
		/// </summary>
		/// <param name="FileID">文件ID</param>
		/// <param name="FileNote">备注</param>
		/// <param name="OLDNAME">原文件名</param>
		/// <returns></returns>
		public static string SetFileNote(int FileID,string FileNote,string OLDNAME)
		{
			// A null OLDNAME throws here instead of producing the message.
			if(OLDNAME.Length<1)
				return "请输入文件名";
			Files f=GetFile(FileID);
			// The stored extension is carried over to the new name: stored "report.docx" with new
			// name "summary" gives "summary.docx". If the stored name has no dot, or the ID is
			// unknown so OLDNAME is empty, the new name is used unchanged.
			int dot=f.OLDNAME.LastIndexOf(".");
            SqlControl.NonQuery("update Files set LASTUPDATE='" + DateTime.Now + "',FILENOTE='" + SqlStr(FileNote) + "',OLDNAME='" + SqlStr(OLDNAME + (dot < 0 ? "" : f.OLDNAME.Substring(dot, f.OLDNAME.Length - dot))) + "' where ID='" + FileID + "'");
			return "1";
		}
		/// <summary>
		/// 删除文件，同时删除物理文件及缩略图
		/// </summary>
		/// <param name="FileID">文件ID</param>
		/// <returns></returns>
		public static string DelFile(int FileID)
		{
			Files file=GetFile(FileID);
			// An unknown ID skips all work but still returns "1".
			if(file.ID>0)
			{
				// The physical file and its thumbnail (same name with the "Thumb_" prefix that
				// Upload writes) are each removed only if present, before the row is deleted.
				string FilePath=file.SAVEPATH+"/"+file.FILENAME;
				if(System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(FilePath)))
				{
					System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(FilePath));
				}
				if(System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(file.SAVEPATH+"/Thumb_"+file.FILENAME)))
				{
					System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(file.SAVEPATH+"/Thumb_"+file.FILENAME));
				}
				SqlControl.NonQuery("delete from FILES where ID='"+FileID+"'");
			}
			return "1";
		}
		/// <summary>
		/// 删除相关的全部文件，同时删除物理文件及缩略图
		/// </summary>
		/// <param name="RefTable">相关表</param>
		/// <param name="RefID">相关ID</param>
		/// <returns></returns>
		public static string DelFile(string RefTable,int RefID)
		{
			// Deletes each matching row through DelFile(int), so each record's physical file and
			// thumbnail are removed with it.
			System.Data.DataTable dt=SqlControl.GetDataTable("select ID from Files where REFTABLE='"+SqlStr(RefTable)+"' and REFID='"+RefID+"'");
			if(dt.Rows.Count>0)
			{
				for(int y=0;y<dt.Rows.Count;y++)
				{
					DelFile(Convert.ToInt32(dt.Rows[y]["ID"]));
				}
			}
			return "1";
		}
		/// <summary>
		/// 实际存贮路径
		/// </summary>
		/// <param name="FileID">文件ID</param>
		/// <returns></returns>
		public static string GetFilePath(int FileID)
		{
			Files file=GetFile(FileID);
			// Returns the virtual path SAVEPATH/FILENAME, not a disk path, or null for an unknown
			// ID.
			if(file.ID>0)
			{
				return file.SAVEPATH+"/"+file.FILENAME;
			}
			return null;
		}
		/// <summary>
		/// 获取文件下载链接的HTML代码
		/// </summary>
		/// <param name="FileID"></param>
		/// <returns></returns>
		public static string GetFileHtml(int FileID)
		{
			Files file=GetFile(FileID);
			if(file.ID>0)
			{
				string FileHTML="";
				// The link targets File/{FileCode}.aspx under the web root. The note goes into the
				// title attribute and the original name into the link text, and both are
				// HTML-encoded.
				if(GetFileType(file.EXTENSION)=="IMAGE")
				{
					FileHTML="<a target=_blank href=\""+BraneLio.Common.Utils.RelativeWebRoot+"/File/"+file.FileCode+".aspx\" title=\""+System.Web.HttpUtility.HtmlAttributeEncode(file.FILENOTE)+"\">"+System.Web.HttpUtility.HtmlEncode(file.OLDNAME)+"</a>";
				}
				else
				{
					FileHTML="<a target=_blank href=\""+BraneLio.Common.Utils.RelativeWebRoot+"/File/"+file.FileCode+".aspx\" title=\""+System.Web.HttpUtility.HtmlAttributeEncode(file.FILENOTE)+"\">"+System.Web.HttpUtility.HtmlEncode(file.OLDNAME)+"</a>";
				}
				return FileHTML;
			}
			return null;
		}
		/// <summary>
		/// 获取文件类型
		/// </summary>
		/// <param name="FileType">扩展名</param>
		/// <returns></returns>
		public static string GetFileType(string FileType)
		{
			// Expects the extension without a dot, such as "jpg", as Upload stores it. When
			// GetScalar returns null the method returns null, and Upload skips any file for which
			// that happens.
			string strSql="select typecode from File_Type where ID in (select typeid from FILE_TYPE_EXTENSION where EXTENSION='"+SqlStr(FileType)+"')";
			object typeCode=SqlControl.GetScalar(strSql);
			if(typeCode==null)
			{
				return null;
			}
			else
				return typeCode.ToString();
		}
		/// <summary>
		/// 获取文件上传类型
		/// </summary>
		/// <returns></returns>
		public static string GetUploadFileType(string typecode,out string  typedesc,out decimal typesize) 
		{
			string strSql="select * from File_Type where typecode='"+SqlStr(typecode)+"'";
			System.Data.DataTable dt=SqlControl.GetDataTable(strSql);
            // When the code does not match exactly one type, typesize stays 0, typedesc is empty
            // and the returned string is empty.
            string extensions = "";typesize=0;
			if (dt.Rows.Count==1)
			{
				// The description reads "TYPENAME(TYPENOTE)". The extensions come back as a filter
				// string such as "*jpg;*png;", each prefixed with an asterisk and followed by a
				// semicolon.
				typedesc=dt.Rows[0]["TYPENAME"].ToString()+"("+dt.Rows[0]["TYPENOTE"].ToString()+")";
				typesize=Convert.ToDecimal(dt.Rows[0]["TYPESIZE"]);
				System.Data.DataTable t=SqlControl.GetDataTable("select EXTENSION from FILE_TYPE_EXTENSION where TYPEID='"+dt.Rows[0]["ID"]+"'");
				if(t.Rows.Count>0)
				{
					for(int y=0;y<t.Rows.Count;y++)
					{
						extensions+="*"+t.Rows[y]["EXTENSION"].ToString()+";";
					}
				}
			}
			else
			{
				typedesc="";
			}
			return extensions;
		}

		

		/// <summary>
		/// 下载文件
		/// </summary>
		/// <param name="FileID">文件ID</param>
		public static void DownLoadFile(System.Web.HttpRequest _Request,System.Web.HttpResponse _Response,int FileID)
		{
			Files file=GetFile(FileID);
			if(file.ID>0)
			{
				string FilePath=file.SAVEPATH+"/"+file.FILENAME;
				if(System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(FilePath)))
				{
					// ResponseFile treats 500*1024 as bytes per second. Its result is not acted
					// on, and nothing is written when the record or the file is missing.
					if(ResponseFile(_Request,_Response,file.OLDNAME,System.Web.HttpContext.Current.Server.MapPath(FilePath),500*1024))
					{
						
					}
				}
			}
		}
		/// <summary>
		/// 断点续传，下载文件
		/// </summary>
		/// <param name="_fileName">下载文件名</param>
		/// <param name="_fullPath">带文件名下载路径</param>
		/// <param name="_speed">下载速度_speed(kb)</param> 
		public static bool ResponseFile(System.Web.HttpRequest _Request,System.Web.HttpResponse _Response,string _fileName,string _fullPath,long _speed)
		{
			try
			{
				// FileShare.ReadWrite lets other handles read and write the file while it is
				// streamed. The reader and stream are closed in the inner finally.
				System.IO.FileStream myFile = new System.IO.FileStream(_fullPath,System.IO.FileMode.Open,System.IO.FileAccess.Read,System.IO.FileShare.ReadWrite,1024*4,true);
				System.IO.BinaryReader br = new System.IO.BinaryReader(myFile);
				try
				{
					_Response.AddHeader("Accept-Ranges", "bytes");  //定义资源长度的计量单位为字节
					// With buffering off, each packet goes to the client as it is written, not
					// after the whole file.
					_Response.Buffer = false; 
					Int64 fileLength = myFile.Length;            //设置文件大小变量FileLength
					Int64 startBytes = 0;              //设置开始变量startBytes
					double pack = 1024*10;          //设置传输数据包大小pack
					// Sleep per packet in milliseconds, with _speed as bytes per second. With
					// 10240-byte packets and 500*1024 from DownLoadFile,
					// floor(1000*10240/512000)+1 = 21 ms, just under 500 KB per second.
					int sleep = (int)Math.Floor(1000 * pack / _speed) + 1; //计算实际传输速度sleep
					if (_Request.Headers["Range"] != null)
					{
						_Response.StatusCode = 206;              //将响应的状态码设定为 206
						// Only the start of the range is used. "bytes=1000-" or "bytes=1000-1999"
						// splits to "bytes", "1000", ..., so startBytes is 1000 and the file is
						// sent from there to its end.
						string[] range = _Request.Headers["Range"].Split(new char[] { '=', '-' }); //将Range的值分隔成字符串数组
						startBytes = Convert.ToInt64(range[1]);  //设置起始点位置startBytes
					}
					_Response.AddHeader("Content-Length", (fileLength - startBytes).ToString()); //指定文件长度
					if (_Request.Headers["Range"] != null)
					{
						// The end is always reported as the file's last byte, consistent with the
						// Content-Length above.
						_Response.AddHeader("Content-Range", string.Format(" bytes {0}-{1}/{2}", startBytes, fileLength - 1, fileLength));
					}
					_Response.AddHeader("Connection", "Keep-Alive");      //指定为永久连接
					_Response.ContentType = "application/octet-stream";
					_Response.AddHeader("Content-Disposition", "attachment; filename=" + System.Web.HttpUtility.UrlEncode(_fileName, System.Text.Encoding.UTF8));//指定文件名（客户端接收对话框显示的文件名).指定文件名时应同样指定响应的编码方式
					br.BaseStream.Seek(startBytes, System.IO.SeekOrigin.Begin);//把指针直接定位到位置startBytes
					// Runs one more iteration than the number of whole packets left. For 25000
					// bytes, floor(2.44)+1 = 3 reads of 10240, 10240 and 4520 bytes. ReadBytes
					// returns fewer bytes at the end, and an exact multiple ends with an empty
					// read.
					int maxCount = (int)Math.Floor((fileLength - startBytes) / pack) + 1; //设置最大传输数maxcount
					for (int i = 0; i < maxCount; i++)
					{
						if (_Response.IsClientConnected)                  //判断客户端连接状态
						{
							_Response.BinaryWrite(br.ReadBytes(int.Parse(pack.ToString())));
							System.Threading.Thread.Sleep(sleep);
						}
						else
						{
							// Setting i to maxCount ends the loop once the client has gone.
							i = maxCount;                              //停止下载发送
						}
					}
				}
				catch
				{
					// Any failure while streaming returns false, including a Range value
					// Convert.ToInt64 cannot parse. The outer catch covers a file that cannot be
					// opened.
					return false;
				}
				finally
				{
					br.Close();
					myFile.Close();
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 设置文件选择状态
		/// </summary>
		/// <param name="FileID">文件ID</param>
		/// <param name="refTable">文件相关表</param>
		/// <param name="refID">相关ID</param>
		public static void SetFileInUse(int FileID,string refTable,string refID)
		{
			// Claims the file only while it is unused (empty REFTABLE and REFID below 1), so a
			// file already attached elsewhere is left unchanged.
			SqlControl.NonQuery("update Files set REFTABLE='"+SqlStr(refTable)+"',REFID='"+SqlStr(refID)+"' where ID='"+FileID+"' and (REFTABLE is null or REFTABLE='') and REFID<1");
		}
		/// <summary>
		/// 设置文件未使用状态
		/// </summary>
		/// <param name="refTable"></param>
		/// <param name="refID"></param>
		public static void SetFileNotInUse(string refTable,string refID)
		{
			// Returns every file attached to the given record to the unused state that
			// GetFiles(..., false) selects.
			SqlControl.NonQuery("update Files set REFTABLE=NULL,REFID=-1 where REFTABLE='"+SqlStr(refTable)+"' and REFID='"+SqlStr(refID)+"'");
		}
		/// <summary>
		/// 生成缩略图
		/// </summary>
		/// <param name="originalImagePath">源图片路径</param>
		/// <param name="thumbnailPath">缩略图路径</param>
		/// <param name="width">指定的宽</param>
		/// <param name="height">指定的高</param>
		/// <param name="mode">指定缩略的方式（""HW-指定高宽但不保持比例“，”“W-按比例缩放，指定宽”， ”“H-按比例缩放，指定高”， "Cut" - 强制按指定高宽裁剪 ）</param>
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
		{
			// Exceptions from loading the image reach the caller; Upload wraps the call and
			// ignores them.
			System.Drawing.Image originalImage = System.Drawing.Image.FromFile(originalImagePath);

			int towidth = width;
			int toheight = height;

			int x = 0;
			int y = 0;
			int ow = originalImage.Width;
			int oh = originalImage.Height;

			// HW and unknown modes stretch to exactly width by height. W keeps the aspect ratio
			// from the width: 800x600 at width 200 gives height 600*200/800 = 150. H does the same
			// from the height.
			switch (mode)
			{
				case "HW":
					break;
				case "W":
					toheight = originalImage.Height * width / originalImage.Width;
					break;
				case "H":
					towidth = originalImage.Width * height / originalImage.Height;
					break;
				case "Cut":
					// Cut takes a centred crop of the source with the target's aspect ratio. For
					// 800x600 into 100x100, 1.33 > 1, so the source rectangle is 600x600 at x =
					// (800-600)/2 = 100, y = 0.
					if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
					{
						oh = originalImage.Height;
						ow = originalImage.Height * towidth / toheight;
						y = 0;
						x = (originalImage.Width - ow) / 2;
					}
					else
					{
						ow = originalImage.Width;
						oh = originalImage.Width * height / towidth;
						x = 0;
						y = (originalImage.Height - oh) / 2;
					}
					break;
				default:
					break;
			}
			System.Drawing.Image bitmap = new System.Drawing.Bitmap(towidth, toheight);

			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
			
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			
			g.Clear(System.Drawing.Color.Transparent);

			g.DrawImage(originalImage, new System.Drawing.Rectangle(0, 0, towidth, toheight),
				new System.Drawing.Rectangle(x, y, ow, oh),
				System.Drawing.GraphicsUnit.Pixel);

			try
			{
				// A failed save is ignored. The finally block disposes the GDI+ objects, which
				// also releases the hold Image.FromFile keeps on the source file.
				bitmap.Save(thumbnailPath);
			}
			catch
			{
				
			}
			finally
			{
				originalImage.Dispose();
				bitmap.Dispose();
				g.Dispose();
			}
		}
		/// <summary>
		/// 压缩指定ID的文件
		/// </summary>
		/// <param name="fid">文件ID</param>
		/// <param name="folder">压缩包保存的路径,相对路径</param>
		/// <param name="zipname">压缩包名称</param>
		/// <param name="note">压包包备注信息</param>
		public static void ZipCompression(int fid,string folder,string zipname,string note)
		{
			// folder is relative to the web root and mapped to disk, and the directory is created
			// if needed.
			folder=System.Web.HttpContext.Current.Server.MapPath(BraneLio.Common.Utils.RelativeWebRoot+folder);
			Files fi=GetFile(fid);
			System.IO.Directory.CreateDirectory(folder);
			// Adds the file with Compression.Store, so it is stored uncompressed. The entry is
			// named by OLDNAME with FILENOTE as its comment, and the archive is closed in finally
			// even if adding fails.
			System.IO.Compression.ZipStorer zip=System.IO.Compression.ZipStorer.Create(System.IO.Path.Combine(folder,zipname),note);
			string filePath=System.Web.HttpContext.Current.Server.MapPath(fi.SAVEPATH+"/"+fi.FILENAME);
			try
			{
				zip.AddFile(System.IO.Compression.ZipStorer.Compression.Store,filePath,fi.OLDNAME,fi.FILENOTE);
			}
			finally
			{
				zip.Close();
			}
		}
		/// <summary>
		/// 压缩指定ID集合的文件
		/// </summary>
		/// <param name="fids">文件ID集合</param>
		/// <param name="folder">压缩包保存的路径,相对路径</param>
		/// <param name="zipname">压缩包名称</param>
		/// <param name="note">压包包备注信息</param>
		public static void ZipCompression(int[] fids,string folder,string zipname,string note)
		{
			folder=System.Web.HttpContext.Current.Server.MapPath(BraneLio.Common.Utils.RelativeWebRoot+folder);
			System.IO.Directory.CreateDirectory(folder);
			System.IO.Compression.ZipStorer zip=System.IO.Compression.ZipStorer.Create(System.IO.Path.Combine(folder,zipname),note);
			try
			{
				// Entries are added in the order the IDs appear in fids.
				foreach(int id in fids)
				{
					Files fi=GetFile(id);
					string filePath=System.Web.HttpContext.Current.Server.MapPath(fi.SAVEPATH+"/"+fi.FILENAME);
					zip.AddFile(System.IO.Compression.ZipStorer.Compression.Store,filePath,fi.OLDNAME,fi.FILENOTE);	
				}
			}
			finally
			{
				//出错时也关闭压缩包，不留下未关闭的文件
				zip.Close();
			}
		}
		/// <summary>
		/// 保存压缩包
		/// </summary>
		/// <param name="uid">用户ID</param>
		/// <param name="folder">要保存压缩包的目录，相对于是相极对应的目录而言</param>
		/// <param name="fids">要压缩的文件ID使用“,”号隔开</param>
		/// <returns>为“1”表示成功，其它为失败说明</returns>
		public static string AddFileToZip(int uid,string folder,string fids)
		{
			if(fids.Length>0)
			{
				// Empty entries are dropped, so "3,,7" gives 3 and 7. A non-numeric entry makes
				// Int32.Parse throw. A string of only commas passes the length check and produces
				// an archive with no entries.
				string[] fs=fids.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
				int[] ids=new int[fs.Length];
				for(int i=0;i<fs.Length;i++)
					ids[i]=Int32.Parse(fs[i]);
				// Archives go into a yyyyMM subfolder of folder and get a hashed name built from a
				// new GUID, the user and the time.
				string month=string.Format("{0:yyyyMM}",DateTime.Now);
				string name=Security.MD5(Guid.NewGuid().ToString()+uid.ToString()+System.DateTime.Now.ToLongTimeString())+".zip";
				Files.ZipCompression(ids,folder+"/"+month,name,"");
				Files zip=new Files();
				zip.EXTENSION="zip";
				zip.FileCode=Security.MD5(name+Guid.NewGuid().ToString());
				zip.FILENAME=name;
				zip.FILENOTE="";
				// Size is read from the written archive. Convert.ToInt32 throws for archives
				// larger than int.MaxValue bytes.
				zip.FILESIZE=Convert.ToInt32(new System.IO.FileInfo(System.Web.HttpContext.Current.Server.MapPath(BraneLio.Common.Utils.RelativeWebRoot+folder+"/"+month+"/"+name)).Length);
				zip.LASTUPDATE=DateTime.Now;
				// OLDNAME, the name offered on download, is a yyyyMMddHHmmss timestamp plus a
				// fixed suffix. REFTABLE and REFID keep their defaults of empty and 0.
				zip.OLDNAME=string.Format("{0:yyyyMMddHHmmss}",DateTime.Now)+"压缩包.zip";
				zip.SAVEPATH=BraneLio.Common.Utils.RelativeWebRoot+folder+"/"+month;
				zip.UPTIME=DateTime.Now;
				zip.UPUID=uid;
				// AddFiles returns "1" on success, so both branches pass its result on.
				string result=AddFiles(zip);
				if (result=="1")
					return "1";
				else
					return result;
			}
			return "请选择需要压缩的文件";
		}
        #endregion
    }
}
