/*
 * Keeps a TAG table of names with usage counts and a TAG_RELATION table that links tags to
 * records, identified by a table name and ID, by building SQL text and running it through
 * SqlControl. Adding a link increments the tag's count, or inserts the tag with count 1. Removing
 * links goes through ReduceTagCount, which deletes the tag and all its links once its count is 1
 * or less. String values pass through SqlEscape before being quoted, while integer IDs are
 * concatenated directly.
 */
using System;
using System.Web;
using System.Data;

namespace BraneLio
{
    public class TagHelper
    {
        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Unless exactly one TAG row matches, returns an unfilled TagInfor (TagID 0, null name,
        /// count 0, null TagRelation), so callers such as ReduceTagCount then read TagCount 0.
        /// </summary>
        public static TagInfor getTag(int tagID)
        {
            TagInfor tag = new TagInfor();
            DataTable dt = SqlControl.GetDataTable("select * from TAG where id='" + tagID + "'");
            if (dt.Rows.Count == 1)
            {
                tag.TagID = tagID;
                tag.TagName = dt.Rows[0]["TAG_NAME"].ToString();
                tag.TagCount = Convert.ToInt32(dt.Rows[0]["TAG_COUNT"]);
                tag.TagRelation = TagHelper.getTagRelation(tagID);
            }
            return tag;
        }

        /// <summary>
        /// Stores the argument as the name and fetches TagRelation through a name subquery rather
        /// than by ID.
        /// </summary>
        public static TagInfor getTag(string tagName)
        {
            TagInfor tag = new TagInfor();
            DataTable dt = SqlControl.GetDataTable("select * from TAG where TAG_NAME='" + SqlEscape(tagName) + "'");
            if (dt.Rows.Count == 1)
            {
                tag.TagID = Convert.ToInt32(dt.Rows[0]["ID"]);
                tag.TagName = tagName;
                tag.TagCount = Convert.ToInt32(dt.Rows[0]["TAG_COUNT"]);
                tag.TagRelation = TagHelper.getTagRelation(tagName);
            }
            return tag;
        }

        /// <summary>
        /// Increments or creates the tag, then links it to each row of tag.TagRelation, which must
        /// be non-null and carry REF_TABLE and REF_ID columns. Unlike the string overload, a name
        /// of only spaces passes the check here.
        /// </summary>
        public static string AddTag(TagInfor tag)
        {
            string sqlStatement;
            if (tag.TagName != null && tag.TagName != "")//判断用户是否输入标签
            {
                sqlStatement = "select count(id) from TAG where TAG_NAME='" + SqlEscape(tag.TagName) + "'";
                if (Convert.ToInt32( SqlControl.GetScalar(sqlStatement))> 0)
                {
                    sqlStatement = "update TAG set TAG_COUNT=TAG_COUNT+1 where TAG_NAME='" + SqlEscape(tag.TagName) + "'";
                }
                else
                {
                    sqlStatement = "insert into TAG(TAG_NAME,TAG_COUNT) values ('" + SqlEscape(tag.TagName) + "','1')";
                }
                SqlControl.NonQuery(sqlStatement);

                sqlStatement = "";
                DataTable dt = tag.TagRelation;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i <dt.Rows.Count; i++)
                    {
                        // The tag ID is looked up again after the insert above, so a newly created
                        // tag is found; existence is checked before any insert of this batch runs.
                        if (Convert.ToInt32(SqlControl.GetScalar("select count(id) from TAG_RELATION where REF_TABLE='" + SqlEscape(Convert.ToString(dt.Rows[i]["REF_TABLE"])) + "' and REF_ID='" + SqlEscape(Convert.ToString(dt.Rows[i]["REF_ID"])) + "' and TAG_ID='" + getTag(tag.TagName).TagID + "'")) < 1)
                        {
                            // Inserts are joined with ';' and sent in a single NonQuery call after
                            // the loop.
                            sqlStatement = sqlStatement + "insert into TAG_RELATION(REF_TABLE,REF_ID,TAG_ID) values ('" + SqlEscape(Convert.ToString(dt.Rows[i]["REF_TABLE"])) + "','" + SqlEscape(Convert.ToString(dt.Rows[i]["REF_ID"])) + "','" + getTag(tag.TagName).TagID + "');";
                        }
                    }
                }
                SqlControl.NonQuery(sqlStatement);
                return "1";
            }
            else
                return "请输入标签信息";
        }

        //添加标签(增加多个标签）
        public static string AddTag(string[] tagNames,string refTable,int refID)
        {
            // Replaces the record's whole tag set: old links are removed first, reducing counts,
            // and then each name is added. Example: a tag used only by this record has count 1, is
            // deleted by the removal, and is re-created with count 1 and a new ID if listed again.
            string returnValue="1";

            //删除以前的标签
            TagHelper.DeleteTagRelation(refTable, refID);

            //添加新标签
            for (int i = 0; i < tagNames.Length; i++)
            {
                string result = TagHelper.AddTag(tagNames[i], refTable, refID);
                // A blank name returns the prompt message, so ["a", "", "b"] still saves a and b
                // but reports the partial-failure message.
                if (result != "1")
                {
                    returnValue = "部分标签保存失败";
                }
            }

            return returnValue;
            
        }

        // 输入单个标签的时候使用
        public static string AddTag(string tagName,string refTable,int refID)
        {
            string sqlStatement;
            // The blank check trims, so a name of only spaces is rejected.
            if (tagName != null && tagName.Trim() != "")//判断用户是否输入标签
            {
                //判断是否已添加，如果已添加，退出方法，返回“1”表示成功
                sqlStatement = "select count(id) from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "' and Ref_ID='" + refID + "' and TAG_ID in (select id from TAG where TAG_NAME='" + SqlEscape(tagName) + "')";
                // An existing link for this record returns "1" early, so the tag's count is not
                // incremented twice.
                if (Convert.ToInt32(SqlControl.GetScalar(sqlStatement)) >= 1)
                {
                    return "1";
                }
                else
                {
                    sqlStatement = "select count(id) from TAG where TAG_NAME='" + SqlEscape(tagName) + "'";
                    if (Convert.ToInt32(SqlControl.GetScalar(sqlStatement)) > 0)
                    {
                        sqlStatement = "update TAG set TAG_COUNT=TAG_COUNT+1 where TAG_NAME='" + SqlEscape(tagName) + "'";
                    }
                    else
                    {
                        sqlStatement = "insert into TAG(TAG_NAME,TAG_COUNT) values ('" + SqlEscape(tagName) + "','1')";
                    }
                    SqlControl.NonQuery(sqlStatement);

                    // The ID is read only after the TAG insert or update, so a tag created just
                    // above is found.
                    sqlStatement = "insert into TAG_RELATION(REF_TABLE,REF_ID,TAG_ID) values ('" + SqlEscape(refTable) + "','" + refID + "','" + getTag(tagName).TagID + "')";
                    SqlControl.NonQuery(sqlStatement);
                }
                return "1";
            }
            else
                return "请输入标签信息";
        }

        /// <summary>
        /// Removes the tag and all its links whatever its count, so other records lose the tag too.
        /// </summary>
        public static string DeleteTag(int tagID)
        {
            SqlControl.NonQuery("delete from TAG where ID='" + tagID + "'");
            SqlControl.NonQuery("delete from TAG_RELATION where TAG_ID='" + tagID + "'");

            return "1";
        }

        public static string DeleteTag(TagInfor tag)
        { 
            return TagHelper.DeleteTag(tag.TagID);
        }

        public static string DeleteTag(string tagName)
        { 
            return TagHelper.DeleteTag(TagHelper.getTag(tagName).TagID);
        }

        public static string DeleteTagRelation(int ID)
        {
            // The count is reduced before the link is deleted; at count 1, DeleteTag already
            // removes this link along with the tag.
            TagHelper.ReduceTagCount(Convert.ToInt32(SqlControl.GetScalar("select tag_id from TAG_RELATION where id='" + ID + "'")));
            SqlControl.NonQuery("delete from TAG_RELATION where ID='" + ID + "'");
            return "1";
        }

        public static string DeleteTagRelation(string refTable, int refID)
        {
            // Tag IDs are read before the delete, because afterwards the link rows are gone.
            DataTable dt=SqlControl.GetDataTable("select TAG_ID from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "' and REF_ID='" + refID + "'");

            SqlControl.NonQuery("delete from TAG_RELATION where REF_TABLE='"+SqlEscape(refTable)+"' and REF_ID='"+refID+"'");

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // One reduction per removed row, so a tag linked twice to the record is
                    // reduced twice.
                    TagHelper.ReduceTagCount(Convert.ToInt32(dt.Rows[i]["TAG_ID"]));
                }
            }
            
            return "1";
        }

        /// <summary>
        /// Example: count 3 becomes 2, while count 1, or 0 when no single row matches, deletes the
        /// tag and its links.
        /// </summary>
        public static string ReduceTagCount(int tagID)
        {
            if (TagHelper.getTag(tagID).TagCount > 1)
            {
                SqlControl.NonQuery("update TAG set TAG_COUNT=TAG_COUNT-1 where ID='" + tagID + "'");
            }
            else
            {
                TagHelper.DeleteTag(tagID);
            }
            return "1";
        }

        public static DataTable getTagRelation(TagInfor tag)
        {
            return TagHelper.getTagRelation(tag.TagID);
        }
        
        public static DataTable getTagRelation(int tagID)
        {
            return SqlControl.GetDataTable("select * from TAG_RELATION where TAG_ID='" + tagID + "'");
        }

        public static DataTable getTagRelation(string tagName)
        {
            // Because of the name subquery, links of every TAG row with that name are returned.
            return SqlControl.GetDataTable("select * from TAG_RELATION where TAG_ID in (select id from tag where TAG_Name='" + SqlEscape(tagName) + "')");
        }

        //获取某个Tag与Relation值的Datas返回值
        public static DataTable getTagRelation(string refTable,string tagName)
        {
            return SqlControl.GetDataTable("select * from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "' and TAG_ID in (select id from tag where TAG_Name='" + SqlEscape(tagName) + "')");
        }

        //搜索Tag返回值的REF_ID
        public static string[] getTagSearchRefID(string refTable, string tagName)
        {
            // Wraps the name in % wildcards for a substring match, so "net" matches "dotnet"; an
            // empty name matches every tag, and % or _ inside the name also act as wildcards.
            DataTable dt = SqlControl.GetDataTable("select REF_ID from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "' and TAG_ID in (select id from tag where TAG_Name like '%"+SqlEscape(tagName)+"%')");
            return SqlControl.DataTableToArray(dt);
        }

        public static string[] getTagSearchRefID(string refTable, string[] tagNames)
        {
            // Results are appended in order without removing duplicates, so a record matching any
            // name is included: if "a" yields 1,2 and "b" yields 2, the result is "1","2","2".
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            
            foreach (string tagName in tagNames)
            {
                string[] ids = TagHelper.getTagSearchRefID(refTable, tagName); 
                
                foreach (string id in ids)
                {
                    list.Add(id);
                }
            }
            return (string[])(list.ToArray(typeof(string)));
        }

        /// <summary>
        /// 查找标签
        /// </summary>
        /// <param name="refTable">对象类别</param>
        /// <param name="refID">对象ID</param>
        /// <returns>对象的多个标签</returns>
        public static DataTable getTagsDataTable(string refTable,int refID)
        {
            // Names come back most used first.
            string sqlStatement = "select TAG_NAME from TAG where ID in (select TAG_ID from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "' and REF_ID='" + refID + "') order by TAG_COUNT desc";

            return SqlControl.GetDataTable(sqlStatement);
        }

        public static DataTable getTagsDataTable(string refTable)
        {
            // Each TAG row used in the table appears once, ordered by count descending and then by
            // name.
            string sqlStatement = "select TAG_NAME,TAG_COUNT from TAG where ID in (select TAG_ID from TAG_RELATION where REF_TABLE='" + SqlEscape(refTable) + "') order by TAG_COUNT desc,TAG_NAME";

            return SqlControl.GetDataTable(sqlStatement);
        }

        public static string[] getTags(string refTable, int refID)
        {
            return SqlControl.DataTableToArray(TagHelper.getTagsDataTable(refTable,refID));
        }

        public static string[] getTags(string refTable)
        {
            return SqlControl.DataTableToArray(TagHelper.getTagsDataTable(refTable));
        }

    }
}
