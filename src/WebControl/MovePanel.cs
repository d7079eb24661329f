/*
 * A panel that places a header strip at the top of its contents, holding a title label, a link
 * button that hides the panel on postback, and two hidden fields. Init builds that header and
 * registers startup calls to the client functions drag and SetCenter, passing the client IDs of
 * the header, the panel and the hidden fields. Prerender adds the embedded script include.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BraneLio.WebControl
{
    public class MovePanel : Panel
    {
        protected Panel c = new Panel();
        protected HiddenField left = new HiddenField();
        protected HiddenField top = new HiddenField();
        protected Label l = new Label();

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The include is keyed by type and name, so several panels on one page share a single
            // script reference.
            if (!Page.ClientScript.IsClientScriptIncludeRegistered(this.GetType(), "MovePanelScript"))
            {
                Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "MovePanelScript", Page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.Move.js"));
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Set at render time, so ToolTip changes made later in the page cycle still appear in
            // the title.
            l.Text = ToolTip;

            base.RenderContents(writer);

        }

        protected override void OnInit(EventArgs e)
        {

            LinkButton link = new LinkButton();
            link.Text = "［关闭］";
            link.CssClass = "close";
            link.Click += new EventHandler(link_Click);

            l.CssClass = "title";
            l.ID = "MoveTitle" + this.UniqueID;
            c.Controls.Add(l);



            c.CssClass = "movetop";
            c.Style.Add("cursor", "move");

            c.Controls.Add(link);
            c.Controls.Add(left);
            c.Controls.Add(top);
            // Index zero puts the header before any child controls declared inside the panel.
            Controls.AddAt(0, c);



            base.OnInit(e);

            // Both keys contain the header's client ID, so each panel instance gets its own calls.
            bool registered = Page.ClientScript.IsStartupScriptRegistered("RegDrag" + c.ClientID);
            if (!registered)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "RegDrag" + c.ClientID, "try{drag('" + c.ClientID + "','" + ClientID + "','" + left.ClientID + "','" + top.ClientID + "');}catch(e){}", true);
            }

            registered = Page.ClientScript.IsStartupScriptRegistered("SetCenter" + c.ClientID);
            if (!registered)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SetCenter" + c.ClientID, "try{SetCenter('" + ClientID + "','" + left.ClientID + "','" + top.ClientID + "');}catch(e){}", true);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        /// <summary>
        /// A hidden panel does not render on the postback that raised the click.
        /// </summary>
        protected void link_Click(object sender, EventArgs e)
        {
            Visible = false;

        }
    }
}
