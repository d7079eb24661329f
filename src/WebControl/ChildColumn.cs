/*
 * Defines a template column whose item template property and cell setup only pass through to the
 * standard template column, so it renders exactly as that base class does.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace BraneLio.WebControl
{
    public class ChildColumn : TemplateColumn
    {
        #region 构造

        public ChildColumn() : base() { }
        #endregion

        #region 重载 显示子模版
        public override ITemplate ItemTemplate
        {
            get
            {
                return base.ItemTemplate;
            }
            set
            {

                base.ItemTemplate = value;
            }
        }

        public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
        {
            base.InitializeCell(cell, columnIndex, itemType);
        }
        #endregion
    }
}
