using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

namespace gallery
{
	public class popup : System.Web.UI.Page
	{
		public string path;
		protected System.Web.UI.WebControls.Label lblDesc;

		private void Page_Load(object sender, System.EventArgs e)
		{
			path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			string img= Request["img"] ?? "";
			// Keeps only the text after the last "/", so "a/b/c.jpg" becomes "c.jpg". With no "/",
			// LastIndexOf gives -1 and the whole string is kept. A missing "img" parameter counts
			// as an empty name.
			img=img.Substring(img.LastIndexOf("/") + 1,img.Length - (img.LastIndexOf("/")) - 1);
		
			string sPath = path + "popup_desc.xml";
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sPath);
			XmlNode node = null;
			foreach(XmlNode imgNode in xmlDoc.SelectNodes("/images/img"))
			{
				XmlAttribute nameAttr = imgNode.Attributes["name"];
				// An img element without a name attribute is skipped rather than failing.
				if(nameAttr != null && nameAttr.Value == img)
				{
					node = imgNode.SelectSingleNode("desc");
					// Stops at the first matching image that has a desc. A match without desc lets
					// the search go on to later duplicates.
					if(node != null)
						break;
				}
			}
			// With no match the label keeps its markup text.
			if(node!=null)
				lblDesc.Text = node.InnerText;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
