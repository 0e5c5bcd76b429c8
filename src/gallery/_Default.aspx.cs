using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace gallery
{
	/// <summary>
	/// Lists the thumbnails and shows their count. The file list is only read on the first request,
	/// so a postback shows whatever view state kept.
	/// </summary>
	public class _Default : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlFiles;
		protected System.Web.UI.WebControls.Label Label1;
		public string tdstring;
		public string Section;
		public string ImagesFolder;
		public static string Image_Name;
		public string path;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(!IsPostBack)
			{
				// ApplicationBase ends with a separator here, which is why "images/thumb/" is
				// appended directly.
				path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				DirectoryInfo dir = new DirectoryInfo(path+"images/thumb/");
				FileInfo[] files;
				// Only the top folder is searched, and the match ignores case, so ".JPG" files are
				// listed as well.
				files = dir.GetFiles("*.jpg");
				dlFiles.DataSource = files;
				dlFiles.DataBind();
				Label1.Text = files.Length.ToString();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so Page_Load is hooked up before the
			// Load event fires.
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
