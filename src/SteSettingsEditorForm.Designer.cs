namespace SelfTrackingEntityGenerator.EFExtension
{
    partial class SteSettingsEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.labelProject = new System.Windows.Forms.Label();
            this.textBoxProject = new System.Windows.Forms.TextBox();
            this.labelResourceNamespace = new System.Windows.Forms.Label();
            this.textBoxResourceNamespace = new System.Windows.Forms.TextBox();
            this.checkBoxValidationFilesFolder = new System.Windows.Forms.CheckBox();
            this.comboBoxValidationFilesFolder = new System.Windows.Forms.ComboBox();
            this.checkBoxResourceFilesFolder = new System.Windows.Forms.CheckBox();
            this.comboBoxResourceFilesFolder = new System.Windows.Forms.ComboBox();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.flowLayoutPanelSTESettings = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxWPF = new System.Windows.Forms.GroupBox();
            this.comboBoxWPFResourceFilesFolder = new System.Windows.Forms.ComboBox();
            this.labelWPFResourceFilesFolder = new System.Windows.Forms.Label();
            this.comboBoxWPFValidationFilesFolder = new System.Windows.Forms.ComboBox();
            this.labelWPFValidationFilesFolder = new System.Windows.Forms.Label();
            this.comboBoxWPFModelClassFolder = new System.Windows.Forms.ComboBox();
            this.labelWPFModelClassFolder = new System.Windows.Forms.Label();
            this.comboBoxWPFProject = new System.Windows.Forms.ComboBox();
            this.labelWPFProject = new System.Windows.Forms.Label();
            this.groupBoxSL = new System.Windows.Forms.GroupBox();
            this.comboBoxSLResourceFilesFolder = new System.Windows.Forms.ComboBox();
            this.labelSLResourceFilesFolder = new System.Windows.Forms.Label();
            this.comboBoxSLValidationFilesFolder = new System.Windows.Forms.ComboBox();
            this.labelSLValidationFilesFolder = new System.Windows.Forms.Label();
            this.comboBoxSLModelClassFolder = new System.Windows.Forms.ComboBox();
            this.labelSLModelClassFolder = new System.Windows.Forms.Label();
            this.comboBoxSLProject = new System.Windows.Forms.ComboBox();
            this.labelSLProject = new System.Windows.Forms.Label();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.flowLayoutPanelSTESettings.SuspendLayout();
            this.groupBoxWPF.SuspendLayout();
            this.groupBoxSL.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProject
            // 
            this.labelProject.AutoSize = true;
            this.labelProject.Location = new System.Drawing.Point(24, 24);
            this.labelProject.Name = "labelProject";
            this.labelProject.Size = new System.Drawing.Size(43, 13);
            this.labelProject.TabIndex = 0;
            this.labelProject.Text = "Project:";
            // 
            // textBoxProject
            // 
            this.textBoxProject.Location = new System.Drawing.Point(142, 20);
            this.textBoxProject.Name = "textBoxProject";
            this.textBoxProject.ReadOnly = true;
            this.textBoxProject.Size = new System.Drawing.Size(180, 20);
            this.textBoxProject.TabIndex = 1;
            // 
            // labelResourceNamespace
            // 
            this.labelResourceNamespace.AutoSize = true;
            this.labelResourceNamespace.Location = new System.Drawing.Point(24, 54);
            this.labelResourceNamespace.Name = "labelResourceNamespace";
            this.labelResourceNamespace.Size = new System.Drawing.Size(116, 13);
            this.labelResourceNamespace.TabIndex = 2;
            this.labelResourceNamespace.Text = "Resource Namespace:";
            // 
            // textBoxResourceNamespace
            // 
            this.textBoxResourceNamespace.Location = new System.Drawing.Point(142, 50);
            this.textBoxResourceNamespace.Name = "textBoxResourceNamespace";
            this.textBoxResourceNamespace.Size = new System.Drawing.Size(180, 20);
            this.textBoxResourceNamespace.TabIndex = 3;
            this.textBoxResourceNamespace.TextChanged += new System.EventHandler(this.textBoxResourceNamespace_TextChanged);
            // 
            // checkBoxValidationFilesFolder
            // 
            this.checkBoxValidationFilesFolder.AutoSize = true;
            this.checkBoxValidationFilesFolder.Location = new System.Drawing.Point(344, 22);
            this.checkBoxValidationFilesFolder.Name = "checkBoxValidationFilesFolder";
            this.checkBoxValidationFilesFolder.Size = new System.Drawing.Size(131, 17);
            this.checkBoxValidationFilesFolder.TabIndex = 4;
            this.checkBoxValidationFilesFolder.Text = "Validation Files Folder:";
            this.checkBoxValidationFilesFolder.UseVisualStyleBackColor = true;
            this.checkBoxValidationFilesFolder.CheckedChanged += new System.EventHandler(this.checkBoxValidationFilesFolder_CheckedChanged);
            // 
            // comboBoxValidationFilesFolder
            // 
            this.comboBoxValidationFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxValidationFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxValidationFilesFolder.FormattingEnabled = true;
            this.comboBoxValidationFilesFolder.Location = new System.Drawing.Point(481, 20);
            this.comboBoxValidationFilesFolder.Name = "comboBoxValidationFilesFolder";
            this.comboBoxValidationFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxValidationFilesFolder.TabIndex = 5;
            this.comboBoxValidationFilesFolder.TextChanged += new System.EventHandler(this.comboBoxValidationFilesFolder_TextChanged);
            // 
            // checkBoxResourceFilesFolder
            // 
            this.checkBoxResourceFilesFolder.AutoSize = true;
            this.checkBoxResourceFilesFolder.Location = new System.Drawing.Point(344, 52);
            this.checkBoxResourceFilesFolder.Name = "checkBoxResourceFilesFolder";
            this.checkBoxResourceFilesFolder.Size = new System.Drawing.Size(131, 17);
            this.checkBoxResourceFilesFolder.TabIndex = 6;
            this.checkBoxResourceFilesFolder.Text = "Resource Files Folder:";
            this.checkBoxResourceFilesFolder.UseVisualStyleBackColor = true;
            this.checkBoxResourceFilesFolder.CheckedChanged += new System.EventHandler(this.checkBoxResourceFilesFolder_CheckedChanged);
            // 
            // comboBoxResourceFilesFolder
            // 
            this.comboBoxResourceFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxResourceFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxResourceFilesFolder.FormattingEnabled = true;
            this.comboBoxResourceFilesFolder.Location = new System.Drawing.Point(481, 50);
            this.comboBoxResourceFilesFolder.Name = "comboBoxResourceFilesFolder";
            this.comboBoxResourceFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxResourceFilesFolder.TabIndex = 7;
            this.comboBoxResourceFilesFolder.TextChanged += new System.EventHandler(this.comboBoxResourceFilesFolder_TextChanged);
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReset.Location = new System.Drawing.Point(297, 449);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 10;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUpdate.Location = new System.Drawing.Point(393, 449);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(75, 23);
            this.buttonUpdate.TabIndex = 11;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(489, 449);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(585, 449);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelSTESettings
            // 
            this.flowLayoutPanelSTESettings.Controls.Add(this.groupBoxWPF);
            this.flowLayoutPanelSTESettings.Controls.Add(this.groupBoxSL);
            this.flowLayoutPanelSTESettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelSTESettings.Location = new System.Drawing.Point(9, 90);
            this.flowLayoutPanelSTESettings.Name = "flowLayoutPanelSTESettings";
            this.flowLayoutPanelSTESettings.Size = new System.Drawing.Size(663, 212);
            this.flowLayoutPanelSTESettings.TabIndex = 8;
            // 
            // groupBoxWPF
            // 
            this.groupBoxWPF.Controls.Add(this.comboBoxWPFResourceFilesFolder);
            this.groupBoxWPF.Controls.Add(this.labelWPFResourceFilesFolder);
            this.groupBoxWPF.Controls.Add(this.comboBoxWPFValidationFilesFolder);
            this.groupBoxWPF.Controls.Add(this.labelWPFValidationFilesFolder);
            this.groupBoxWPF.Controls.Add(this.comboBoxWPFModelClassFolder);
            this.groupBoxWPF.Controls.Add(this.labelWPFModelClassFolder);
            this.groupBoxWPF.Controls.Add(this.comboBoxWPFProject);
            this.groupBoxWPF.Controls.Add(this.labelWPFProject);
            this.groupBoxWPF.Location = new System.Drawing.Point(3, 3);
            this.groupBoxWPF.Name = "groupBoxWPF";
            this.groupBoxWPF.Size = new System.Drawing.Size(660, 100);
            this.groupBoxWPF.TabIndex = 11;
            this.groupBoxWPF.TabStop = false;
            this.groupBoxWPF.Text = "WPF Business Logic Project Settings";
            // 
            // comboBoxWPFResourceFilesFolder
            // 
            this.comboBoxWPFResourceFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxWPFResourceFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxWPFResourceFilesFolder.FormattingEnabled = true;
            this.comboBoxWPFResourceFilesFolder.Location = new System.Drawing.Point(469, 62);
            this.comboBoxWPFResourceFilesFolder.Name = "comboBoxWPFResourceFilesFolder";
            this.comboBoxWPFResourceFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxWPFResourceFilesFolder.TabIndex = 7;
            this.comboBoxWPFResourceFilesFolder.TextChanged += new System.EventHandler(this.comboBoxWPFResourceFilesFolder_TextChanged);
            // 
            // labelWPFResourceFilesFolder
            // 
            this.labelWPFResourceFilesFolder.AutoSize = true;
            this.labelWPFResourceFilesFolder.Location = new System.Drawing.Point(332, 62);
            this.labelWPFResourceFilesFolder.Name = "labelWPFResourceFilesFolder";
            this.labelWPFResourceFilesFolder.Size = new System.Drawing.Size(112, 13);
            this.labelWPFResourceFilesFolder.TabIndex = 6;
            this.labelWPFResourceFilesFolder.Text = "Resource Files Folder:";
            // 
            // comboBoxWPFValidationFilesFolder
            // 
            this.comboBoxWPFValidationFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxWPFValidationFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxWPFValidationFilesFolder.FormattingEnabled = true;
            this.comboBoxWPFValidationFilesFolder.Location = new System.Drawing.Point(469, 28);
            this.comboBoxWPFValidationFilesFolder.Name = "comboBoxWPFValidationFilesFolder";
            this.comboBoxWPFValidationFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxWPFValidationFilesFolder.TabIndex = 5;
            this.comboBoxWPFValidationFilesFolder.TextChanged += new System.EventHandler(this.comboBoxWPFValidationFilesFolder_TextChanged);
            // 
            // labelWPFValidationFilesFolder
            // 
            this.labelWPFValidationFilesFolder.AutoSize = true;
            this.labelWPFValidationFilesFolder.Location = new System.Drawing.Point(332, 32);
            this.labelWPFValidationFilesFolder.Name = "labelWPFValidationFilesFolder";
            this.labelWPFValidationFilesFolder.Size = new System.Drawing.Size(112, 13);
            this.labelWPFValidationFilesFolder.TabIndex = 4;
            this.labelWPFValidationFilesFolder.Text = "Validation Files Folder:";
            // 
            // comboBoxWPFModelClassFolder
            // 
            this.comboBoxWPFModelClassFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxWPFModelClassFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxWPFModelClassFolder.FormattingEnabled = true;
            this.comboBoxWPFModelClassFolder.Location = new System.Drawing.Point(130, 58);
            this.comboBoxWPFModelClassFolder.Name = "comboBoxWPFModelClassFolder";
            this.comboBoxWPFModelClassFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxWPFModelClassFolder.TabIndex = 3;
            this.comboBoxWPFModelClassFolder.TextChanged += new System.EventHandler(this.comboBoxWPFModelClassFolder_TextChanged);
            // 
            // labelWPFModelClassFolder
            // 
            this.labelWPFModelClassFolder.AutoSize = true;
            this.labelWPFModelClassFolder.Location = new System.Drawing.Point(12, 62);
            this.labelWPFModelClassFolder.Name = "labelWPFModelClassFolder";
            this.labelWPFModelClassFolder.Size = new System.Drawing.Size(99, 13);
            this.labelWPFModelClassFolder.TabIndex = 2;
            this.labelWPFModelClassFolder.Text = "Model Class Folder:";
            // 
            // comboBoxWPFProject
            // 
            this.comboBoxWPFProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWPFProject.FormattingEnabled = true;
            this.comboBoxWPFProject.Location = new System.Drawing.Point(130, 28);
            this.comboBoxWPFProject.Name = "comboBoxWPFProject";
            this.comboBoxWPFProject.Size = new System.Drawing.Size(180, 21);
            this.comboBoxWPFProject.TabIndex = 1;
            this.comboBoxWPFProject.SelectedIndexChanged += new System.EventHandler(this.comboBoxWPFProject_SelectedIndexChanged);
            // 
            // labelWPFProject
            // 
            this.labelWPFProject.AutoSize = true;
            this.labelWPFProject.Location = new System.Drawing.Point(12, 32);
            this.labelWPFProject.Name = "labelWPFProject";
            this.labelWPFProject.Size = new System.Drawing.Size(43, 13);
            this.labelWPFProject.TabIndex = 0;
            this.labelWPFProject.Text = "Project:";
            // 
            // groupBoxSL
            // 
            this.groupBoxSL.Controls.Add(this.comboBoxSLResourceFilesFolder);
            this.groupBoxSL.Controls.Add(this.labelSLResourceFilesFolder);
            this.groupBoxSL.Controls.Add(this.comboBoxSLValidationFilesFolder);
            this.groupBoxSL.Controls.Add(this.labelSLValidationFilesFolder);
            this.groupBoxSL.Controls.Add(this.comboBoxSLModelClassFolder);
            this.groupBoxSL.Controls.Add(this.labelSLModelClassFolder);
            this.groupBoxSL.Controls.Add(this.comboBoxSLProject);
            this.groupBoxSL.Controls.Add(this.labelSLProject);
            this.groupBoxSL.Location = new System.Drawing.Point(3, 109);
            this.groupBoxSL.Name = "groupBoxSL";
            this.groupBoxSL.Size = new System.Drawing.Size(660, 100);
            this.groupBoxSL.TabIndex = 12;
            this.groupBoxSL.TabStop = false;
            this.groupBoxSL.Text = "Silverlight Business Logic Project Settings";
            // 
            // comboBoxSLResourceFilesFolder
            // 
            this.comboBoxSLResourceFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxSLResourceFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSLResourceFilesFolder.FormattingEnabled = true;
            this.comboBoxSLResourceFilesFolder.Location = new System.Drawing.Point(469, 62);
            this.comboBoxSLResourceFilesFolder.Name = "comboBoxSLResourceFilesFolder";
            this.comboBoxSLResourceFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxSLResourceFilesFolder.TabIndex = 7;
            this.comboBoxSLResourceFilesFolder.TextChanged += new System.EventHandler(this.comboBoxSLResourceFilesFolder_TextChanged);
            // 
            // labelSLResourceFilesFolder
            // 
            this.labelSLResourceFilesFolder.AutoSize = true;
            this.labelSLResourceFilesFolder.Location = new System.Drawing.Point(332, 62);
            this.labelSLResourceFilesFolder.Name = "labelSLResourceFilesFolder";
            this.labelSLResourceFilesFolder.Size = new System.Drawing.Size(112, 13);
            this.labelSLResourceFilesFolder.TabIndex = 6;
            this.labelSLResourceFilesFolder.Text = "Resource Files Folder:";
            // 
            // comboBoxSLValidationFilesFolder
            // 
            this.comboBoxSLValidationFilesFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxSLValidationFilesFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSLValidationFilesFolder.FormattingEnabled = true;
            this.comboBoxSLValidationFilesFolder.Location = new System.Drawing.Point(469, 28);
            this.comboBoxSLValidationFilesFolder.Name = "comboBoxSLValidationFilesFolder";
            this.comboBoxSLValidationFilesFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxSLValidationFilesFolder.TabIndex = 5;
            this.comboBoxSLValidationFilesFolder.TextChanged += new System.EventHandler(this.comboBoxSLValidationFilesFolder_TextChanged);
            // 
            // labelSLValidationFilesFolder
            // 
            this.labelSLValidationFilesFolder.AutoSize = true;
            this.labelSLValidationFilesFolder.Location = new System.Drawing.Point(332, 32);
            this.labelSLValidationFilesFolder.Name = "labelSLValidationFilesFolder";
            this.labelSLValidationFilesFolder.Size = new System.Drawing.Size(112, 13);
            this.labelSLValidationFilesFolder.TabIndex = 4;
            this.labelSLValidationFilesFolder.Text = "Validation Files Folder:";
            // 
            // comboBoxSLModelClassFolder
            // 
            this.comboBoxSLModelClassFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxSLModelClassFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSLModelClassFolder.FormattingEnabled = true;
            this.comboBoxSLModelClassFolder.Location = new System.Drawing.Point(130, 58);
            this.comboBoxSLModelClassFolder.Name = "comboBoxSLModelClassFolder";
            this.comboBoxSLModelClassFolder.Size = new System.Drawing.Size(180, 21);
            this.comboBoxSLModelClassFolder.TabIndex = 3;
            this.comboBoxSLModelClassFolder.TextChanged += new System.EventHandler(this.comboBoxSLModelClassFolder_TextChanged);
            // 
            // labelSLModelClassFolder
            // 
            this.labelSLModelClassFolder.AutoSize = true;
            this.labelSLModelClassFolder.Location = new System.Drawing.Point(12, 62);
            this.labelSLModelClassFolder.Name = "labelSLModelClassFolder";
            this.labelSLModelClassFolder.Size = new System.Drawing.Size(99, 13);
            this.labelSLModelClassFolder.TabIndex = 2;
            this.labelSLModelClassFolder.Text = "Model Class Folder:";
            // 
            // comboBoxSLProject
            // 
            this.comboBoxSLProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSLProject.FormattingEnabled = true;
            this.comboBoxSLProject.Location = new System.Drawing.Point(130, 28);
            this.comboBoxSLProject.Name = "comboBoxSLProject";
            this.comboBoxSLProject.Size = new System.Drawing.Size(180, 21);
            this.comboBoxSLProject.TabIndex = 1;
            this.comboBoxSLProject.SelectedIndexChanged += new System.EventHandler(this.comboBoxSLProject_SelectedIndexChanged);
            // 
            // labelSLProject
            // 
            this.labelSLProject.AutoSize = true;
            this.labelSLProject.Location = new System.Drawing.Point(12, 32);
            this.labelSLProject.Name = "labelSLProject";
            this.labelSLProject.Size = new System.Drawing.Size(43, 13);
            this.labelSLProject.TabIndex = 0;
            this.labelSLProject.Text = "Project:";
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMessage.Location = new System.Drawing.Point(12, 312);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.ReadOnly = true;
            this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessage.Size = new System.Drawing.Size(660, 120);
            this.textBoxMessage.TabIndex = 9;
            this.textBoxMessage.TabStop = false;
            this.textBoxMessage.TextChanged += new System.EventHandler(this.textBoxMessage_TextChanged);
            // 
            // SteSettingsEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(684, 486);
            this.Controls.Add(this.textBoxMessage);
            this.Controls.Add(this.flowLayoutPanelSTESettings);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.comboBoxResourceFilesFolder);
            this.Controls.Add(this.checkBoxResourceFilesFolder);
            this.Controls.Add(this.comboBoxValidationFilesFolder);
            this.Controls.Add(this.checkBoxValidationFilesFolder);
            this.Controls.Add(this.textBoxResourceNamespace);
            this.Controls.Add(this.labelResourceNamespace);
            this.Controls.Add(this.textBoxProject);
            this.Controls.Add(this.labelProject);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SteSettingsEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "STE Settings";
            this.flowLayoutPanelSTESettings.ResumeLayout(false);
            this.groupBoxWPF.ResumeLayout(false);
            this.groupBoxWPF.PerformLayout();
            this.groupBoxSL.ResumeLayout(false);
            this.groupBoxSL.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public SettingsInfo SettingsInfo;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.TextBox textBoxProject;
        private System.Windows.Forms.Label labelResourceNamespace;
        private System.Windows.Forms.TextBox textBoxResourceNamespace;
        private System.Windows.Forms.CheckBox checkBoxValidationFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxValidationFilesFolder;
        private System.Windows.Forms.CheckBox checkBoxResourceFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxResourceFilesFolder;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSTESettings;
        private System.Windows.Forms.GroupBox groupBoxWPF;
        private System.Windows.Forms.ComboBox comboBoxWPFResourceFilesFolder;
        private System.Windows.Forms.Label labelWPFResourceFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxWPFValidationFilesFolder;
        private System.Windows.Forms.Label labelWPFValidationFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxWPFModelClassFolder;
        private System.Windows.Forms.Label labelWPFModelClassFolder;
        private System.Windows.Forms.ComboBox comboBoxWPFProject;
        private System.Windows.Forms.Label labelWPFProject;
        private System.Windows.Forms.GroupBox groupBoxSL;
        private System.Windows.Forms.ComboBox comboBoxSLResourceFilesFolder;
        private System.Windows.Forms.Label labelSLResourceFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxSLValidationFilesFolder;
        private System.Windows.Forms.Label labelSLValidationFilesFolder;
        private System.Windows.Forms.ComboBox comboBoxSLModelClassFolder;
        private System.Windows.Forms.Label labelSLModelClassFolder;
        private System.Windows.Forms.ComboBox comboBoxSLProject;
        private System.Windows.Forms.Label labelSLProject;
        private System.Windows.Forms.TextBox textBoxMessage;
    }
}
