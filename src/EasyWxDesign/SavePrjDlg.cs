/*
 * A fixed-size Windows Forms prompt with an icon, a message and three buttons. Each button sets
 * DialogResult to Yes, No or Cancel, which ends a modal ShowDialog call and returns that choice to
 * the caller.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace EasyWxDesign;

public sealed class SavePrjDlg : Form
{
	public SavePrjDlg()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Replaces the designer captions with words from Common.GetWord each time the form loads, so
	/// the shown text comes from those lookups.
	/// </summary>
	private void SavePrjDlg_Load(object sender, EventArgs e)
	{
		this.Text = Common.GetWord(StringResolver.Resolve(1491291696));
		this.messageLabel.Text = Common.GetWord(StringResolver.Resolve(1491291681));
		this.yesButton.Text = Common.GetWord(StringResolver.Resolve(1491291734));
		this.noButton.Text = Common.GetWord(StringResolver.Resolve(1491291719));
		this.cancelButton.Text = Common.GetWord(StringResolver.Resolve(1491291764));
	}

	private void YesButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Yes;
	}

	private void NoButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.No;
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Lays out a 484 by 111 client area with three 109-wide buttons spaced 140 pixels apart along
	/// the bottom.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SavePrjDlg));
		this.iconPictureBox = new PictureBox();
		this.messageLabel = new Label();
		this.yesButton = new Button();
		this.noButton = new Button();
		this.cancelButton = new Button();
		((ISupportInitialize)this.iconPictureBox).BeginInit();
		base.SuspendLayout();
		this.iconPictureBox.Image = (Image)componentResourceManager.GetObject(StringResolver.Resolve(1491291749));
		this.iconPictureBox.Location = new Point(22, 9);
		this.iconPictureBox.Name = StringResolver.Resolve(1491292045);
		this.iconPictureBox.Size = new Size(51, 50);
		this.iconPictureBox.TabIndex = 0;
		this.iconPictureBox.TabStop = false;
		this.messageLabel.AutoSize = true;
		this.messageLabel.Location = new Point(79, 28);
		this.messageLabel.Name = StringResolver.Resolve(1491292095);
		this.messageLabel.Size = new Size(0, 12);
		this.messageLabel.TabIndex = 1;
		this.yesButton.Location = new Point(49, 76);
		this.yesButton.Name = StringResolver.Resolve(1491292081);
		this.yesButton.Size = new Size(109, 23);
		this.yesButton.TabIndex = 2;
		this.yesButton.Text = StringResolver.Resolve(1491292068);
		this.yesButton.UseVisualStyleBackColor = true;
		this.yesButton.Click += this.YesButton_Click;
		this.noButton.Location = new Point(189, 76);
		this.noButton.Name = StringResolver.Resolve(1491292122);
		this.noButton.Size = new Size(109, 23);
		this.noButton.TabIndex = 3;
		this.noButton.Text = StringResolver.Resolve(1491292110);
		this.noButton.UseVisualStyleBackColor = true;
		this.noButton.Click += this.NoButton_Click;
		this.cancelButton.Location = new Point(329, 76);
		this.cancelButton.Name = StringResolver.Resolve(1491292156);
		this.cancelButton.Size = new Size(109, 23);
		this.cancelButton.TabIndex = 4;
		this.cancelButton.Text = StringResolver.Resolve(1491292140);
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += this.CancelButton_Click;
		base.AutoScaleDimensions = new SizeF(6f, 12f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(484, 111);
		base.Controls.Add(this.messageLabel);
		base.Controls.Add(this.iconPictureBox);
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.noButton);
		base.Controls.Add(this.yesButton);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringResolver.Resolve(1491292130);
		base.StartPosition = FormStartPosition.CenterScreen;
		base.Load += this.SavePrjDlg_Load;
		((ISupportInitialize)this.iconPictureBox).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private IContainer components;

	private PictureBox iconPictureBox;

	private Label messageLabel;

	private Button yesButton;

	private Button noButton;

	private Button cancelButton;
}
