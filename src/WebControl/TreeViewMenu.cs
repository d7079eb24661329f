/*
 * Gives an ASP.NET TreeView fixed CSS class names for the tree and its selected and hovered nodes,
 * and turns on connecting lines.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraneLio.WebControl
{
    public class TreeViewMenu : TreeView
    {
        protected override void OnInit(EventArgs e)
        {
            // These are set on every Init, so they replace any CssClass, ShowLines or node style
            // classes given in the page markup.
            CssClass = "TreeView";
            SelectedNodeStyle.CssClass = "selected";
            HoverNodeStyle.CssClass = "hover";
            ShowLines = true;
            base.OnInit(e);
        }
    }
}
