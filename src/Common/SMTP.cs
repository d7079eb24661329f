/*
 * Holds one set of SMTP settings: server, credentials, sender address, port and SSL flag.
 * GetFrameSMTP fills an instance from the single row of the BraneLio_Setup table through
 * SqlControl.GetDataTable. It falls back to the field defaults when no single row comes back.
 */
using System;
using System.Data;

namespace BraneLio.Common
{
    public class SMTP
    {
        //主机
        private string _smtpServer;
        /// <summary>
        /// The port starts at 25 and SSL is off, so an instance that is never loaded keeps those
        /// values.
        /// </summary>
        private int _smtpPort = 25;
        //用户名
        private string _smtpUserName;
        //密码
        private string _smtpPassWord;
        //发送的邮箱地址
        private string _smtpMail;
        //是否使用SSL加密
        private bool _smtpSSL = false;

        public string SmtpServer
        {
            get { return _smtpServer; }
            set { _smtpServer = value; }
        }
        public string SmtpUserName
        {
            get { return _smtpUserName; }
            set { _smtpUserName = value; }
        }
        public string SmtpPassWord
        {
            get { return _smtpPassWord; }
            set { _smtpPassWord = value; }
        }
        public string SmtpMail
        {
            get { return _smtpMail; }
            set { _smtpMail = value; }
        }

        //smtp服务器端口
        public int SmtpServerPort
        {
            get { return _smtpPort; }
            set { _smtpPort = value; }
        }

        //是否使用SSL
        public bool SmtpUseSSL
        {
            get { return _smtpSSL; }
            set { _smtpSSL = value; }
        }

        /// <summary>
        /// The fields are filled only when the query returns exactly one row. With zero rows, the
        /// caller gets an instance with a null server and the defaults above.
        /// </summary>
        public static SMTP GetFrameSMTP()
        {
            SMTP smtp = new SMTP();
            string sql = "select top 1 SMTP,SMTPEmail,SMTPUser,SMTPPassword,SMTPPORT,SMTPSSL from BraneLio_Setup";
            DataTable dt = SqlControl.GetDataTable(sql);
            if (dt.Rows.Count == 1)
            {
                smtp.SmtpServer = dt.Rows[0]["SMTP"].ToString();
                smtp.SmtpUserName = dt.Rows[0]["SMTPUser"].ToString();
                smtp.SmtpPassWord = dt.Rows[0]["SMTPPassword"].ToString();
                smtp.SmtpMail = dt.Rows[0]["SMTPEmail"].ToString();
                // Convert.ToInt32 throws if SMTPPORT holds DBNull or text that is not a number.
                smtp.SmtpServerPort = Convert.ToInt32(dt.Rows[0]["SMTPPORT"]);
                // Only the text "1" turns SSL on. Any other text, such as "0" or "True", leaves it
                // off.
                smtp.SmtpUseSSL = dt.Rows[0]["SMTPSSL"].ToString() == "1" ? true : false;
            }
            return smtp;
        }
    }
}
