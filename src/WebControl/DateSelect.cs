/*
 * Renders a date as a single text input, keeps the value in view state, and reads the posted value
 * back on postback. Before rendering, it registers an embedded calendar script once per page and
 * control type, because the input's click handler calls a function from that script. Render puts
 * today's date as yyyy-MM-dd into an empty value.
 */
using System;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;
using System.Collections.Specialized;

namespace BraneLio.WebControl
{
    public class DateSelect : System.Web.UI.WebControls.WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// Held in a plain field rather than view state, so it must be set again on every request.
        /// </summary>
        private bool _ReadOnly = false;

        [Description("设置控件只读属性"), Category("扩展"), DefaultValue(false)]
        public  bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        [Bindable(true), Description("日期值"), Category("扩展"), Localizable(true), DefaultValue("")]
        public string Text
        {
            get
            {
                // ViewState yields null when Text was never set; the getter maps that to empty, so
                // Text never returns null.
                String temp = (String)ViewState["Text"];
                return ((temp == null) ? String.Empty : temp);
            }
            set { ViewState["Text"] = value; }
        }

        /// <summary>
        /// 检测回发数据是否发生了改变
        /// 如果发生了改变，更新日期值并返回true
        /// </summary>
        /// <param name="postDataKey">控件的键标识符</param>
        /// <param name="postCollection">回发数据集合</param>
        /// <returns>true:已改变，false:未改变</returns>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            String presentValue = Text;
            String postedValue = postCollection[UniqueID];

            // Since Text is never null, only the equality test matters here. If the form has no
            // field under UniqueID, postedValue is null, the test succeeds, and Text later reads
            // back as empty.
            if ((presentValue == null) || !presentValue.Equals(postedValue))
            {
                //Update the state information
                Text = postedValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 事件预处理
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            //注册dll输入脚本
            if (!this.Page.ClientScript.IsClientScriptIncludeRegistered(this.GetType(), "Calendar"))
            {
                this.Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "Calendar", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "BraneLio.WebControl.Calender.js"));
            }
            base.OnPreRender(e);
        }


        /// <summary>
        /// 事件处理
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
        {
        }

        /// <summary>
        /// 页面渲染
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // View state is saved before Render runs, so this default is not persisted by view
            // state; it reaches the server only when the browser posts the input back.
            if (this.Text == string.Empty)
            {
                this.Text = string.Format("{0:yyyy-MM-dd}", DateTime.Now);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.UniqueID);
            // The name must equal UniqueID because LoadPostData looks up the posted value under
            // that key.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
            if (this.ReadOnly == true)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "ReadOnly");
            }
            if (CssClass.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            }
            if (this.ToolTip.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, this.ToolTip);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Value, this.Text);
            // The first argument ties the script to this input's id.
            writer.AddAttribute("onclick", "return showCalendar('" + this.UniqueID + "', 'y-mm-dd', 'txtTime');");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

    }
}
