using System.Web.UI;

// The images and scripts the web controls ask for through ClientScript.GetWebResourceUrl.
[assembly: WebResource("BraneLio.WebControl.tree_folder3.gif", "image/gif")]
[assembly: WebResource("BraneLio.WebControl.tree_folder4.gif", "image/gif")]
[assembly: WebResource("BraneLio.WebControl.Calender.js", "text/javascript")]
[assembly: WebResource("BraneLio.WebControl.Move.js", "text/javascript")]
