/*
 * Holds one tag as read by TagHelper.getTag: its ID, its name, its usage count and a DataTable of
 * its link rows, each kept in a plain backing field with no checks on set.
 */
using System.Web;


namespace BraneLio
{
    public class TagInfor
    {
        private int _tagID;
        private string _tagName;
        private int _tagCount;
        /// <summary>
        /// Null until set; getTag assigns it only when one row matches, and AddTag(TagInfor) reads
        /// its Rows, expecting REF_TABLE and REF_ID columns.
        /// </summary>
        private System.Data.DataTable _tagRelation;

        public TagInfor()
        {
        }


        public int TagID
        {
            get
            {
                return _tagID;
            }
            set
            {
                _tagID = value;
            }
        }

        public string TagName
        {
            get
            {
                return _tagName;
            }
            set
            {
                _tagName = value;
            }
        }

        public int TagCount
        {
            get
            {
                return _tagCount;
            }
            set
            {
                _tagCount = value;
            }
        }

        public System.Data.DataTable TagRelation
        {
            get
            {
                return _tagRelation;
            }
            set
            {
                _tagRelation = value;
            }
        }
    }
}
