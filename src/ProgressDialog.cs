using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#if DEBUG
using System.Diagnostics;

#endif

namespace ECMCommander.UI
{
	public class ProgressDialog : DevExpress.XtraEditors.XtraForm
	{
		private WorkerThread m_thread = null;
		private DevExpress.XtraEditors.SimpleButton cmdCancel;
		private DevExpress.XtraEditors.PanelControl panelMain;
		private DevExpress.XtraEditors.LabelControl lblProcessDescription;
		private DevExpress.XtraEditors.LabelControl lblStepCaption;
		private DevExpress.XtraEditors.LabelControl lblItemCaption;
		private DevExpress.XtraEditors.ProgressBarControl pbStep;
		private DevExpress.XtraEditors.ProgressBarControl pbItem;
		private System.Windows.Forms.Timer tmrMain;
		private System.ComponentModel.IContainer components = null;

		public ProgressDialog(WorkerThread thread)
		{
			InitializeComponent();
			m_thread = thread;
			m_thread.CountValuesChanged += new System.EventHandler(m_thread_CountValuesChanged);
			m_thread.ItemValuesChanged += new System.EventHandler(m_thread_ItemValuesChanged);
			m_thread.ErrorOccured += new ECMCommander.UI.ErrorOccuredHandler(m_thread_ErrorOccured);
			m_thread.ThreadFinished += new System.EventHandler(m_thread_ThreadFinished);
			tmrMain.Tick += new System.EventHandler(tmrMain_Tick);
			this.VisibleChanged += new System.EventHandler(FormProgress_VisibleChanged);
			cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			m_thread.Terminate();
		}

		private void m_thread_ThreadFinished(object sender, System.EventArgs e)
		{
			Close();
		}

		private void FormProgress_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				tmrMain.Enabled = true;
			}
		}

		private void tmrMain_Tick(object sender, System.EventArgs e)
		{
			tmrMain.Enabled = false;
			m_thread.Start();
		}

		private void m_thread_ErrorOccured(object sender, ErrorEventArgs e)
		{
#if DEBUG
			Debug.Print("{0} {1}", e.AffectedObject, e.Exception.Message);
#endif
		}

		private void m_thread_ItemValuesChanged(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			pbStep.Position = m_thread.StepIndex;
			pbItem.Position = m_thread.ItemIndex;
			lblItemCaption.Text = m_thread.ItemCaption;
			lblStepCaption.Text = m_thread.StepCaption;
		}

		private void m_thread_CountValuesChanged(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			pbStep.Properties.Maximum = m_thread.StepCount;
			pbItem.Properties.Maximum = m_thread.ItemCount;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.panelMain = new DevExpress.XtraEditors.PanelControl();
			this.lblProcessDescription = new DevExpress.XtraEditors.LabelControl();
			this.lblStepCaption = new DevExpress.XtraEditors.LabelControl();
			this.lblItemCaption = new DevExpress.XtraEditors.LabelControl();
			this.pbStep = new DevExpress.XtraEditors.ProgressBarControl();
			this.pbItem = new DevExpress.XtraEditors.ProgressBarControl();
			this.tmrMain = new System.Windows.Forms.Timer(this.components);
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(155, 264);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(125, 25);
			this.cmdCancel.TabIndex = 0;
			this.cmdCancel.Text = "&Abbrechen";
			// 
			// panelMain
			// 
			this.panelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.panelMain.Controls.Add(this.lblProcessDescription);
			this.panelMain.Controls.Add(this.lblStepCaption);
			this.panelMain.Controls.Add(this.lblItemCaption);
			this.panelMain.Controls.Add(this.pbStep);
			this.panelMain.Controls.Add(this.pbItem);
			this.panelMain.Location = new System.Drawing.Point(10, 7);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(422, 248);
			this.panelMain.TabIndex = 1;
			// 
			// lblProcessDescription
			// 
			this.lblProcessDescription.AutoSize = true;
			this.lblProcessDescription.Location = new System.Drawing.Point(16, 12);
			this.lblProcessDescription.Name = "lblProcessDescription";
			this.lblProcessDescription.Size = new System.Drawing.Size(51, 13);
			this.lblProcessDescription.TabIndex = 4;
			this.lblProcessDescription.Text = "#process";
			// 
			// lblStepCaption
			// 
			this.lblStepCaption.Location = new System.Drawing.Point(16, 177);
			this.lblStepCaption.Name = "lblStepCaption";
			this.lblStepCaption.Size = new System.Drawing.Size(387, 40);
			this.lblStepCaption.TabIndex = 3;
			this.lblStepCaption.Text = "#step";
			// 
			// lblItemCaption
			// 
			this.lblItemCaption.Location = new System.Drawing.Point(16, 107);
			this.lblItemCaption.Name = "lblItemCaption";
			this.lblItemCaption.Size = new System.Drawing.Size(387, 36);
			this.lblItemCaption.TabIndex = 2;
			this.lblItemCaption.Text = "#item";
			// 
			// pbStep
			// 
			this.pbStep.Location = new System.Drawing.Point(19, 146);
			this.pbStep.Name = "pbStep";
			this.pbStep.Size = new System.Drawing.Size(384, 25);
			this.pbStep.TabIndex = 1;
			// 
			// pbItem
			// 
			this.pbItem.Location = new System.Drawing.Point(19, 76);
			this.pbItem.Name = "pbItem";
			this.pbItem.Size = new System.Drawing.Size(384, 25);
			this.pbItem.TabIndex = 0;
			// 
			// FormProgress
			// 
			this.AcceptButton = this.cmdCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(442, 296);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FormProgress";
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
