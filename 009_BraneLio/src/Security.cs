/*
 * Decides whether a user may open a module by reading scalars through SqlControl.GetScalar. An
 * allowall setup value of "1" grants every module; otherwise the user needs at least one type 2
 * grant for the module, made directly or through a group. Failed queries are swallowed, so any
 * failure that reaches the end yields false.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Security.Cryptography;

namespace BraneLio
{
    public partial class Security
    {
        #region Limit have visit module or not
        /// <summary>
        /// Limit have visit module or not
        /// </summary>
        /// <param name="UserID">User ID</param>
        /// <param name="ModuleID">Module ID</param>
        /// <returns>True have visit permission</returns>
        public static bool UserModuleCheck(int UserID, int ModuleID)
        {
            bool Result = false;
            
            string SQLString1 = "select allowall from BraneLio_Setup";
            try
            {
                // If the scalar is null, ToString throws and the catch falls through to the
                // per-user check.
                if (SqlControl.GetScalar(SQLString1).ToString() == "1")
                {
                    return true;
                }
            }
            catch
            {
            }
            // Counts rows where UID is the user or GID is one of the user's groups; for example, a
            // single group grant gives a count of 1, which is enough.
            string SQLString = "select count(id) from BraneLio_Tab_User where (UID='"+UserID+"' or GID in (select GID from BraneLio_User_Group where UID='"+UserID+"')) and type=2 and TMID='"+ModuleID+"'";
            try
            {
                // A conversion or query error leaves Result false.
                if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
                {
                    Result = true;
                }
            }
            catch
            {
            }
            return Result;
        }
        #endregion

        #region Judge all visit is allowed?
        /// <summary>
        /// Judge all modules are open to every user?
        /// </summary>
        /// <returns>true yes/false no</returns>
        public static bool AllowAllVisit()
        {
            string SQLString = "select allowall from BraneLio_Setup";
            try
            {
                // Reads the same setup flag as UserModuleCheck; any value other than "1", or a
                // failed read, returns false.
                if (SqlControl.GetScalar(SQLString).ToString() == "1")
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion
    }
}
