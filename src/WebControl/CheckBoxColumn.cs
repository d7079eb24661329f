/*
 * Adds a grid column that puts a checkbox with the ID ItemCheckBox into each cell and wires it to
 * client script that selects single rows or all rows and switches row CSS classes. The CSS class
 * names and grid client ID passed to that script are read from this column's properties when each
 * cell is built, so they must be set before the grid creates its items. After a postback,
 * SelectedIndexes walks the owning grid's items and collects the indexes of checked boxes, and
 * SelectedDataKeys maps those indexes through the grid's DataKeys.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

namespace BraneLio.WebControl
{
    public class CheckBoxColumn : DataGridColumn
    {
        #region 控制DataGrid选择的方法
        /// <summary>
        /// Client ID of the owning grid, passed to the select-all script. It is a plain field, not
        /// view state, so it holds only what was set during the current request.
        /// </summary>
        private string _GridID;
        #endregion

        #region 构造
        public CheckBoxColumn()
            : base()
        {
        }
        /// <summary>
        /// 控件的ID
        /// </summary>
        public string ControlID
        {
            get
            {
                // Stored in view state, so it survives postbacks; returns null when never set.
                return (string)(ViewState["ControlID"]);
            }
            set
            {
                ViewState["ControlID"] = value;
            }
        }

        public string GridID
        {
            get
            {
                return _GridID;
            }
            set
            {
                _GridID = value;
            }
        }

        public string ItemCssClass
        {
            get
            {
                // Each of the four CSS class properties falls back to a fixed default when unset;
                // these defaults are the same class names the DataGrid in this library assigns to
                // its item styles in OnInit.
                if (ViewState["ItemCssClass"] == null)
                {
                    return "item";
                }
                return (string)(ViewState["ItemCssClass"]);
            }
            set
            {
                ViewState["ItemCssClass"] = value;
            }
        }

        public string AlternatingCssClass
        {
            get
            {
                if (ViewState["AlternatingCssClass"] == null)
                {
                    return "alter";
                }
                return (string)(ViewState["AlternatingCssClass"]);
            }
            set
            {
                ViewState["AlternatingCssClass"] = value;
            }
        }

        public string HoverCssClass
        {
            get
            {
                if (ViewState["HoverCssClass"] == null)
                {
                    return "hover";
                }
                return (string)(ViewState["HoverCssClass"]);
            }
            set
            {
                ViewState["HoverCssClass"] = value;
            }
        }

        public string SelectCssClass
        {
            get
            {
                if (ViewState["SelectCssClass"] == null)
                {
                    return "selected";
                }
                return (string)(ViewState["SelectCssClass"]);
            }
            set
            {
                ViewState["SelectCssClass"] = value;
            }
        }

        #region 重写的方法
        public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
        {
            // Unit(int) is a pixel unit, so the checkbox column is 20 pixels wide.
            Unit width = new Unit(20);
            cell.Width = width;
            cell.HorizontalAlign = HorizontalAlign.Center;
            // The base call may fill header or footer content, so the checkbox is added after it
            // and appears after that content.
            base.InitializeCell(cell, columnIndex, itemType);

            HtmlInputCheckBox check = new HtmlInputCheckBox();
            // Every cell uses the same ID; each DataGridItem is a naming container, so FindControl
            // in SelectedIndexes finds exactly the box of that row.
            check.ID = "ItemCheckBox";

            cell.Controls.Add(check);

            // The header box calls the select-all script with the grid's client ID. Item and
            // alternating item boxes pass their normal class and the selected class, so the script
            // can switch the row between them. Any other item type, such as the footer or a
            // selected item, gets a checkbox with no onclick attribute.
            if (itemType == ListItemType.Header)
            {
                check.Attributes.Add("onclick", "DataGridItemSelectAll(this,'" + _GridID + "')");
            }
            else if (itemType == ListItemType.Item)
            {
                check.Attributes.Add("onclick", "DataGridItemSelect(this,'" + ItemCssClass + "','" + SelectCssClass + "')");
            }
            else if (itemType == ListItemType.AlternatingItem)
            {
                check.Attributes.Add("onclick", "DataGridItemSelect(this,'" + AlternatingCssClass + "','" + SelectCssClass + "')");
            }

        }

        #endregion

        #region 获得选中项集合
        public int[] SelectedIndexes
        {
            get
            {
                ArrayList al = new ArrayList();
                // Owner.Items holds only data rows, not the header or footer, so the header box is
                // never counted. ItemIndex is the position within the current page: if the 1st and
                // 3rd rows are checked, the result is {0, 2}.
                foreach (DataGridItem row in Owner.Items)
                {
                    HtmlInputCheckBox check = (HtmlInputCheckBox)row.FindControl("ItemCheckBox");

                    if (check != null && check.Checked == true)
                    {
                        al.Add(row.ItemIndex);
                    }
                }
                // An empty list gives an empty array, not null.
                return (int[])(al.ToArray(typeof(int)));
            }
        }
        #endregion
        #region 获得选中项的键值
        public object[] SelectedDataKeys
        {
            get
            {
                ArrayList al = new ArrayList();
                // With no data keys the result is empty even if boxes are checked. Each key is
                // converted to a string before it is stored, so the array holds strings.
                if (Owner.DataKeys.Count > 0)
                {
                    int[] indexes = SelectedIndexes;

                    foreach (int index in indexes)
                    {
                        object key = Owner.DataKeys[index].ToString();
                        al.Add(key);
                    }
                }
                return (object[])(al.ToArray(typeof(object)));
            }
        }
        #endregion
        #endregion
    }
}
