/*
 * Renders the control as a hidden input holding Text, followed by an iframe that loads an editor
 * page and passes it the input's lowercased id. On postback, LoadPostData copies the submitted
 * field back into Text, which lives in view state, and reports whether it changed.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace BraneLio.WebControl
{
	/// <summary>
	/// Summary description for HtmlEditor.
	/// </summary>
	public class HtmlEditor : System.Web.UI.WebControls.WebControl , IPostBackDataHandler
	{

		private bool _ReadOnly = false;
		public bool ReadOnly 
		{
			get
			{
				return this._ReadOnly;
			}
			set
			{
				this._ReadOnly = value;
			}
		}

		public string Text
		{
			get
			{
				string text = (string) ViewState["Text"];
				// A missing view state entry reads as an empty string, so Text never returns null.
				return ((text == null) ? String.Empty : text);
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id,this.UniqueID.ToLower());
			writer.AddAttribute(HtmlTextWriterAttribute.Name,this.UniqueID.ToLower());
			if(this.ReadOnly)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly,"ReadOnly");
			}

			if( this.CssClass.Length > 0 )
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class,this.CssClass);
			}

			if( this.ToolTip.Length > 0 )
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title,this.ToolTip);
			}
			
			writer.AddAttribute(HtmlTextWriterAttribute.Value,this.Text);
			writer.AddAttribute(HtmlTextWriterAttribute.Type,"hidden");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
            

            // The query-string id matches the hidden input's lowercased id and name, while the
            // iframe's own id keeps the original case.
            writer.Write("<iframe id=\"" + this.UniqueID + "_Frame" + "\" src=\"" + Common.Utils.RelativeWebRoot + "/HtmlEditor/editor.htm?id=" + this.UniqueID.ToLower() + "&ReadCookie=0\" frameborder=\"0\" scrolling=\"no\" width=\"621\" height=\"457\"></iframe>");
		}

		#region IPostBackDataHandler Members

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			
			string presentValue = this.Text;
			
			string postedValue = postCollection[this.UniqueID];

			// Any difference overwrites Text; a missing posted field stores null, which later
			// reads back as empty.
			if (presentValue == null || !presentValue.Equals(postedValue))
			{
				this.Text = postedValue;
				return true;
			}
            
			return false;
		}

		/// <summary>
		/// Left empty, so a detected change raises no event.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}
}
