/*
 * A form that hosts one ArchiveTree filling two nested panels, with FilterMask set to -1. The
 * constructor lays out the controls first and then, only when AppEngine holds an index server
 * connection, gives the tree its colour list and the shared tree images; without one, both stay
 * unset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
	public class TreeDropZoneDialog : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.PanelControl panelMain;
		private DevExpress.XtraEditors.PanelControl panelTree;
		private ArchiveTree arcTree;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TreeDropZoneDialog()
		{
			// Dialog that shows an ArchiveTree with a FilterMask of -1; as in TreeDropZoneControl the
			// tree is filled once it gets the colours and the image list after the designer layout.
			InitializeComponent();
			if (AppEngine.IXWrapperInterface != null)
			{
				arcTree.ColorList = AppEngine.IXWrapperInterface.GetColorList();
				arcTree.ImageList = AppEngine.TreeViewImages;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit Dispose, not from a
			// finalizer.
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
			this.panelMain = new DevExpress.XtraEditors.PanelControl();
			this.panelTree = new DevExpress.XtraEditors.PanelControl();
			this.arcTree = new ECMCommander.UI.ArchiveTree();
			((System.ComponentModel.ISupportInitialize)(this.panelMain)).BeginInit();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelTree)).BeginInit();
			this.panelTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelMain.Controls.Add(this.panelTree);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(5);
			this.panelMain.Size = new System.Drawing.Size(378, 526);
			this.panelMain.TabIndex = 6;
			// 
			// panelTree
			// 
			this.panelTree.Appearance.BackColor = System.Drawing.Color.White;
			this.panelTree.Appearance.Options.UseBackColor = true;
			this.panelTree.Controls.Add(this.arcTree);
			this.panelTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTree.Location = new System.Drawing.Point(5, 5);
			this.panelTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelTree.Name = "panelTree";
			this.panelTree.Size = new System.Drawing.Size(368, 516);
			this.panelTree.TabIndex = 0;
			// 
			// arcTree
			// 
			this.arcTree.Appearance.BackColor = System.Drawing.SystemColors.Window;
			this.arcTree.Appearance.Options.UseBackColor = true;
			this.arcTree.CheckBoxes = false;
			this.arcTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.arcTree.FilterMask = -1;
			this.arcTree.ImageList = null;
			this.arcTree.Location = new System.Drawing.Point(2, 2);
			this.arcTree.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.arcTree.Name = "arcTree";
			this.arcTree.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.arcTree.Size = new System.Drawing.Size(364, 512);
			this.arcTree.TabIndex = 4;
			// 
			// TreeDropZoneDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(378, 526);
			this.Controls.Add(this.panelMain);
			this.MaximizeBox = false;
			this.Name = "TreeDropZoneDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tree DropZone";
			((System.ComponentModel.ISupportInitialize)(this.panelMain)).EndInit();
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelTree)).EndInit();
			this.panelTree.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
