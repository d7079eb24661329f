/*
 * Accepts multipart uploads from logged-in users. Each accepted file is saved under a month folder
 * inside ~/Files, optionally gets a thumbnail, and is recorded through Files.AddFiles. All
 * settings come from the pipe-separated folder query value, and the session's UserID becomes the
 * uploader. The response is 403 for a missing session or a folder outside ~/Files, and otherwise a
 * single space.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using BraneLio.WebControl;


namespace BraneLio.WebControl
{
	/// <summary>
	/// 文件上传控件。
	/// </summary>
	public class Upload:IHttpHandler,IRequiresSessionState
	{
		public Upload()
		{
		}

		/// <summary>
		/// The handler keeps no per-request fields, so one instance can serve many requests.
		/// </summary>
		public bool IsReusable
		{
			get{return true;}
		}
		
		public void ProcessRequest(HttpContext context)
		{
			//只接受已登录用户的上传
			if(context.Session["UserID"]==null)
			{
				context.Response.StatusCode=403;
				return;
			}
			if(context.Request.Files.Count>0)
			{
				//目录格式
				string folder=context.Request.QueryString["folder"].Split('|')[0]+"/"+string.Format("{0:yyyyMM}",DateTime.Now) ;
				//文件其它信息
				string[] txt=context.Request.QueryString["folder"].Split('|');
				string FileCode=txt[1];//用于生成文件名的码
				string REFTABLE=txt[2];//功能目录
				int REFID=Convert.ToInt32(txt[3]);//功能目录ID
				int UPUID=Convert.ToInt32(context.Session["UserID"]);//用户ID（当前登录用户）

				bool IsThum=(txt[5]=="1");//是否生成缩略图
				int ThumW=Convert.ToInt32(txt[6]);//缩略图宽
				int ThumH=Convert.ToInt32(txt[7]);//缩略图高
                string ThumMode = txt[8]; //缩略方式

				string saveFolder=context.Server.MapPath(BraneLio.Common.Utils.RelativeWebRoot+folder+"/");
				//只能保存到 ~/Files 目录下
				if(!saveFolder.StartsWith(context.Server.MapPath("~/Files").TrimEnd('/','\\')+System.IO.Path.DirectorySeparatorChar,StringComparison.OrdinalIgnoreCase))
				{
					context.Response.StatusCode=403;
					return;
				}

				if(!System.IO.Directory.Exists(saveFolder))System.IO.Directory.CreateDirectory(saveFolder);
				
				for(int i=0;i<context.Request.Files.Count;i++)
				{
					HttpPostedFile file=context.Request.Files[i];
					if(file.ContentLength>0)
					{
						string EXTENSION=System.IO.Path.GetExtension(file.FileName).Replace(".","");
						// Files with no extension, or one GetFileType does not recognise, are
						// skipped silently.
						if(EXTENSION.Length==0 || Files.GetFileType(EXTENSION)==null)
							continue;
                        // The stored name hashes the code, the file's index and its client name,
                        // then adds the original extension. The client name is kept separately as
                        // OLDNAME.
                        string FILENAME =Security.MD5(FileCode+"_"+i+"_"+file.FileName)+"."+EXTENSION;
						file.SaveAs(System.IO.Path.Combine(saveFolder,FILENAME));

						if(IsThum)
						{
							//生成缩略图
							try
							{
								Files.MakeThumbnail(System.IO.Path.Combine(saveFolder,FILENAME),System.IO.Path.Combine(saveFolder,"Thumb_"+FILENAME),ThumW,ThumH,ThumMode);
							}
							catch{}
						}
						//最后保存文件的相关信息
						string OLDNAME=file.FileName;
						string FILETYPE=file.ContentType;
						string SAVEPATH=BraneLio.Common.Utils.RelativeWebRoot+folder;
						int FILESIZE=file.ContentLength;
						DateTime UPTIME=DateTime.Now;
						Files fl=new Files();
						// FileCode is a new hash, not the query code. GetFile(string) and the
						// download links use it.
						fl.FileCode=Security.MD5(System.Guid.NewGuid().ToString()+FILENAME+System.DateTime.Now.ToLongTimeString());
						fl.EXTENSION=EXTENSION;
						fl.FILENAME=FILENAME;
						fl.FILESIZE=FILESIZE;
						fl.FILETYPE=FILETYPE;
						fl.OLDNAME=OLDNAME;
						fl.REFTABLE=REFTABLE;
						fl.REFID=REFID;
						fl.UPUID=UPUID;
						fl.UPTIME=UPTIME;
						fl.SAVEPATH=SAVEPATH;
						Files.AddFiles(fl);
					}
				}
			}
			HttpContext.Current.Response.Write(" ");
			
		}
	}
}
