/*
 * Builds a narrow column that puts a folder image with the ID showChildButton into each data row
 * cell, choosing one of two embedded image resources by the ShowChild flag kept in view state. The
 * grid in this library inserts this column first when its ShowChildButton is on and adds a client
 * onclick to that image during item data binding. button_Click flips the flag and swaps the image
 * URL of the sending image button to match.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
namespace BraneLio.WebControl
{
    public class ChildTemlate : DataGridColumn
    {
        #region 构造 和 自定义方法
        public ChildTemlate()
            : base() { }

        /// <summary>
        /// 显示子GRID 的控制
        /// </summary>
        public bool ShowChild
        {
            get
            {
                // Unset view state means collapsed, so the folder4 image is shown by default.
                if (ViewState["ShowChild"] == null)
                {
                    return false;
                }
                else
                {
                    return (bool)ViewState["ShowChild"];
                }
            }
            set { ViewState["ShowChild"] = value; }
        }
        #endregion

        #region  重 载

        public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
        {

            // Header and footer cells are left empty; the base call is skipped for them too, so
            // this column renders no header text.
            if (itemType == ListItemType.SelectedItem
              || itemType == ListItemType.Item
              || itemType == ListItemType.AlternatingItem)
            {
                cell.Width = new Unit(15);
                cell.HorizontalAlign = HorizontalAlign.Center;
                base.InitializeCell(cell, columnIndex, itemType);
                HtmlImage button = new HtmlImage();
                button.ID = "showChildButton";
                // GetWebResourceUrl resolves the embedded image by its resource name and this
                // column's type, which selects the assembly the resource is looked up in.
                Page page = new Page();
                if (ShowChild)
                {
                    button.Src = page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder3.gif");
                }
                else
                {
                    button.Src = page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder4.gif");
                }
                cell.Controls.Add(button);
            }
        }
        #endregion

        #region ImageButton 的方法
        /// <summary>
        /// 子模版的当前状态
        /// </summary>
        public void button_Click(object sender, EventArgs e)
        {
            Page page = new Page();
            if (ShowChild)
            {
                ShowChild = false;
                ((ImageButton)sender).ImageUrl = page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder4.gif");
            }
            else
            {
                ShowChild = true;
                ((ImageButton)sender).ImageUrl = page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder3.gif");
            }
        }
        #endregion
    }
}
