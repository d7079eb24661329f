/*
 * Base class for portal user controls. It exposes the cached site settings, the signed-in user
 * (found through the application's online list), and the tab and control chosen in the query
 * string. It also keeps a key/value parameter set in ViewState, filled in OnInit from the Paras
 * query value and written back into the links that LinkUrl builds, so a link carries the control's
 * parameters as path segments.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using BraneLio.Controller;
using BraneLio.Portals;
using BraneLio.Common;

namespace BraneLio
{
    public class ControlBase : UserControl
    {
        #region 参数定义
        /// <summary>
        /// 获取网站配置
        /// </summary>
        public FrameWork CurrentFrameWork
        {
            get
            {
                return FrameWorkController.PortalFrameWork();
            }
        }
        /// <summary>
        /// 获取用户ID
        /// </summary>
        public int UserID
        {
            get
            {
                return LoginInfor.GetLoginInfor((List<LoginInfor>)Application["Online"], this.Session.SessionID).UserID;
            }
        }
        /// <summary>
        /// 获取用户信息
        /// </summary>
        public UserInfor CurrentUserInfor
        {
            get
            {
                return UserController.getUserInfor(UserID);
            }
        }
        /// <summary>
        /// 获取当前标签编码
        /// </summary>
        public int TabID
        {
            get
            {
                if (Request.QueryString["tabID"] != null)
                {
                    int tabID;
                    return int.TryParse(Request.QueryString["tabID"], out tabID) ? tabID : -1;
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// 获取当前控件文件编码
        /// </summary>
        public string FileCode
        {
            get
            {
                if (Request.QueryString["TabControl"] != null)
                {
                    return Request.QueryString["TabControl"];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 定义参数集
        /// </summary>
        private Dictionary<string, string> ParamsTable
        {
            get
            {
                Dictionary<string, string> _Params = (Dictionary<string, string>)ViewState["ParamsTable"];
                if (_Params == null)
                {
                    _Params = new Dictionary<string, string>();
                    ViewState["ParamsTable"] = _Params;
                }
                return _Params;
            }
        }

        #region 设置、获取参数值
        public void SetParamValue(string key, string value)
        {
            ParamsTable[key] = value;
        }

        public string GetParamValue(string key)
        {
            if (ParamsTable.ContainsKey(key))
                return ParamsTable[key];
            return null;
        }
        #endregion

        #region 链接Url
        public string LinkUrl()
        {
            return LinkUrl(null);
        }

        public string LinkUrl(bool includeParas)
        {
            return LinkUrl(null, includeParas);
        }

        public string LinkUrl(string Key)
        {
            return LinkUrl(Key, true);
        }

        /// <summary>
        /// Starts with RelativeWebRoot + "/Tab/{TabID}", adds "/TabControl/{Key}" when Key is
        /// non-empty, then adds "/Params" and each key/value pair when asked and any exist, and
        /// ends with "/Default.aspx". TabID 3, Key News and param page=2 give
        /// "/Tab/3/TabControl/News/Params/page/2/Default.aspx" after the root. The parameterless
        /// and bool overloads pass no Key; the string overload includes parameters.
        /// </summary>
        public string LinkUrl(string Key, bool includeParas)
        {
            string linkUrl = Utils.RelativeWebRoot + "/Tab/" + TabID;

            if (!string.IsNullOrEmpty(Key))
                linkUrl += "/TabControl/" + Key;

            if (includeParas && ParamsTable.Count > 0)
            {
                linkUrl += "/Params";

                foreach (string key in ParamsTable.Keys)
                {
                    linkUrl += "/" + key + "/" + GetParamValue(key);
                }
            }
            linkUrl+="/Default.aspx";
            return linkUrl;
        }
        #endregion

        protected override void  OnInit(EventArgs e)
        {
          // Paras is read as alternating keys and values separated by '/': "page/2/sort/date" sets
          // page=2 and sort=date. An odd trailing item, as in "page/2/sort", is ignored, and a
          // repeated key keeps its last value.
          string paras = Request.QueryString["Paras"];
            if(paras !=null)
            {
                string[] parameters = paras.Split('/');
                for (int i = 0; i + 1 < parameters.Length; i += 2)
                {
                    SetParamValue(parameters[i], parameters[i + 1]);
                }
            }
            base.OnInit(e);
        }
        #endregion
    }
}
