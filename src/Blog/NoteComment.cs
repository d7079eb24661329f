/*
 * Stores and reads comments attached to a quotation record, kept in the QutationsComment table and
 * linked to their parent by NID. Instances are plain field holders. Save validates a comment and
 * then inserts or updates it depending on ID, while the static methods delete one comment, page
 * through a parent's comments, or count them. Qutations.GetPost and the pages overload of
 * Qutations.GetQutations call the count method to fill CommentNum, and Qutations.Delete removes a
 * parent's comments by NID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BraneLio.Blog
{
    public class NoteComment
    {
        /// <summary>
        /// Zero means the comment is not stored yet: Save inserts when ID is 0 or negative and
        /// updates otherwise.
        /// </summary>
        private int id = 0;
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Id of the parent quotation row. It is written only on insert, so an update never moves a
        /// comment to another parent.
        /// </summary>
        private int nid = 0;
        public int NID
        {
            get { return nid; }
            set { nid = value; }
        }
        private string fromuser = "";
        public string FromUser
        {
            get { return fromuser; }
            set { fromuser = value; }
        }
        private string content = "";
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        private string fromip = "";
        public string FromIP
        {
            get { return fromip; }
            set { fromip = value; }
        }
        private string fromexplor = "";
        public string FromExplor
        {
            get { return fromexplor; }
            set { fromexplor = value; }
        }
        /// <summary>
        /// Defaults to the moment the object is built, so a new comment saved without setting it
        /// gets the current local time.
        /// </summary>
        private DateTime fromtime = DateTime.Now;
        public DateTime FromTime
        {
            get { return fromtime; }
            set { fromtime = value; }
        }
        #region 类方法
        /// <summary>
        /// Returns a message string when the nickname or content is null or empty, and "1" once the
        /// statement has run. Callers must compare against "1" to tell success from a validation
        /// message.
        /// </summary>
        public string Save()
        {
            if (string.IsNullOrEmpty(this.FromUser))
                return "请输入昵称";
            if (string.IsNullOrEmpty(this.Content))
                return "请输入内容";
            string sql = "";
            if (this.ID > 0)
            {
                // FromTime and ID go into the SQL text through ToString, so the stored time
                // follows the current culture's date format.
                sql = "update QutationsComment set fromuser=@fromuser,Content=@content,FromIP=@fromip,FromExplor=@fromexplor,FromTime='" + this.FromTime + "' where ID='" + this.ID + "'";
            }
            else
            {
                sql = "insert into QutationsComment(nid,fromuser,Content,FromIP,FromExplor,FromTime) values ('" + this.NID + "',@fromuser,@content,@fromip,@fromexplor,'" + this.FromTime + "')";
            }
            DBParameter[] param ={
                                      new DBParameter(DbType.String, "fromuser", this.FromUser),
                                      new DBParameter(DbType.String, "content", this.Content),
                                      new DBParameter(DbType.String, "fromip", this.FromIP),
                                      new DBParameter(DbType.String, "fromexplor", this.FromExplor)
                                  };
            SqlControl.NonQuery(sql, param);
            return "1";
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        static public void Delete(int id)
        {
            SqlControl.NonQuery("delete from QutationsComment where id='" + id + "'");
        }

        static public List<NoteComment> GetQutationsComment(int pageindex, int pagesize, out int count, int nid)
        {
            string strCom = "select * from QutationsComment where nid='" + nid + "' ";
            strCom = strCom + " order by id desc";
            // count receives the total number of matching rows from the paging helper, not just
            // the size of this page.
            DataTable dt = SqlControl.GetDataTableByPage(strCom, pageindex, pagesize, out count);
            List<NoteComment> list = new List<NoteComment>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    NoteComment qu = new NoteComment();
                    qu.ID = Convert.ToInt32(dr["id"]);
                    // NID is copied from the argument rather than read from the row; the values
                    // match because the query filters on it.
                    qu.NID = nid;
                    qu.FromUser = dr["FromUser"].ToString();
                    qu.Content = dr["Content"].ToString();
                    qu.FromExplor = dr["FromExplor"].ToString();
                    qu.FromIP = dr["FromIP"].ToString();
                    qu.FromTime = Convert.ToDateTime(dr["FromTime"]);
                    list.Add(qu);
                }
            }
            return list;
        }

        /// <summary>
        /// 取得评论数量
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
        static public int GetQutationsCommentNum(int nid)
        {
            string strCom = "select count(id) from QutationsComment where nid='" + nid + "' ";
            // Returns 0 for a parent with no comments, because count over no rows yields zero.
            return Convert.ToInt32(SqlControl.GetScalar(strCom));
        }
        #endregion
    }
}
