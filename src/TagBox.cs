/*
 * Extends the ASP.NET TextBox with a RefTable name and a RefID number, kept in plain fields; this
 * is the same pair that TagHelper's methods take as refTable and refID.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace BraneLio
{
    public class TagBox : TextBox
    {
        public string RefTable
        {
            get
            {
                return this._refTable;
            }
            set
            {
                this._refTable =value;
            }

        }
        public int RefID
        {
            get
            {
                return this._refID;
            }
            set
            {
                this._refID = value;
            }
        }
        private string _refTable;
        /// <summary>
        /// When unset, RefTable is null and RefID is 0.
        /// </summary>
        private int _refID;
    }
}
