/*
 * A link button that shows a message styled by alert kind and hides itself when clicked or empty.
 * AlertType persists in ViewState and picks the CSS class at render time. RenderControl sets
 * visibility from Text before rendering, and OnClick clears Text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace BraneLio.WebControl
{
    public class ErrorLabel : LinkButton
    {
        public _alertType AlertType
        {
            // Falls back to Error when nothing was stored, so an unset label renders with the
            // alert class.
            get { return ViewState["AlertType"] == null ? _alertType.Error : (_alertType)ViewState["AlertType"]; }
            set { ViewState["AlertType"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (AlertType == _alertType.Success)
            {
                CssClass = "formsucess";
            }
            else if (AlertType == _alertType.Infor)
            {
                CssClass = "forminfor";
            }
            else
            {
                // Error and any value outside the enum land here.
                CssClass = "formalert";
            }
            ToolTip = "点击关闭";
            base.Render(writer);
        }

        protected override void OnClick(EventArgs e)
        {
            // Clearing Text keeps the label hidden on later renders too, since RenderControl
            // derives visibility from Text.
            Text = string.Empty;
            Visible = false;
            base.OnClick(e);
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            // Visibility is recomputed on every render, overriding any Visible value set earlier
            // in the request.
            if (string.IsNullOrEmpty(Text))
            {
                Visible = false;
            }
            else
            {
                Visible = true;
            }
            base.RenderControl(writer);
        }

        public enum _alertType
        {
            Error,
            Success,
            Infor
        }
    }
}
