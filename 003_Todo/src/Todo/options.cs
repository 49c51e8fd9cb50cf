/*
 * Shows the behavior settings in a fixed dialog and keeps them in step with Utility.Settings. The
 * constructor copies each stored value into its control. After that, every control's change
 * handler writes its new state straight back, so closing the form keeps all edits without any
 * confirm step. The delete-after-days setting packs two controls into one number: a positive day
 * count when enabled, -1 when disabled.
 */
namespace Todo
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for Options.
	/// </summary>
	public class Options : Form
	{
		#region Construction
		
		public Options()
		{
			// Required designer support.
			InitializeComponent();
			Icon = Utility.Settings.TodoIcon;

			// Get Settings.
			_hideActionsCheckBox.Checked = Utility.Settings.HideActionsUntilStartDate;
			// InitializeComponent has already attached the handlers, so each assignment here that
			// changes a box's state fires its CheckedChanged handler, which writes the same value
			// back to Utility.Settings.
			checkAlerts.Checked = Utility.Settings.ShowAlertsOnStartup;
			_confirmOnDelete.Checked = Utility.Settings.ConfirmOnDelete;
			_alertTodayActions.Checked = Utility.Settings.AlertTodaysActions;
			_createExtraAlerts.Checked = Utility.Settings.CreateExtraAlerts;
			minimizeCheckBox.Checked = Utility.Settings.MinimizeToSystemTray;

			// Any value of zero or below counts as disabled, and the numeric box then keeps the
			// designer's default of 7 days, greyed out. A stored value must lie within the
			// NumericUpDown's Minimum to Maximum range, left at the defaults of 0 to 100, or this
			// assignment throws.
			if ( Utility.Settings.DeleteDoneActions > 0 )
			{
				deleteActionsNumeric.Value = Utility.Settings.DeleteDoneActions;
				deleteActionsCheck.Checked = true;
			}
			else
			{
				deleteActionsCheck.Checked = false;
				deleteActionsNumeric.Enabled = false;
			}
		}

		#endregion;

		#region Event Handlers

		private void _hideActionsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.HideActionsUntilStartDate = _hideActionsCheckBox.Checked;
		}

		private void checkAlerts_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.ShowAlertsOnStartup = checkAlerts.Checked;
		}

		private void deleteActionsNumeric_ValueChanged(object sender, EventArgs e)
		{
			// Zero is raised to 1 because the constructor reads 0 as disabled. Setting Value
			// re-enters this handler, which stores 1. For example, spinning down from 1 to 0
			// leaves both the box and the setting at 1.
			if (deleteActionsNumeric.Value == 0)
			{
				deleteActionsNumeric.Value = 1;
			}

			Utility.Settings.DeleteDoneActions = (int)deleteActionsNumeric.Value;
		}

		private void deleteActionsCheck_CheckedChanged(object sender, EventArgs e)
		{
			deleteActionsNumeric.Enabled = deleteActionsCheck.Checked;
			
			if ( deleteActionsCheck.Checked )
			{
				Utility.Settings.DeleteDoneActions = (int)deleteActionsNumeric.Value;
			}
			else
			{
				// -1 marks the feature off while the box keeps its last day count, so ticking
				// again restores that count through the branch above.
				Utility.Settings.DeleteDoneActions = -1;
			}
		}

		private void _confirmOnDelete_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.ConfirmOnDelete = _confirmOnDelete.Checked;
		}

		private void _alertTodayActions_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.AlertTodaysActions = _alertTodayActions.Checked;
		}

		private void _createExtraAlerts_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.CreateExtraAlerts = _createExtraAlerts.Checked;
		}

		private void minimizeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			Utility.Settings.MinimizeToSystemTray = minimizeCheckBox.Checked;
		}

		#endregion;

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._behaviorTab = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.minimizeCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._confirmOnDelete = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.deleteActionsNumeric = new System.Windows.Forms.NumericUpDown();
            this.deleteActionsCheck = new System.Windows.Forms.CheckBox();
            this._hideActionsCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._alertTodayActions = new System.Windows.Forms.CheckBox();
            this._createExtraAlerts = new System.Windows.Forms.CheckBox();
            this.checkAlerts = new System.Windows.Forms.CheckBox();
            this._tabLayout = new System.Windows.Forms.TabControl();
            this._behaviorTab.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deleteActionsNumeric)).BeginInit();
            this.groupBox1.SuspendLayout();
            this._tabLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _behaviorTab
            // 
            this._behaviorTab.Controls.Add(this.groupBox3);
            this._behaviorTab.Controls.Add(this.groupBox2);
            this._behaviorTab.Controls.Add(this.groupBox1);
            this._behaviorTab.Location = new System.Drawing.Point(4, 22);
            this._behaviorTab.Name = "_behaviorTab";
            this._behaviorTab.Padding = new System.Windows.Forms.Padding(3);
            this._behaviorTab.Size = new System.Drawing.Size(299, 321);
            this._behaviorTab.TabIndex = 0;
            this._behaviorTab.Text = "Behavior";
            this._behaviorTab.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.minimizeCheckBox);
            this.groupBox3.Location = new System.Drawing.Point(8, 256);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(280, 56);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Minimize";
            // 
            // minimizeCheckBox
            // 
            this.minimizeCheckBox.AutoSize = true;
            this.minimizeCheckBox.Location = new System.Drawing.Point(16, 24);
            this.minimizeCheckBox.Name = "minimizeCheckBox";
            this.minimizeCheckBox.Size = new System.Drawing.Size(133, 17);
            this.minimizeCheckBox.TabIndex = 0;
            this.minimizeCheckBox.Text = "Minimize to system tray";
            this.minimizeCheckBox.UseVisualStyleBackColor = true;
            this.minimizeCheckBox.CheckedChanged += new System.EventHandler(this.minimizeCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._confirmOnDelete);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.deleteActionsNumeric);
            this.groupBox2.Controls.Add(this.deleteActionsCheck);
            this.groupBox2.Controls.Add(this._hideActionsCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(8, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(280, 128);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Actions";
            // 
            // _confirmOnDelete
            // 
            this._confirmOnDelete.AutoSize = true;
            this._confirmOnDelete.Location = new System.Drawing.Point(16, 48);
            this._confirmOnDelete.Name = "_confirmOnDelete";
            this._confirmOnDelete.Size = new System.Drawing.Size(108, 17);
            this._confirmOnDelete.TabIndex = 4;
            this._confirmOnDelete.Text = "Confirm on delete";
            this._confirmOnDelete.UseVisualStyleBackColor = true;
            this._confirmOnDelete.CheckedChanged += new System.EventHandler(this._confirmOnDelete_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(112, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "days.";
            // 
            // deleteActionsNumeric
            // 
            this.deleteActionsNumeric.Location = new System.Drawing.Point(64, 96);
            this.deleteActionsNumeric.Name = "deleteActionsNumeric";
            this.deleteActionsNumeric.Size = new System.Drawing.Size(40, 20);
            this.deleteActionsNumeric.TabIndex = 2;
            this.deleteActionsNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.deleteActionsNumeric.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.deleteActionsNumeric.ValueChanged += new System.EventHandler(this.deleteActionsNumeric_ValueChanged);
            // 
            // deleteActionsCheck
            // 
            this.deleteActionsCheck.AutoSize = true;
            this.deleteActionsCheck.Location = new System.Drawing.Point(16, 72);
            this.deleteActionsCheck.Name = "deleteActionsCheck";
            this.deleteActionsCheck.Size = new System.Drawing.Size(226, 17);
            this.deleteActionsCheck.TabIndex = 1;
            this.deleteActionsCheck.Text = "On startup, delete completed actions after:";
            this.deleteActionsCheck.UseVisualStyleBackColor = true;
            this.deleteActionsCheck.CheckedChanged += new System.EventHandler(this.deleteActionsCheck_CheckedChanged);
            // 
            // _hideActionsCheckBox
            // 
            this._hideActionsCheckBox.AutoSize = true;
            this._hideActionsCheckBox.Location = new System.Drawing.Point(16, 24);
            this._hideActionsCheckBox.Name = "_hideActionsCheckBox";
            this._hideActionsCheckBox.Size = new System.Drawing.Size(157, 17);
            this._hideActionsCheckBox.TabIndex = 0;
            this._hideActionsCheckBox.Text = "Hide actions until start date.";
            this._hideActionsCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._hideActionsCheckBox.UseVisualStyleBackColor = true;
            this._hideActionsCheckBox.CheckedChanged += new System.EventHandler(this._hideActionsCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._alertTodayActions);
            this.groupBox1.Controls.Add(this._createExtraAlerts);
            this.groupBox1.Controls.Add(this.checkAlerts);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 100);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Alerts";
            // 
            // _alertTodayActions
            // 
            this._alertTodayActions.AutoSize = true;
            this._alertTodayActions.Location = new System.Drawing.Point(16, 72);
            this._alertTodayActions.Name = "_alertTodayActions";
            this._alertTodayActions.Size = new System.Drawing.Size(213, 17);
            this._alertTodayActions.TabIndex = 5;
            this._alertTodayActions.Text = "Create alerts for actions that start today.";
            this._alertTodayActions.UseVisualStyleBackColor = true;
            this._alertTodayActions.CheckedChanged += new System.EventHandler(this._alertTodayActions_CheckedChanged);
            // 
            // _createExtraAlerts
            // 
            this._createExtraAlerts.AutoSize = true;
            this._createExtraAlerts.Location = new System.Drawing.Point(16, 48);
            this._createExtraAlerts.Name = "_createExtraAlerts";
            this._createExtraAlerts.Size = new System.Drawing.Size(250, 17);
            this._createExtraAlerts.TabIndex = 4;
            this._createExtraAlerts.Text = "Create alerts for Someday and On Hold actions.";
            this._createExtraAlerts.UseVisualStyleBackColor = true;
            this._createExtraAlerts.CheckedChanged += new System.EventHandler(this._createExtraAlerts_CheckedChanged);
            // 
            // checkAlerts
            // 
            this.checkAlerts.AutoSize = true;
            this.checkAlerts.Location = new System.Drawing.Point(16, 24);
            this.checkAlerts.Name = "checkAlerts";
            this.checkAlerts.Size = new System.Drawing.Size(134, 17);
            this.checkAlerts.TabIndex = 0;
            this.checkAlerts.Text = "Show alerts on startup.";
            this.checkAlerts.UseVisualStyleBackColor = true;
            this.checkAlerts.CheckedChanged += new System.EventHandler(this.checkAlerts_CheckedChanged);
            // 
            // _tabLayout
            // 
            this._tabLayout.Controls.Add(this._behaviorTab);
            this._tabLayout.Location = new System.Drawing.Point(5, 5);
            this._tabLayout.Name = "_tabLayout";
            this._tabLayout.SelectedIndex = 0;
            this._tabLayout.Size = new System.Drawing.Size(307, 347);
            this._tabLayout.TabIndex = 0;
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 354);
            this.Controls.Add(this._tabLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Todo  - Options Menu";
            this._behaviorTab.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deleteActionsNumeric)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._tabLayout.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion //Component Designer generated code

		#region Components
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage _behaviorTab;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox _confirmOnDelete;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown deleteActionsNumeric;
		private System.Windows.Forms.CheckBox deleteActionsCheck;
		internal System.Windows.Forms.CheckBox _hideActionsCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox _alertTodayActions;
		private System.Windows.Forms.CheckBox _createExtraAlerts;
		private System.Windows.Forms.CheckBox checkAlerts;
		private System.Windows.Forms.TabControl _tabLayout;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox minimizeCheckBox;
		#endregion //Components;
	}
}
