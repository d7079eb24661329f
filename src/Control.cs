/*
 * Builds a TreeView node tree of active tabs from BraneLio_Tab. The parameterless getTabTree reads
 * the top-level tabs (PreID '0'), and the overload recursively attaches each tab's active children
 * by querying rows whose PreID equals the parent's ID. Each level is ordered by OrderID, and every
 * node links to /Tabs/{ID}.aspx.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BraneLio;
using BraneLio.Common;

namespace BraneLio
{
    /// <summary>
    /// Control 的摘要说明
    /// </summary>
    public class Control
    {
        //获取栏目树数据给TreeView控件用
        public static System.Web.UI.WebControls.TreeNode getTabTree()
        {
            // The root node has no value or text of its own; it only holds the top-level tabs as
            // its children.
            TreeNode nodes = new TreeNode();
            DataTable dt = SqlControl.GetDataTable("select ID,TabName from BraneLio_Tab where State=1 and PreID='0' order by OrderID");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TreeNode node = new TreeNode();
                node.Value = dt.Rows[i]["ID"].ToString();
                node.Text = dt.Rows[i]["TabName"].ToString();
                node.NavigateUrl = "/Tabs/" + dt.Rows[i]["ID"].ToString() + ".aspx";
                // The overload adds children to node in place, so its return value is not needed
                // here.
                getTabTree(node);

                nodes.ChildNodes.Add(node);
            }

            return nodes;
        }
        //递归树算法
        public static System.Web.UI.WebControls.TreeNode getTabTree(System.Web.UI.WebControls.TreeNode preNode)
        {
            // Each call runs one query, so a tree of N tabs costs N+1 queries in all, counting the
            // top-level query.
            DataTable dt = SqlControl.GetDataTable("select ID,TabName from BraneLio_Tab where State=1 and PreID='" + preNode.Value + "' order by OrderID");


            if (preNode != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TreeNode node = new TreeNode();
                    node.Value = dt.Rows[i]["ID"].ToString();
                    node.Text = dt.Rows[i]["TabName"].ToString();
                    node.NavigateUrl = "/Tabs/" + dt.Rows[i]["ID"].ToString() + ".aspx";
                    // Recursion stops at a tab with no active children, because the loop body then
                    // never runs. PreID links must form a tree for the recursion to end.
                    preNode.ChildNodes.Add(getTabTree(node));
                }
            }

            return preNode;
        }

    }
}
