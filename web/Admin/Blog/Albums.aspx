<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    string result;
    int id;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        int.TryParse(Request.QueryString["id"], out id);
        if (!IsPostBack && id > 0)
        {
            foreach (System.Data.DataRow r in PendingFiles().Rows)
                pending.Items.Add(new ListItem(r["OLDNAME"].ToString(), r["ID"].ToString()));
        }
        if (F("cmd") == "") return;
        switch (F("cmd"))
        {
            case "save":
                Album a = id > 0 ? Album.GetAlbum(id) : new Album();
                a.Name = F("name"); a.Desc = F("desc"); a.TAGS = F("tags");
                a.OrderID = BraneLio.Common.RegLib.IsNum(F("orderid")) ? int.Parse(F("orderid")) : 0;
                if (id == 0) { a.AddTime = DateTime.Now; a.IsOpen = 1; }
                result = a.Save();
                break;
            case "open": result = Album.OpenAlbum(int.Parse(F("aid"))); break;
            case "delete": result = Album.Delete(int.Parse(F("aid"))); break;
            case "default": result = Album.SetDefaultPhoto(id, int.Parse(F("pid"))); break;
            case "delphoto": result = AlbumFile.Delete(int.Parse(F("pid"))); break;
        }
    }
    // Files the Upload handler stored for this album that are not yet photos of it.
    System.Data.DataTable PendingFiles()
    {
        return BraneLio.SqlControl.GetDataTable("select ID,OLDNAME from Files where REFTABLE='BLOG_ALBUM' and REFID=@aid and ID not in (select FILEID from BLOG_Album_File where AID=@aid)",
            new BraneLio.DBParameter(System.Data.DbType.Int32, "aid", id));
    }
    void AddPhoto(object sender, EventArgs e)
    {
        AlbumFile f = new AlbumFile();
        f.AlbumID = id;
        f.FileID = string.IsNullOrEmpty(pending.SelectedValue) ? 0 : int.Parse(pending.SelectedValue);
        f.Desc = desc.Text; f.CamAddr = camaddr.Text;
        f.CamTime = Convert.ToDateTime(camtime.Text);
        f.OrderID = BraneLio.Common.RegLib.IsNum(orderid.Text) ? int.Parse(orderid.Text) : 0;
        string r = f.Save();
        message.AlertType = r == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
        message.Text = r == "1" ? "已加入相册" : r;
        pending.Items.Clear();
        foreach (System.Data.DataRow row in PendingFiles().Rows)
            pending.Items.Add(new ListItem(row["OLDNAME"].ToString(), row["ID"].ToString()));
    }
</script>
<!DOCTYPE html>
<html><head><title>相册</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Albums.aspx" + (id > 0 ? "?id=" + id : ""), "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else { Album edit = id > 0 ? Album.GetAlbum(id) : new Album(); %>
<h3>相册</h3>
<table class="list"><tr><th>ID</th><th>名称</th><th>排序</th><th>开放</th><th>照片</th><th></th></tr>
<% foreach (System.Data.DataRow r in Album.GetAlbumsDataTable().Rows) { %>
<tr><td><%= r["ID"] %></td><td><a href="Albums.aspx?id=<%= r["ID"] %>"><%= Server.HtmlEncode(r["NAME"].ToString()) %></a></td><td><%= r["ORDERID"] %></td><td><%= r["ISOPEN"] %></td><td><%= Album.GetAlbumNum(Convert.ToInt32(r["ID"])) %></td>
<td><form method="post" style="display:inline"><input type="hidden" name="cmd" value="open" /><input type="hidden" name="aid" value="<%= r["ID"] %>" /><input type="submit" value="<%= r["ISOPEN"].ToString() == "1" ? "关闭" : "开放" %>" /></form>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="aid" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= id > 0 ? "编辑相册 " + Server.HtmlEncode(edit.Name ?? "") : "新建相册" %> · <a href="Albums.aspx">新相册</a></legend><input type="hidden" name="cmd" value="save" />
<label>名称</label><input name="name" value="<%= Server.HtmlEncode(edit.Name ?? "") %>" /><br />
<label>说明</label><input name="desc" value="<%= Server.HtmlEncode(edit.Desc ?? "") %>" /><br />
<label>标签</label><input name="tags" value="<%= Server.HtmlEncode(string.Join(",", BraneLio.TagHelper.getTags("BLOG_ALBUM", id))) %>" /><br />
<label>排序</label><input name="orderid" value="<%= edit.OrderID %>" /><br />
<input type="submit" value="保存" /></fieldset></form>
<% if (id > 0) { %>
<h3>照片</h3>
<table class="list" id="photos"><% foreach (AlbumFile p in edit.Photos) { %>
<tr><td><img src="<%= p.ThumbImageUrl %>" alt="" /></td><td><%= Server.HtmlEncode(p.Desc ?? "") %> · <%= Server.HtmlEncode(p.CamAddr ?? "") %> · <%= p.CamTime %><%= p.ID == edit.DefaultPhotoID ? " · 默认" : "" %></td>
<td><form method="post" style="display:inline"><input type="hidden" name="cmd" value="default" /><input type="hidden" name="pid" value="<%= p.ID %>" /><input type="submit" value="设为默认" /></form>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="delphoto" /><input type="hidden" name="pid" value="<%= p.ID %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post" enctype="multipart/form-data" target="uploadframe" action="<%= ResolveUrl("~/Upload.axd") %>?folder=<%= Server.UrlEncode("/Files/Album|album" + id + "|BLOG_ALBUM|" + id + "|" + (Session["UserID"] ?? "0") + "|1|160|120|Cut") %>">
<fieldset><legend>上传照片（生成缩略图）</legend><input type="file" name="photo1" /> <input type="file" name="photo2" /> <input type="submit" value="上传" onclick="setTimeout(function(){location.href='Albums.aspx?id=<%= id %>';},1500);" /></fieldset></form>
<iframe name="uploadframe" style="display:none"></iframe>
<% } } %>
<% if (result == null && id > 0) { %>
<form runat="server"><fieldset><legend>把上传的照片加入相册</legend>
<bl:ErrorLabel ID="message" runat="server" /><br />
<label>照片</label><asp:DropDownList ID="pending" runat="server" /><br />
<label>说明</label><asp:TextBox ID="desc" runat="server" /><br />
<label>地点</label><asp:TextBox ID="camaddr" runat="server" /><br />
<label>拍摄时间</label><bl:DateSelect ID="camtime" runat="server" /><br />
<label>排序</label><asp:TextBox ID="orderid" runat="server" Text="0" /><br />
<asp:Button ID="addphoto" runat="server" Text="加入相册" OnClick="AddPhoto" />
</fieldset></form>
<% } %>
</body></html>
