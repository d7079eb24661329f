/*
 * Extends the ASP.NET TreeView so that checked node values are exchanged as one comma-separated
 * string. On init it applies fixed CSS classes and turns on lines. On load, when checkboxes are
 * shown, it walks each root node and its subtree, checking nodes whose value appears in
 * CheckedValues. Reading CheckedValues with nothing assigned builds that string from the nodes'
 * current Checked state instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Common;

namespace BraneLio.WebControl
{
    public class TreeView : System.Web.UI.WebControls.TreeView
    {

        private string _checkedvalues;
        public string CheckedValues
        {
            get
            {
                // While the backing field is null the list is computed from the tree; any assigned
                // string is returned unchanged.
                if (_checkedvalues != null)
                {
                    return _checkedvalues;
                }
                else
                {
                    return GetNodeValue();
                }
            }
            set
            {
                _checkedvalues = value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            CssClass = "TreeView";
            SelectedNodeStyle.CssClass = "selected";
            HoverNodeStyle.CssClass = "hover";
            ShowLines = true;
            base.OnInit(e);
        }


        protected override void OnLoad(EventArgs e)
        {
            if (ShowCheckBoxes != TreeNodeTypes.None)
            {
                foreach (TreeNode node in this.Nodes)
                {
                    SetNodeChecked(node);
                }
            }
            base.OnLoad(e);
        }

        protected void SetNodeChecked(TreeNode node)
        {
            // A null ShowCheckBox follows the tree-wide setting. A node explicitly without a
            // checkbox is skipped together with its whole subtree.
            if (!node.ShowCheckBox.HasValue || node.ShowCheckBox.Value)
            {
                if (Utils.ArrayContain(CheckedValues.Split(','), node.Value))
                {
                    node.Checked = true;
                }
                foreach (TreeNode child in node.ChildNodes)
                {
                    SetNodeChecked(child);
                }
            }
        }

        protected string GetNodeValue()
        {
            string value = "";
            foreach (TreeNode node in Nodes)
            {
                value += GetNodeValue(node);
            }
            // Each checked value is followed by a comma, so "a,b," is trimmed to "a,b".
            if (value.Length > 1)
            {
                value = value.Substring(0, value.Length - 1);
            }
            return value;
        }

        /// <summary>
        /// Walks the tree depth first, placing a node's value before its descendants' values.
        /// </summary>
        protected string GetNodeValue(TreeNode node)
        {
            string value = "";
            if (node.Checked)
            {
                value = value + node.Value + ",";
            }
            if (node.ChildNodes.Count > 0)
            {
                foreach (TreeNode child in node.ChildNodes)
                {
                    value += GetNodeValue(child);
                }
            }
            return value;
        }

    }

}
