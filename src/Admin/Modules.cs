/*
 * Manages modules and the page files attached to them in BraneLio_Module and BraneLio_Module_File.
 * Module rows also link to tabs through BraneLio_Tab_Module. Save and delete helpers return "1" on
 * success or a message string for the caller to show. The parameterless getModuleFiles overload
 * scans ~/Modules on disk for .aspx files to offer as choices. The one taking an id reads the
 * files already attached to a module.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace BraneLio.Admin
{
	public class Modules : System.Web.UI.Page
	{
		public static DataTable getModules()
		{
			string strSQL = "select * from BraneLio_Module order by ModuleName";
			return SqlControl.GetDataTable(strSQL);
		}
		public static DataTable getEditModule(string id)
		{
			string strSQL = "select * from BraneLio_Module where id='" + SqlText.Escape(id) + "'";
			return SqlControl.GetDataTable(strSQL);
		}
		public static string DelModule(string id)
		{
			try
			{
				// Tab links and file rows are deleted before the module row, all in one batch, so
				// no dependent row is left pointing at a missing module. Any exception yields the
				// failure message.
				string strSQL = "delete from BraneLio_Tab_Module where ModuleID='" + SqlText.Escape(id) + "';delete from BraneLio_Module_File where ModuleID='" + SqlText.Escape(id) + "';delete from BraneLio_Module where id='" + SqlText.Escape(id) + "'";
				SqlControl.NonQuery(strSQL);
				return "1";
			}
			catch
			{
				return "操作失败";
			}
		}
		public static string AddModule(string id, string ModuleName, string Keywords, string Description,string State,string DefaultFileID)
		{
			// A null ModuleName throws here instead of returning the message.
			if (ModuleName.Trim().Length < 1)
			{
				return "请输入模块名称";
			}
			// When editing, the module's own id is excluded, so keeping the same name is not
			// reported as a duplicate.
			string strSQL = "select count(id) from BraneLio_Module where (ModuleName='" + SqlText.Escape(ModuleName) + "')";
			if (id != null && id != "")
			{
				strSQL = strSQL + " and id<>'" + SqlText.Escape(id) + "'";
			}
			if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
			{
				return "该文件已经配置过模块或模块名称已经存在";
			}
			if (id != null && id.Trim()!="")
			{
                // Editing also refreshes AddTime to DateTime.Now and sets DefaultFileID. The
                // timestamp is written in the current culture's string format.
                strSQL = "update BraneLio_Module set ModuleName='" + SqlText.Escape(ModuleName) + "',Keywords='" + SqlText.Escape(Keywords) + "',";
				strSQL = strSQL + "Description='" + SqlText.Escape(Description) + "',AddTime='" + DateTime.Now.ToString() + "',state='" + SqlText.Escape(State) + "',DefaultFileID='" + SqlText.Escape(DefaultFileID) + "' where id='" + SqlText.Escape(id) + "'";
			}
			else
			{
				// New modules get no DefaultFileID. It can only be set by a later update.
				strSQL = "insert into BraneLio_Module(ModuleName,Keywords,Description,AddTime,state) values (";
				strSQL = strSQL + "'" + SqlText.Escape(ModuleName) + "','" + SqlText.Escape(Keywords) + "','" + SqlText.Escape(Description) + "','" + DateTime.Now.ToString() + "','" + SqlText.Escape(State) + "'";
				strSQL = strSQL + ")";
			}
			SqlControl.NonQuery(strSQL);
			return "1";
		}
		public static DataTable getModuleFiles(string id)
		{
			string strSQL = "select * from BraneLio_Module_File where ModuleID='" + SqlText.Escape(id) + "'";
			return SqlControl.GetDataTable(strSQL);
		}
		public static DataTable getModuleFile(string id)
		{
			string strSQL = "select * from BraneLio_Module_File where ID='" + SqlText.Escape(id) + "'";
			return SqlControl.GetDataTable(strSQL);
		}
		public static string AddModuleFile(string FileName,string FileNote, string ModuleID,string FileTitle,string Show)
		{
			if (FileName == "")
			{
				return "请选择文件";
			}
			if ((ModuleID == "" || ModuleID == null))
			{
				return "请先保存模块基本设置";
			}
			// The pair of file name and module decides the branch. An existing pair gets its
			// title, show flag and note updated; otherwise a new row is inserted.
			string strSQL="select count(id) from BraneLio_Module_File where filename='"+SqlText.Escape(FileName)+"' and ModuleID='"+SqlText.Escape(ModuleID)+"'";
			if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
			{
				strSQL = "update BraneLio_Module_File set filename='" + SqlText.Escape(FileName) + "',filetitle='"+SqlText.Escape(FileTitle)+"',show='"+SqlText.Escape(Show)+"',filenote='" + SqlText.Escape(FileNote) + "' where filename='"+SqlText.Escape(FileName)+"' and ModuleID='"+SqlText.Escape(ModuleID)+"'";
			}
			else
			{
				strSQL = "insert into BraneLio_Module_File(moduleid,filename,filenote,filetitle,show) values ('"+SqlText.Escape(ModuleID)+"','" + SqlText.Escape(FileName) + "','" + SqlText.Escape(FileNote) + "','"+SqlText.Escape(FileTitle)+"','"+SqlText.Escape(Show)+"')";
			}
			SqlControl.NonQuery(strSQL);
			return "1";
		}
		public static string DelModuleFile(string id)
		{
			SqlControl.NonQuery("delete from BraneLio_Module_File where id='"+SqlText.Escape(id)+"'");
			return "1";
		}


		#region 获取文件资源
		public static DataTable getModuleFiles()
		{
			DataTable dtFile = new DataTable();

			#region 创建列名
			DataColumn FileCol = new DataColumn();
			FileCol.ColumnName = "FileName";
			FileCol.DataType = typeof(String);
			dtFile.Columns.Add(FileCol);
			#endregion

			#region 获取模板
			// The search includes all subfolders of ~/Modules, but only files ending in .aspx.
			var strFile = Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Modules"), "*.aspx", SearchOption.AllDirectories);
			for (int i = 0; i < strFile.Length; i++)
			{
				DataRow NewRow = dtFile.NewRow();
				FileInfo fileInfor = new FileInfo(strFile[i]);
				// The site root path is cut off and separators are turned into forward slashes.
				// For example, with a root of "C:\site\", "C:\site\Modules\News\List.aspx" becomes
				// "/Modules/News/List.aspx".
				NewRow[0] = "/" + fileInfor.FullName.Replace(HttpContext.Current.Server.MapPath("~/"), "").Replace("\\", "/");
				dtFile.Rows.Add(NewRow);
			}
			#endregion
			return dtFile;
		}
		#endregion
	}
}
