/*
 * A WebForms panel that renders a paging bar: a record and page summary, the current page, and one
 * link button per page. Total, PageSize and PageIndex live in ViewState, so they survive
 * postbacks. OnLoad rebuilds the children on every request, which recreates the link buttons so a
 * clicked one can raise Click. The click handler stores the new page, rebuilds, then raises
 * PageChange.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraneLio
{
    public delegate void PageChangeEventHandler(object sender, System.EventArgs e);

    public class Pager : Panel
    {
        //页码变化事件
        public event PageChangeEventHandler PageChange;

        //public property
        public int Total
        {
            // Unset values fall back to 0 records, 20 per page and page 1.
            get { return ViewState["Total"] == null ? 0 : (int.Parse(ViewState["Total"].ToString())); }
            set { ViewState["Total"] = value; }
        }
        public int PageSize
        {
            get
            {
                return ViewState["PageSize"] == null ?
                    20 : (int.Parse(ViewState["PageSize"].ToString()));
            }
            set { ViewState["PageSize"] = value; }
        }
        public int PageIndex
        {
            get
            {
                return ViewState["PageIndex"] == null ? 1 : int.Parse(ViewState["PageIndex"].ToString());
            }
            set { ViewState["PageIndex"] = value; }
        }

        //代码辅助函数
        protected void PagerBind()
        {
            //清空已有控件
            Controls.Clear();

            // Rounds up, so 45 records at 20 per page gives 2 plus 1 for the remainder, making 3
            // pages; a PageSize of 0 throws here.
            int PageCount = Total / PageSize;
            if (Total % PageSize > 0)
            {
                ++PageCount;
            }

            //添加标签
            Label tipLabel = new Label();
            tipLabel.Text = "共 " + Total + " 条记录，共 " + PageCount + " 页";
            Label pageIndexLabel = new Label();
            pageIndexLabel.ID = "page";
            pageIndexLabel.Text = "，第 " + PageIndex + " 页";
            Controls.Add(tipLabel);
            Controls.Add(pageIndexLabel);

            //添加链接按钮控件
            for (int pIndex = 1; pIndex <= PageCount; ++pIndex)
            {
                LinkButton pageLink = new LinkButton();
                // IDs follow the page number, so the same buttons are rebuilt with the same IDs on
                // postback and the clicked one is matched.
                pageLink.ID = "Page_" + pIndex.ToString();
                pageLink.Click += new EventHandler(pageLink_Click);
                pageLink.Text = pIndex.ToString();
                Controls.Add(pageLink);
            }
        }

        //重载
        public override void DataBind()
        {
            PagerBind();
            base.DataBind();
        }
        protected override void OnLoad(EventArgs e)
        {
            DataBind();
            CssClass = "fairpager";
            base.OnLoad(e);
        }

        //事件handle
        protected void pageLink_Click(object sender, EventArgs e)
        {
            LinkButton pageLink = (LinkButton)sender;
            // The page number comes from the button's text.
            PageIndex = int.Parse(pageLink.Text);
            DataBind();

            //激发PageChange事件
            if (PageChange != null)
            {
                // Raised after rebuilding, so handlers see the updated PageIndex.
                PageChange(this, e);
            }
        }
    }
}
