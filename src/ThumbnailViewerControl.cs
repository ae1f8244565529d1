/*
 * An empty user control: the constructor only runs InitializeComponent, which sets font-based
 * scaling and an 839 by 501 size, and Dispose releases the components container only when
 * disposing is true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Sysworx.Forms;
using DevExpress.XtraEditors;

namespace ECMCommander.UI
{
	public class ThumbnailViewerControl : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ThumbnailViewerControl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ThumbnailViewerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ThumbnailViewerControl";
			this.Size = new System.Drawing.Size(839, 501);
			this.ResumeLayout(false);

		}
	}
}
