/*
 * Extends the standard DataGrid with fixed styling, paging at 20 rows, toggle sorting, row hover
 * and selection script, an optional leading checkbox column and an optional expander column for
 * nested grids. OnInit registers the client script, sets the CSS classes and inserts the extra
 * columns at index 0, expander last so it ends up first; SelectedValue relies on that order.
 * DataBind turns DataTableSource or DataSource into a DataView, applies SortField and
 * SortDirection, and binds. A grid placed inside another grid's row renders itself into a hidden
 * child row that the showChild script toggles.
 */
using System;
using System.Runtime;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data;
namespace BraneLio.WebControl
{
    public class DataGrid : System.Web.UI.WebControls.DataGrid
    {
        #region 构造
        public DataGrid()
        {
            // The ItemCommand hookup depends on ShowChildButton, which still holds its default
            // inside the constructor, so handlers are attached at Init.
            this.Init += new EventHandler(DataGrid_Init);
        }
        #endregion

        #region 属性
        /// <summary>
        /// Kept in a field, not view state, so a value set in code must be set again on each
        /// request.
        /// </summary>
        private string _HoverCssClass = "hover";

        /// <summary>
        /// One checkbox column and one expander column per grid; OnInit inserts them into Columns
        /// only when no column of that type sits at the expected index.
        /// </summary>
        private CheckBoxColumn checkBoxColumn = new CheckBoxColumn();

        private ChildTemlate childColumn = new ChildTemlate();

        [Category("数据")]
        public String SortDirection
        {
            get
            {
                // Both sort properties treat null and the empty string alike and return null,
                // which DataBind reads as no sort.
                if (ViewState["SortDirection"] == null) return null;
                if (ViewState["SortDirection"].ToString() == "") return null;
                return ViewState["SortDirection"].ToString();
            }
            set { ViewState["SortDirection"] = value; }
        }
        [Category("数据")]
        public String SortField
        {
            get
            {
                if (ViewState["SortField"] == null) return null;
                if (ViewState["SortField"].ToString() == "") return null;
                return ViewState["SortField"].ToString();
            }
            set { ViewState["SortField"] = value; }
        }

        /// <summary>
        /// 控件的鼠标悬停样式类
        /// </summary>
        [Category("外观")]
        [DefaultValue("hover")]
        public string HoverCssClass
        {
            get
            {
                return _HoverCssClass;
            }
            set
            {
                _HoverCssClass = value;
            }
        }

        /// <summary>
        /// 控件中数据项是否显示checkbox
        /// </summary>
        [Category("外观")]
        [DefaultValue(false)]
        public bool ShowChecker
        {
            get
            {
                if (ViewState["ShowChecker"] == null)
                {
                    return false;
                }
                return (bool)(ViewState["ShowChecker"]);
            }
            set
            {
                ViewState["ShowChecker"] = value;
            }
        }

        /// <summary>
        /// 检验datagrid是否嵌套在另一个datagrid的item里
        /// </summary>
        private bool IsChild
        {
            get
            {
                try
                {
                    // True only when the fourth ancestor is this library's DataGrid, as for a grid
                    // placed in a cell of another grid's row (cell, row, table, grid). A null
                    // ancestor on the way up or an ancestor of another type throws and ends in the
                    // catch, giving false, so a top-level grid yields false.
                    DataGrid temp = (DataGrid)this.Parent.Parent.Parent.Parent;
                    return temp != null;
                }
                catch
                {
                    return false;
                }

            }

        }

        [Category("外观")]
        [DefaultValue(false)]
        public bool ShowChildButton
        {
            get
            {
                if (ViewState["ShowChildButton"] == null)
                {
                    return false;
                }
                else
                {
                    return (bool)ViewState["ShowChildButton"];
                }
            }
            set
            {
                ViewState["ShowChildButton"] = value;
            }
        }

        [Category("数据")]
        [Description("DataGrid的SQL语句")]
        public String selectCommandText
        {
            get
            {
                if (ViewState["selectCommandText"] == null) return null;
                if (ViewState["selectCommandText"].ToString() == "") return null;
                return ViewState["selectCommandText"].ToString();
            }
            set { ViewState["selectCommandText"] = value; }
        }

        [Category("数据")]
        [Description("DataGrid的DataTable数据源")]
        public DataTable DataTableSource
        {
            get
            {
                // A non-empty selectCommandText takes precedence: the table is fetched through
                // SqlControl.GetDataTable on every read of this property and the stored table is
                // ignored.
                if (selectCommandText != null)
                    return SqlControl.GetDataTable(selectCommandText);
                else
                    return (DataTable)ViewState["DataTableSource"];
            }
            set
            {
                // A table set here is kept in view state across postbacks.
                ViewState["DataTableSource"] = value;
            }
        }

        public string SelectedValue
        {
            get
            {
                // Returns null when ShowChecker is off. The checkbox column is at index 1 when the
                // expander column is present, else 0, matching the order OnInit inserts them.
                // Example: keys 5 and 9 selected give "5,9"; nothing selected gives an empty
                // string.
                if (ShowChecker == true)
                {
                    string selected = "";
                    CheckBoxColumn checkbox = (CheckBoxColumn)Columns[ShowChildButton ? 1 : 0];
                    foreach (object temp in checkbox.SelectedDataKeys)
                    {
                        selected = selected + temp.ToString() + ",";
                    }
                    // Drops the comma added after the last key.
                    if (selected.Length > 0)
                        selected = selected.Substring(0, selected.Length - 1);
                    return selected;
                }
                return null;
            }
        }

        /// <summary>
        /// 是否分页
        /// </summary>
        public override bool AllowPaging
        {
            get
            {
                return _AllowPaging;
            }
            set
            {
                _AllowPaging = value;
            }
        }

        /// <summary>
        /// 自动生成
        /// </summary>
        public override bool AutoGenerateColumns
        {
            get
            {
                return _AutoGenerateColumns;
            }
            set
            {
                _AutoGenerateColumns = value;
            }
        }

        /// <summary>
        /// 每页显示的行数
        /// </summary>
        public override int PageSize
        {
            get
            {
                return _PageSize;
            }
            set
            {
                _PageSize = value;
            }
        }




        private bool _AllowPaging = true;
        private bool _AutoGenerateColumns = false;
        private int _PageSize = 20;
        #endregion

        #region 重载
        protected override void Render(HtmlTextWriter writer)
        {
            // A nested grid ends the parent's current cell and row, then opens a hidden row whose
            // ID is "child" + outer grid client ID + row index, the same ID the outer grid's
            // showChild call builds in ItemDataBound, and a cell spanning all visible outer
            // columns. The base render writes the grid table inside it, and the parent cell's and
            // row's own closing tags then end the hidden row.
            if (IsChild)
            {
                writer.Write("</td></tr>");

                writer.Write("<tr class=\"child\" style=\"display:none;\" id=\"child" +
                    this.Parent.Parent.Parent.Parent.ClientID + ((DataGridItem)this.Parent.Parent).ItemIndex + "\">");

                writer.Write("<td class=\"container\" colspan=\"" + GetColNum((DataGrid)this.Parent.Parent.Parent.Parent).ToString() + "\">");
                base.Render(writer);
            }
            else
            {
                base.Render(writer);
            }

        }
        /// <summary>
        /// Mono's DataGrid saves the control style in slot 9 of its view state but reads slot 9
        /// back as the data-source columns, so a postback fails. The control style is set again
        /// in OnInit and OnPreRender on every request, so it is not saved.
        /// </summary>
        protected override object SaveViewState()
        {
            object[] state = base.SaveViewState() as object[];
            // The length check leaves arrays of fewer than ten slots as they are.
            if (state != null && state.Length > 9)
            {
                state[9] = null;
            }
            return state;
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Runs on each request after the base pre-render, so any GridLines value set in markup
            // or code is replaced by None.
            this.GridLines = GridLines.None;
        }
        #endregion

        #region 事件
        private void DataGrid_Init(object sender, EventArgs e)
        {
            this.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.DataGrid_SortCommand);
            this.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ItemDataBound);
            this.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid_PageIndexChanged);
            // ShowChildButton must already be set when Init fires, or ItemCommand is not handled
            // for this request.
            if (ShowChildButton)
            {
                this.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ItemCommand);
            }
        }
        private void DataGrid_SortCommand(object source, DataGridSortCommandEventArgs e)
        {

            // Any state other than " ASC", including the first click, becomes ascending. Only the
            // direction toggles, whatever the column: clicking Name gives Name ASC, then clicking
            // Price gives Price DESC. The leading space is part of the stored value; DataBind
            // trims it for the header class.
            if (SortDirection != " ASC")
            {
                SortDirection = " ASC";
            }
            else
            {
                SortDirection = " DESC";
            }
            SortField = e.SortExpression;
            // Rebinds through the overridden DataBind so the new sort is applied to the view.
            this.DataBind();
        }
        private void DataGrid_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
        {
            // The new page index is set before DataBind so the base bind pages from it.
            this.CurrentPageIndex = e.NewPageIndex;
            this.DataBind();
        }


        private void DataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {


            // The ID is the grid client ID + "$Item$" + the one-based item index, so the header
            // (index -1) gets ...$Item$0 and the first data row ...$Item$1.
            string clientID = this.ClientID + "$Item$" + (e.Item.ItemIndex + 1).ToString();
            e.Item.Attributes.Add("ID", clientID);
            if (e.Item.ItemType == ListItemType.SelectedItem
               || e.Item.ItemType == ListItemType.Item
               || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // The shared column's ControlID is overwritten for each row, so after binding it
                // holds the last data row's ID.
                checkBoxColumn.ControlID = this.ClientID + "$Item$" + (e.Item.ItemIndex + 1).ToString();
                if (e.Item.ItemType == ListItemType.Item)
                {
                    // Hover sets the hover class; mouse-out restores the row's normal class, or
                    // the selected class if the first input in its first cell is checked.
                    // SelectedItem rows get an ID and the expander handler but no hover handlers.
                    e.Item.Attributes.Add("onmouseover", "DataGridItemOver(this,'" + _HoverCssClass + "')");
                    e.Item.Attributes.Add("onmouseout", "DataGridItemOut(this,'" + this.ItemStyle.CssClass + "','" + this.SelectedItemStyle.CssClass + "')");
                }
                else if (e.Item.ItemType == ListItemType.AlternatingItem)
                {
                    e.Item.Attributes.Add("onmouseover", "DataGridItemOver(this,'" + _HoverCssClass + "')");
                    e.Item.Attributes.Add("onmouseout", "DataGridItemOut(this,'" + this.AlternatingItemStyle.CssClass + "','" + this.SelectedItemStyle.CssClass + "')");
                }

                // Needs the image that ChildTemlate adds with ID showChildButton; the target ID
                // matches the one a nested grid writes in Render for this row index.
                if (ShowChildButton)
                {
                    ((HtmlImage)e.Item.FindControl("showChildButton")).Attributes.Add("onclick", "showChild('child" + this.ClientID + e.Item.ItemIndex + "',this)");
                }

            }

        }

        protected void DataGrid_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandName == "showChild")
            {
                if (ShowChildButton)
                {
                    // Walks every cell of the clicked row and every control in it; each cast that
                    // does not fit throws and is caught, so only nested grids of this library's
                    // type reach the IsChild check.
                    for (int i = 0; i < e.Item.Controls.Count; i++)
                    {
                        try
                        {
                            TableCell temp = (TableCell)e.Item.Controls[i];
                            for (int j = 0; j < temp.Controls.Count; j++)
                            {
                                try
                                {
                                    DataGrid d = (DataGrid)temp.Controls[j];
                                    if (d.IsChild)
                                    {
                                        TableRow t = (TableRow)d.Parent;
                                        t.Visible = false;
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts only visible columns, including any inserted checkbox and expander columns;
        /// Render uses the count as the colspan so a nested grid's row spans the whole outer table.
        /// Example: four columns with one hidden give 3.
        /// </summary>
        public int GetColNum(DataGrid grid)
        {
            int num = 0;
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i].Visible)
                {
                    num++;
                }
            }
            return num;
        }
        #endregion
        /// <summary>
        /// Order matters: script is registered and the style classes set before base.OnInit, and
        /// the extra columns are inserted after it, the checkbox column first at index 0, then the
        /// expander at index 0, which pushes the checkbox column to index 1.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //注册脚本
            #region 输出选择行的脚本
            if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), "DataGridItemSelect"))
            {
                // The key is per control type, so several grids on one page share one copy of
                // these functions. DataGridItemSelectAll clicks each first-cell box whose state
                // differs from the header box, so every row's own onclick also runs and updates
                // that row's class.
                string script = "";
                script += "function DataGridItemOver(obj,h){obj.className=h;}";
                script += "function DataGridItemOut(obj,i,s){var c=obj.cells[0].getElementsByTagName(\"input\")[0];if(c==null||c=='undefined'||c.checked==false||c.checked=='undefined'){obj.className=i;}else{obj.className=s;}}";
                script += "function DataGridItemSelectAll(obj,grid){var table = document.getElementById(grid);var c = obj.checked;var checkbox = null;var cell = null;for (var i=0; i<table.rows.length; i++){cell = table.rows[i].cells[0];if(cell != null){checkbox = cell.getElementsByTagName(\"input\")[0];if(checkbox!=null){if(c){if(!checkbox.checked){checkbox.click();}}else{if(checkbox.checked){checkbox.click();}}}}}}";
                script += "function DataGridItemSelect(obj,i,s){if(obj.checked){obj.parentElement.parentElement.className=s;}else{obj.parentElement.parentElement.className=i;}}";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "DataGridItemSelect",script,true);
            }
            #endregion
            #region 展开子DataGrid的脚本
            if (ShowChildButton)
            {
                // Only grids with the expander need showChild. It finds the row through a $
                // function called with the ID, toggles the row between inline and none, swaps the
                // folder image to match, and returns false.
                if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), "DataGridChild"))
                {
                    string script = "function showChild(d, c) {";
                    script += "if ($(d).style.display != 'inline') {";
                    script += "    $(d).style.display = 'inline';";
                    script += "c.src = \"" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder3.gif") + "\";";
                    script += "}else {";
                    script += "   $(d).style.display = 'none';";
                    script += " c.src = \"" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.tree_folder4.gif") + "\";";

                    script += "}";
                    script += "return false;";
                    script += " }";

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "DataGridChild", script,true);
                }
            }
            #endregion
            // Applied on each Init, after any values from markup, so these settings replace them.
            AllowSorting = true;
            AllowCustomPaging = false;
            this.PagerStyle.Mode = PagerMode.NumericPages;
            this.SelectedItemStyle.CssClass = "selected";
            this.ItemStyle.CssClass = "item";
            this.AlternatingItemStyle.CssClass = "alter";
            this.HeaderStyle.CssClass = "header";
            this.PagerStyle.CssClass = "pager";

            this.CssClass = "dgTable";

            base.OnInit(e);
            // The try casts whatever column sits at the expected index; if that throws, because
            // the column has another type or the index is out of range, the styled checkbox column
            // is inserted at 0. Example: markup with one bound column and both flags on: index 1
            // is out of range, so the checkbox goes to 0; then index 0 is not a ChildTemlate, so
            // the expander goes to 0 and the checkbox moves to 1.
            if (ShowChecker == true)
            {
                try
                {
                    if (ShowChildButton)
                    {
                        CheckBoxColumn cb = (CheckBoxColumn)Columns[1];
                    }
                    else
                    {
                        CheckBoxColumn cb = (CheckBoxColumn)Columns[0];
                    }
                }
                catch
                {
                    // The class names are copied after the style defaults above were set, so the
                    // checkbox script uses the same classes as the rows.
                    checkBoxColumn.AlternatingCssClass = this.AlternatingItemStyle.CssClass;
                    checkBoxColumn.HoverCssClass = _HoverCssClass;
                    checkBoxColumn.ItemCssClass = this.ItemStyle.CssClass;
                    checkBoxColumn.SelectCssClass = this.SelectedItemStyle.CssClass;
                    checkBoxColumn.GridID = this.ClientID;
                    Columns.AddAt(0, checkBoxColumn);
                }


            }
            if (ShowChildButton)
            {
                try
                {
                    ChildTemlate cc = (ChildTemlate)Columns[0];
                }
                catch
                {
                    Columns.AddAt(0, childColumn);
                }
            }
        }
        #region 数据绑定

        /// <summary>
        /// A field, so when neither a table nor a recognised DataSource is found on a later bind,
        /// it still refers to the earlier view.
        /// </summary>
        private DataView view;
        public override void DataBind()
        {
            // DataTableSource takes precedence over DataSource. The type check compares exact full
            // type names, so subclasses of DataView or DataTable fall to the last branch.
            if (DataTableSource != null)
            {
                view = DataTableSource.DefaultView;
            }
            else if (this.DataSource != null)
            {
                if (this.DataSource.GetType().FullName == "System.Data.DataView")
                {
                    view = (DataView)this.DataSource;
                }
                else if (this.DataSource.GetType().FullName == "System.Data.DataTable")
                {
                    view = ((DataTable)this.DataSource).DefaultView;
                }
                else
                {
                    // Any other source type turns paging off. Then view stays null, and the sort
                    // below is skipped.
                    AllowPaging = false;
                }

            }
            if (SortField != null && view != null)
            {
                // Example: SortField Name and SortDirection " ASC" give the sort string "Name
                // ASC". The matching column's header class becomes ASC or DESC, and every other
                // header class is cleared.
                view.Sort = SortField + " " + SortDirection;
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].SortExpression == SortField)
                    {
                        Columns[i].HeaderStyle.CssClass = SortDirection.Trim();
                    }
                    else
                    {
                        Columns[i].HeaderStyle.CssClass = null;
                    }
                }
            }
            // Replacing DataSource with the sorted view makes the base bind use it, and the next
            // DataBind takes the DataView branch above.
            if (view != null)
            {
                this.DataSource = view;
            }
            base.DataBind();
        }
        #endregion
    }
}
