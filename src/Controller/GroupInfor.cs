/*
 * Plain data holder for a user group: its numeric ID, code, name and description, with no logic of
 * its own.
 */
namespace BraneLio.Controller
{
    public partial class GroupInfor
    {

        public GroupInfor() { }


        /// <summary>
        /// These fields keep their defaults (0 or null) until set; nothing in this class loads
        /// them.
        /// </summary>
        private int _GroupID;
        private string _GroupCode;
        private string _GroupName;

        private string _GroupDesc;

        public int GroupID
        {

            get
            {

                return this._GroupID;

            }

            set
            {

                this._GroupID = value;

            }

        }


        public string GroupCode
        {

            get
            {

                return this._GroupCode;

            }

            set
            {

                this._GroupCode = value;

            }

        }


        public string GroupName
        {

            get
            {

                return this._GroupName;

            }
            set
            {

                this._GroupName = value;

            }

        }

        public string GroupDesc
        {

            get
            {

                return this._GroupDesc;

            }

            set
            {

                this._GroupDesc = value;

            }

        }

    }

}
