/*
 * Lets the user pick, for one model project, optional validation and resource folders and a WPF
 * and/or Silverlight project with its target folders, then applies those choices through the
 * static Settings helpers. Each input handler writes its value straight into the shared
 * SettingsInfo object and then calls UpdateAndOKButtonStatus, which enables Update and OK only
 * when every required name is filled in. buttonUpdate_Click runs a fixed chain of checks and
 * Settings calls, stops at the first error string, and logs its progress in textBoxMessage; at the
 * end it records the settings as initialized and locks the inputs through
 * InitializeEnabledSetting. buttonReset_Click removes the links that chain created, reloads
 * SettingsInfo, clears Initialized and rebuilds the controls with InitializeUISetting and
 * InitializeEnabledSetting. EditorOption decides, in every method, which of the WPF and
 * Silverlight control groups are touched.
 */
using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// This form class shows the error messages and inputs from user.
    /// </summary>
    public partial class SteSettingsEditorForm : Form
    {
        /// <summary>
        /// Initiates a new Form.
        /// </summary>
        /// <param name="settingsInfo">SettingsInfo object</param>
        public SteSettingsEditorForm(SettingsInfo settingsInfo)
        {
            // Creates the controls and wires every event handler used below, so it has to run
            // before any control or SettingsInfo-driven setup in this constructor.
            InitializeComponent();

            // SettingsInfo is the public field declared next to the controls. Every handler reads
            // and writes it, so it must be assigned before InitializeUISetting starts setting
            // control values that fire those handlers.
            SettingsInfo = settingsInfo;

            // Only the WPF and Silverlight options shrink the layout. For any other value, Both
            // included, the designer layout stays as it is: both group boxes visible, a flow panel
            // 212 pixels high and a 684 by 486 client area.
            switch (SettingsInfo.EditorOption)
            {
                case SteSettingsEditorEnum.WPF:
                    // update the location and size of WPF to fit the control
                    groupBoxWPF.Visible = true;
                    // Hiding one box lets the top-down flow panel move the remaining box into the
                    // first slot, so the Silverlight box sits at the top when it is the only one
                    // shown.
                    groupBoxSL.Visible = false;
                    // A group box is 100 pixels high with a 3-pixel margin above and below, 106 in
                    // all, so 112 holds one box. The designer's 212 holds two: 3 + 100 + 3 + 3 +
                    // 100 + 3 = 212.
                    flowLayoutPanelSTESettings.Height = 112;

                    // This is the outer form height. The message box and the four buttons are
                    // anchored Bottom|Right, so they move up with the bottom edge into the space
                    // the hidden group box no longer needs.
                    Height = 425;
                    break;
                case SteSettingsEditorEnum.Silverlight:
                    // update the location and size of SL to fit the control
                    groupBoxWPF.Visible = false;
                    groupBoxSL.Visible = true;
                    // Same sizing as the WPF case: room for one 100-pixel box plus its margins.
                    flowLayoutPanelSTESettings.Height = 112;

                    Height = 425;
                    break;
                default:
                    // do nothing
                    break;
            }

            // Filling the controls sets check box states and combo texts, which fires their change
            // handlers. Those handlers write back into SettingsInfo, so the control values and the
            // SettingsInfo fields agree when this returns.
            InitializeUISetting();
            // Runs after InitializeUISetting so the lock-or-unlock decision and the final
            // Update/OK state are based on the values just loaded.
            InitializeEnabledSetting();
        }

        /// <summary>
        /// Event handler for WPF project combo box selection changed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxWPFProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In a DropDownList combo the text is the name of the selected item, or empty when
            // nothing is selected, so this stores exactly one of the listed names or an empty
            // string.
            SettingsInfo.ProjectNameWPF = comboBoxWPFProject.Text;
            // Looks the name up in the same list the combo was filled from. No match, for example
            // after the selection is cleared, gives null, and ProjectWPF then becomes null too.
            ProjectInfo projectInfo = SettingsInfo.ProjectListWPF.FirstOrDefault(n => n.Name == SettingsInfo.ProjectNameWPF);
            SettingsInfo.ProjectWPF = projectInfo != null ? projectInfo.Project : null;

            // The out argument replaces ModelClassFolderListWPF with the folders of the newly
            // chosen project, so folders from a previously chosen project are no longer offered.
            Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ModelClassFolderListWPF);
            // When the combo held text, clearing it fires comboBoxWPFModelClassFolder_TextChanged,
            // which stores an empty ModelClassFolderNameWPF. That keeps Update and OK disabled
            // until a folder in the new project is chosen.
            comboBoxWPFModelClassFolder.Text = string.Empty;
            comboBoxWPFModelClassFolder.SelectedIndex = -1;
            // Text and selection are reset before the items are cleared and reloaded, so no choice
            // left over from the old project is shown next to the new names.
            comboBoxWPFModelClassFolder.Items.Clear();
            foreach (var i in SettingsInfo.ModelClassFolderListWPF)
            {
                comboBoxWPFModelClassFolder.Items.Add(i.Name);
            }

            // The validation and resource combos are reloaded only while their feature is on. When
            // it is off they stay disabled with their old items, and the matching check box
            // handler reloads them if the feature is turned on later.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ValidationFilesFolderListWPF);
                comboBoxWPFValidationFilesFolder.Text = string.Empty;
                comboBoxWPFValidationFilesFolder.SelectedIndex = -1;
                comboBoxWPFValidationFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ValidationFilesFolderListWPF)
                {
                    comboBoxWPFValidationFilesFolder.Items.Add(i.Name);
                }
            }

            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                // Resource folders for WPF are taken from the same chosen project as the model
                // class folders, but are kept in their own list field.
                Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ResourceFilesFolderListWPF);
                comboBoxWPFResourceFilesFolder.Text = string.Empty;
                comboBoxWPFResourceFilesFolder.SelectedIndex = -1;
                comboBoxWPFResourceFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ResourceFilesFolderListWPF)
                {
                    comboBoxWPFResourceFilesFolder.Items.Add(i.Name);
                }
            }

            // Evaluated last, after the cleared folder names have reached SettingsInfo through the
            // TextChanged handlers, so the button state matches the new project selection.
            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for SL project combo box selection changed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxSLProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors comboBoxWPFProject_SelectedIndexChanged for the Silverlight controls and the
            // SL fields of SettingsInfo. Keep the two in step when either one changes.
            SettingsInfo.ProjectNameSL = comboBoxSLProject.Text;
            ProjectInfo projectInfo = SettingsInfo.ProjectListSL.FirstOrDefault(n => n.Name == SettingsInfo.ProjectNameSL);
            SettingsInfo.ProjectSL = projectInfo != null ? projectInfo.Project : null;

            // Replaces the Silverlight model class folder list with the folders of the chosen
            // Silverlight project, which may be null when the name has no match.
            Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ModelClassFolderListSL);
            comboBoxSLModelClassFolder.Text = string.Empty;
            comboBoxSLModelClassFolder.SelectedIndex = -1;
            comboBoxSLModelClassFolder.Items.Clear();
            foreach (var i in SettingsInfo.ModelClassFolderListSL)
            {
                comboBoxSLModelClassFolder.Items.Add(i.Name);
            }

            // As on the WPF side, the validation combo is reloaded only while the feature is on.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ValidationFilesFolderListSL);
                comboBoxSLValidationFilesFolder.Text = string.Empty;
                comboBoxSLValidationFilesFolder.SelectedIndex = -1;
                comboBoxSLValidationFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ValidationFilesFolderListSL)
                {
                    comboBoxSLValidationFilesFolder.Items.Add(i.Name);
                }
            }

            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ResourceFilesFolderListSL);
                comboBoxSLResourceFilesFolder.Text = string.Empty;
                comboBoxSLResourceFilesFolder.SelectedIndex = -1;
                comboBoxSLResourceFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ResourceFilesFolderListSL)
                {
                    comboBoxSLResourceFilesFolder.Items.Add(i.Name);
                }
            }

            // Re-checks the required fields now that the Silverlight folder names may have been
            // emptied.
            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for CheckBox change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void checkBoxValidationFilesFolder_CheckedChanged(object sender, EventArgs e)
        {
            // The check box is the only writer of ValidationFilesFolderEnabled in this form. Every
            // later step here, and UpdateAndOKButtonStatus, reads the field rather than the
            // control.
            SettingsInfo.ValidationFilesFolderEnabled = checkBoxValidationFilesFolder.Checked;
            comboBoxValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;

            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                // The shared validation folder is chosen from ModelProject, not from the WPF or
                // Silverlight project, so its list comes from the model project.
                Settings.UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ValidationFilesFolderList);
                comboBoxValidationFilesFolder.Text = string.Empty;
                comboBoxValidationFilesFolder.SelectedIndex = -1;
                comboBoxValidationFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ValidationFilesFolderList)
                {
                    comboBoxValidationFilesFolder.Items.Add(i.Name);
                }
            }
            else
            {
                // Turning the feature off only clears text and selection. The items stay in the
                // now disabled combo, and the cleared text empties ValidationFilesFolderName
                // through the combo's TextChanged handler.
                comboBoxValidationFilesFolder.Text = string.Empty;
                comboBoxValidationFilesFolder.SelectedIndex = -1;
            }

            // The WPF validation combo is handled only when WPF is edited, alone or together with
            // Silverlight. Its folder list comes from ProjectWPF, the project chosen in the WPF
            // group.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // Enabled state follows the feature flag, so with the feature off the WPF
                // validation folder cannot be edited.
                comboBoxWPFValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;
                if (SettingsInfo.ValidationFilesFolderEnabled)
                {
                    Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ValidationFilesFolderListWPF);
                    comboBoxWPFValidationFilesFolder.Text = string.Empty;
                    comboBoxWPFValidationFilesFolder.SelectedIndex = -1;
                    comboBoxWPFValidationFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ValidationFilesFolderListWPF)
                    {
                        comboBoxWPFValidationFilesFolder.Items.Add(i.Name);
                    }
                }
                else
                {
                    comboBoxWPFValidationFilesFolder.Text = string.Empty;
                    comboBoxWPFValidationFilesFolder.SelectedIndex = -1;
                }
            }

            // Same handling for the Silverlight validation combo, using ProjectSL as the folder
            // source.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                comboBoxSLValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;
                if (SettingsInfo.ValidationFilesFolderEnabled)
                {
                    Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ValidationFilesFolderListSL);
                    comboBoxSLValidationFilesFolder.Text = string.Empty;
                    comboBoxSLValidationFilesFolder.SelectedIndex = -1;
                    comboBoxSLValidationFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ValidationFilesFolderListSL)
                    {
                        comboBoxSLValidationFilesFolder.Items.Add(i.Name);
                    }
                }
                else
                {
                    comboBoxSLValidationFilesFolder.Text = string.Empty;
                    comboBoxSLValidationFilesFolder.SelectedIndex = -1;
                }
            }

            // The button state depends on the flag just changed. For example, turning validation
            // on with no folder chosen disables Update and OK.
            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for CheckBox change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void checkBoxResourceFilesFolder_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the validation handler, this one also controls the resource namespace box,
            // because a namespace is only asked for when resource files are linked.
            SettingsInfo.ResourceFilesFolderEnabled = checkBoxResourceFilesFolder.Checked;
            comboBoxResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
            textBoxResourceNamespace.Enabled = SettingsInfo.ResourceFilesFolderEnabled;

            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                // As with validation, the shared resource folder is chosen from ModelProject.
                Settings.UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ResourceFilesFolderList);
                comboBoxResourceFilesFolder.Text = string.Empty;
                comboBoxResourceFilesFolder.SelectedIndex = -1;
                comboBoxResourceFilesFolder.Items.Clear();
                foreach (var i in SettingsInfo.ResourceFilesFolderList)
                {
                    comboBoxResourceFilesFolder.Items.Add(i.Name);
                }

                // When no namespace is kept, DefaultNamespace is offered. For example, with
                // ResourceNamespace blank and DefaultNamespace "MyApp.Model", the box shows
                // "MyApp.Model", and its TextChanged handler copies that value back into
                // ResourceNamespace.
                textBoxResourceNamespace.Text = string.IsNullOrWhiteSpace(SettingsInfo.ResourceNamespace) ? SettingsInfo.DefaultNamespace : SettingsInfo.ResourceNamespace;
            }
            else
            {
                comboBoxResourceFilesFolder.Text = string.Empty;
                comboBoxResourceFilesFolder.SelectedIndex = -1;

                // Emptying the box also empties ResourceNamespace through
                // textBoxResourceNamespace_TextChanged. Turning the feature back on therefore
                // falls back to DefaultNamespace.
                textBoxResourceNamespace.Text = string.Empty;
            }

            // The WPF resource combo follows the flag only when WPF is edited. Its folders come
            // from ProjectWPF.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                comboBoxWPFResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                if (SettingsInfo.ResourceFilesFolderEnabled)
                {
                    Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ResourceFilesFolderListWPF);
                    comboBoxWPFResourceFilesFolder.Text = string.Empty;
                    comboBoxWPFResourceFilesFolder.SelectedIndex = -1;
                    comboBoxWPFResourceFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ResourceFilesFolderListWPF)
                    {
                        comboBoxWPFResourceFilesFolder.Items.Add(i.Name);
                    }
                }
                else
                {
                    comboBoxWPFResourceFilesFolder.Text = string.Empty;
                    comboBoxWPFResourceFilesFolder.SelectedIndex = -1;
                }
            }

            // Same handling for the Silverlight resource combo, with its folders taken from
            // ProjectSL.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                comboBoxSLResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                if (SettingsInfo.ResourceFilesFolderEnabled)
                {
                    Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ResourceFilesFolderListSL);
                    comboBoxSLResourceFilesFolder.Text = string.Empty;
                    comboBoxSLResourceFilesFolder.SelectedIndex = -1;
                    comboBoxSLResourceFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ResourceFilesFolderListSL)
                    {
                        comboBoxSLResourceFilesFolder.Items.Add(i.Name);
                    }
                }
                else
                {
                    comboBoxSLResourceFilesFolder.Text = string.Empty;
                    comboBoxSLResourceFilesFolder.SelectedIndex = -1;
                }
            }

            // With resource files on, Update and OK now also need a namespace and a resource
            // folder for the model project and for each edited platform.
            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for TextBox change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void textBoxResourceNamespace_TextChanged(object sender, EventArgs e)
        {
            // Stored as typed, with no trimming. buttonUpdate_Click checks the namespace before
            // any project is changed, while UpdateAndOKButtonStatus only checks that it is not
            // blank.
            SettingsInfo.ResourceNamespace = textBoxResourceNamespace.Text;

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for ComboBox change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxValidationFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // FixFileFolder turns the typed or picked text into the stored form with a trailing
            // backslash, so " Shared " is stored as "Shared\". The button state is re-checked on
            // every keystroke.
            SettingsInfo.ValidationFilesFolderName = FixFileFolder(comboBoxValidationFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for ComboBox change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxResourceFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // The resource folder name is stored in the same normalized form and later compared or
            // created by buttonUpdate_Click.
            SettingsInfo.ResourceFilesFolderName = FixFileFolder(comboBoxResourceFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for WPF combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxWPFModelClassFolder_TextChanged(object sender, EventArgs e)
        {
            // The model class folder is required for WPF no matter what the check boxes say, so an
            // empty value here disables Update and OK while WPF is edited.
            SettingsInfo.ModelClassFolderNameWPF = FixFileFolder(comboBoxWPFModelClassFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for WPF combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxWPFValidationFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // buttonUpdate_Click compares this name with ModelClassFolderNameWPF. Both pass
            // through FixFileFolder, so "Model" and "Model\" count as the same folder.
            SettingsInfo.ValidationFilesFolderNameWPF = FixFileFolder(comboBoxWPFValidationFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for WPF combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxWPFResourceFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // Only needed while resource files are on, but it is stored either way.
            // UpdateAndOKButtonStatus ignores it when the feature is off.
            SettingsInfo.ResourceFilesFolderNameWPF = FixFileFolder(comboBoxWPFResourceFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for SL combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxSLModelClassFolder_TextChanged(object sender, EventArgs e)
        {
            // Silverlight counterpart of the WPF model class folder handler. It is required
            // whenever Silverlight is edited.
            SettingsInfo.ModelClassFolderNameSL = FixFileFolder(comboBoxSLModelClassFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for SL combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxSLValidationFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // Compared with ModelClassFolderNameSL before the Silverlight folders are created.
            SettingsInfo.ValidationFilesFolderNameSL = FixFileFolder(comboBoxSLValidationFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for SL combo box change event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void comboBoxSLResourceFilesFolder_TextChanged(object sender, EventArgs e)
        {
            // Stored normalized. Its folder is verified or created inside ProjectSL during Update.
            SettingsInfo.ResourceFilesFolderNameSL = FixFileFolder(comboBoxSLResourceFilesFolder.Text);

            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Event handler for auto scroll of textBoxMessage
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void textBoxMessage_TextChanged(object sender, EventArgs e)
        {
            // Every += on the message box raises TextChanged, so each progress step moves the
            // caret to the end and scrolls to it. The newest line stays visible during a long run.
            textBoxMessage.SelectionStart = textBoxMessage.Text.Length;
            textBoxMessage.ScrollToCaret();
        }

        /// <summary>
        /// Event handler for reset button click
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Reset is disabled while it runs so it cannot start twice. Cancel is re-enabled
            // because buttonUpdate_Click disables it and never turns it back on.
            buttonCancel.Enabled = true;
            buttonReset.Enabled = false;

            // Each run starts with an empty log.
            textBoxMessage.Clear();

            string errorMessage;

            // Links are removed in the same order Update adds them: T4 template links, then
            // validation links, then resource links, with WPF before Silverlight in each group.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // delete WPF links between T4 template files and model class T4
                textBoxMessage.Text += "Removing WPF T4 template links...";
                // Each Settings step returns an error string, and blank or whitespace means
                // success. On the first error the message is logged, Reset is re-enabled and the
                // method returns, so no later removal runs and SettingsInfo is not reloaded.
                errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ModelClassFolderItemWPF);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                // Links for the client T4 item and for the main T4 item are removed from the WPF
                // model class folder in separate calls. "Done." is logged only when both succeed.
                errorMessage = Settings.DeleteT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemWPF, SettingsInfo.SteClientT4Item);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                errorMessage = Settings.DeleteT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemWPF, SettingsInfo.SteT4Item);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // delete SL links letween T4 template files and model class T4
                textBoxMessage.Text += "Removing Silverlight T4 template links...";
                // Same three steps against the Silverlight model class folder item.
                errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ModelClassFolderItemSL);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                errorMessage = Settings.DeleteT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemSL, SettingsInfo.SteClientT4Item);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                errorMessage = Settings.DeleteT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemSL, SettingsInfo.SteT4Item);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            // Validation links are removed only while the feature flag is on. The check reads the
            // current flag, so it matches what Update did only if the flag has not changed since.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete WPF links between validation files and model class validation files
                    textBoxMessage.Text += "Removing WPF validation file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ValidationFilesFolderItemWPF);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // Pairs the per-project validation folder item with the shared
                    // ValidationFilesFolderItem from the model project, the same pair
                    // AddValidationFileLinks received during Update.
                    errorMessage = Settings.DeleteValidationFileLinks(SettingsInfo.ValidationFilesFolderItemWPF, SettingsInfo.ValidationFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete SL links letween validation files and model class validation files
                    textBoxMessage.Text += "Removing Silverlight validation file links...";
                    // Invalid links in the Silverlight validation folder are cleared before the
                    // validation links themselves are removed.
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ValidationFilesFolderItemSL);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    errorMessage = Settings.DeleteValidationFileLinks(SettingsInfo.ValidationFilesFolderItemSL, SettingsInfo.ValidationFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Resource links are handled the same way, gated by the resource feature flag.
            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete WPF links between resource files and model class Resource files
                    textBoxMessage.Text += "Removing WPF resource file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ResourceFilesFolderItemWPF);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // The namespace is passed along with both folder items, so ResourceNamespace
                    // should still hold the value used when the links were added.
                    errorMessage = Settings.DeleteResourceFileLinks(SettingsInfo.ResourceFilesFolderItemWPF, SettingsInfo.ResourceFilesFolderItem, SettingsInfo.ResourceNamespace);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete SL links letween Resource files and model class Resource files
                    textBoxMessage.Text += "Removing Silverlight resource file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ResourceFilesFolderItemSL);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // Silverlight counterpart of the resource link removal, with the same
                    // namespace.
                    errorMessage = Settings.DeleteResourceFileLinks(SettingsInfo.ResourceFilesFolderItemSL, SettingsInfo.ResourceFilesFolderItem, SettingsInfo.ResourceNamespace);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Reached only when every removal succeeded. SettingsInfo is reloaded through the
            // environment handle cached in EnvDteCache.Dte.
            Settings.UpdateSettingsInfo(EnvDteCache.Dte);
            // Cleared after the reload, so whatever the reload recorded, the form returns to the
            // unconfigured state. InitializeUISetting then takes its blank-state branch, and
            // InitializeEnabledSetting unlocks the inputs.
            SettingsInfo.Initialized = false;
            InitializeUISetting();
            InitializeEnabledSetting();

            // Update and OK were just set by UpdateAndOKButtonStatus from the now blank names.
            // With WPF or Silverlight edited they stay disabled until a project and folders are
            // chosen again.
            buttonReset.Enabled = true;
        }

        /// <summary>
        /// Event handler for update button click
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // All four buttons are disabled for the run. On any failure only Reset comes back. On
            // success Reset, Update and OK come back, and Cancel stays disabled until Reset
            // enables it.
            buttonReset.Enabled = false;
            buttonUpdate.Enabled = false;
            buttonOK.Enabled = false;
            buttonCancel.Enabled = false;

            textBoxMessage.Clear();

            // Checks on the chosen names run first, before any project is modified, so a rejected
            // input leaves the projects untouched.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                // Names are compared as stored by FixFileFolder. Choosing "Model" for both the WPF
                // model class folder and the WPF validation folder gives "Model\" twice and stops
                // the run.
                if ((SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both) && SettingsInfo.ModelClassFolderNameWPF == SettingsInfo.ValidationFilesFolderNameWPF)
                {
                    textBoxMessage.Text += "Error: WPF model class folder and validation files folder cannot be the same.";
                    buttonReset.Enabled = true;
                    return;
                }

                // The same rule for Silverlight, checked only after WPF passed.
                if ((SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both) && SettingsInfo.ModelClassFolderNameSL == SettingsInfo.ValidationFilesFolderNameSL)
                {
                    textBoxMessage.Text += "Error: Silverlight model class folder and validation files folder cannot be the same.";
                    buttonReset.Enabled = true;
                    return;
                }
            }

            string errorMessage;
            // Matches two dots in a row, which would leave an empty part between them.
            Regex csharpInvalidIdentifier = new Regex(@"\.\.");

            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                // A blank namespace is rejected before the split below runs on it.
                if (string.IsNullOrWhiteSpace(SettingsInfo.ResourceNamespace))
                {
                    textBoxMessage.Text += "Error: resource namespace is invalid.";
                    buttonReset.Enabled = true;
                    return;
                }

                if (csharpInvalidIdentifier.IsMatch(SettingsInfo.ResourceNamespace))
                {
                    textBoxMessage.Text += "Error: resource namespace is invalid.";
                    buttonReset.Enabled = true;
                    return;
                }

                // Each dot-separated part must be a C# identifier. "MyApp.Resources" gives "MyApp"
                // and "Resources", both valid. "MyApp.1Res" fails on "1Res", "MyApp.class" fails
                // on the keyword, and a trailing dot leaves an empty last part that also fails.
                var elements = SettingsInfo.ResourceNamespace.Split('.');
                // The C# CodeDom provider is used here only for its identifier check.
                var compiler = CodeDomProvider.CreateProvider("CSharp");
                if (elements.Any(item => !compiler.IsValidIdentifier(item)))
                {
                    textBoxMessage.Text += "Error: resource namespace is invalid.";
                    buttonReset.Enabled = true;
                    return;
                }
            }

            // From here on each step changes the projects. The order is references, folders, the
            // WPF symbol, template generation, then links.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // Validate UserProjectName.Entity project
                textBoxMessage.Text += "Updating WPF project references...";
                // The WPF project gets references for WPFVersion, and the Silverlight project
                // below gets references for SilverlightVersion.
                errorMessage = Settings.AddReferences(SettingsInfo.ProjectWPF, SettingsInfo.WPFVersion);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // Validate UserProjectName.Entity project
                textBoxMessage.Text += "Updating Silverlight project references...";
                // Runs only after the WPF references succeeded when both platforms are edited.
                errorMessage = Settings.AddReferences(SettingsInfo.ProjectSL, SettingsInfo.SilverlightVersion);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            // The shared validation folder in the model project is checked, or created if the
            // check fails.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                // validate the validation folder
                if (!Settings.VerifyPhysicalFolder(SettingsInfo.ModelProject, ref SettingsInfo.ValidationFilesFolderName, out SettingsInfo.ValidationFilesFolderItem))
                {
                    // VerifyPhysicalFolder returned false, so the folder is created. The name is
                    // rebuilt from the combo text because the ref argument lets the check change
                    // the stored name.
                    textBoxMessage.Text += "Creating validation folder...";
                    SettingsInfo.ValidationFilesFolderName = FixFileFolder(comboBoxValidationFilesFolder.Text);
                    // On success, CreateFolder's out argument supplies the folder item that the
                    // validation link steps use later.
                    errorMessage = Settings.CreateFolder(SettingsInfo.ModelProject, SettingsInfo.ValidationFilesFolderName, out SettingsInfo.ValidationFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        // The list is reloaded so the new folder is offered. The text is set back
                        // afterwards, and its TextChanged handler stores the same name, because
                        // FixFileFolder leaves a name that already ends in a backslash unchanged.
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ValidationFilesFolderList);
                        comboBoxValidationFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ValidationFilesFolderList)
                        {
                            comboBoxValidationFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderName;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Same verify-or-create step for the shared resource folder in the model project.
            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                // validate the resource folder
                if (!Settings.VerifyPhysicalFolder(SettingsInfo.ModelProject, ref SettingsInfo.ResourceFilesFolderName, out SettingsInfo.ResourceFilesFolderItem))
                {
                    textBoxMessage.Text += "Creating resource folder...";
                    SettingsInfo.ResourceFilesFolderName = FixFileFolder(comboBoxResourceFilesFolder.Text);
                    // ResourceFilesFolderItem is what the resource link steps pair with each
                    // platform's resource folder.
                    errorMessage = Settings.CreateFolder(SettingsInfo.ModelProject, SettingsInfo.ResourceFilesFolderName, out SettingsInfo.ResourceFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ResourceFilesFolderList);
                        comboBoxResourceFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ResourceFilesFolderList)
                        {
                            comboBoxResourceFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderName;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // For WPF the model class folder is always checked, and the validation and resource
            // folders only while their feature is on. The && keeps VerifyPhysicalFolder from being
            // called for a feature that is off.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // validate UserProject.Entity.Wpf project : model classes folder
                if (!Settings.VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ModelClassFolderNameWPF, out SettingsInfo.ModelClassFolderItemWPF))
                {
                    textBoxMessage.Text += "Creating WPF model class folder...";
                    // Same rebuild from the combo text as for the shared folders, now inside
                    // ProjectWPF.
                    SettingsInfo.ModelClassFolderNameWPF = FixFileFolder(comboBoxWPFModelClassFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectWPF, SettingsInfo.ModelClassFolderNameWPF, out SettingsInfo.ModelClassFolderItemWPF);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ModelClassFolderListWPF);
                        comboBoxWPFModelClassFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ModelClassFolderListWPF)
                        {
                            comboBoxWPFModelClassFolder.Items.Add(i.Name);
                        }

                        // Puts the created name back into the combo after the list reload, so the
                        // combo shows the new folder.
                        comboBoxWPFModelClassFolder.Text = SettingsInfo.ModelClassFolderNameWPF;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                // validate UserProject.Entity.Wpf project : model validation files folder
                if (SettingsInfo.ValidationFilesFolderEnabled
                    && !Settings.VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ValidationFilesFolderNameWPF, out SettingsInfo.ValidationFilesFolderItemWPF))
                {
                    textBoxMessage.Text += "Creating WPF validation folder...";
                    // The WPF validation folder is created in ProjectWPF, separate from the shared
                    // validation folder in the model project.
                    SettingsInfo.ValidationFilesFolderNameWPF = FixFileFolder(comboBoxWPFValidationFilesFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectWPF, SettingsInfo.ValidationFilesFolderNameWPF, out SettingsInfo.ValidationFilesFolderItemWPF);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ValidationFilesFolderListWPF);
                        comboBoxWPFValidationFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ValidationFilesFolderListWPF)
                        {
                            comboBoxWPFValidationFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxWPFValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameWPF;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                // validate UserProject.Entity.Wpf project : model resource files folder
                if (SettingsInfo.ResourceFilesFolderEnabled
                    && !Settings.VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ResourceFilesFolderNameWPF, out SettingsInfo.ResourceFilesFolderItemWPF))
                {
                    textBoxMessage.Text += "Creating WPF resource folder...";
                    // The WPF resource folder is created the same way.
                    SettingsInfo.ResourceFilesFolderNameWPF = FixFileFolder(comboBoxWPFResourceFilesFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectWPF, SettingsInfo.ResourceFilesFolderNameWPF, out SettingsInfo.ResourceFilesFolderItemWPF);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ResourceFilesFolderListWPF);
                        comboBoxWPFResourceFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ResourceFilesFolderListWPF)
                        {
                            comboBoxWPFResourceFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxWPFResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameWPF;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Silverlight runs the same three folder steps against ProjectSL, after every WPF
            // folder step has succeeded.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // validate UserProject.Entity.Sl project : model classes folder
                if (!Settings.VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ModelClassFolderNameSL, out SettingsInfo.ModelClassFolderItemSL))
                {
                    textBoxMessage.Text += "Creating Silverlight model class folder...";
                    // Rebuilt from the Silverlight combo text before creation.
                    SettingsInfo.ModelClassFolderNameSL = FixFileFolder(comboBoxSLModelClassFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectSL, SettingsInfo.ModelClassFolderNameSL, out SettingsInfo.ModelClassFolderItemSL);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ModelClassFolderListSL);
                        comboBoxSLModelClassFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ModelClassFolderListSL)
                        {
                            comboBoxSLModelClassFolder.Items.Add(i.Name);
                        }

                        comboBoxSLModelClassFolder.Text = SettingsInfo.ModelClassFolderNameSL;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                // validate UserProject.Entity.Sl project : model validation files folder
                if (SettingsInfo.ValidationFilesFolderEnabled
                    && !Settings.VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ValidationFilesFolderNameSL, out SettingsInfo.ValidationFilesFolderItemSL))
                {
                    textBoxMessage.Text += "Creating Silverlight validation folder...";
                    // Silverlight validation folder, created only when the check failed.
                    SettingsInfo.ValidationFilesFolderNameSL = FixFileFolder(comboBoxSLValidationFilesFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectSL, SettingsInfo.ValidationFilesFolderNameSL, out SettingsInfo.ValidationFilesFolderItemSL);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ValidationFilesFolderListSL);
                        comboBoxSLValidationFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ValidationFilesFolderListSL)
                        {
                            comboBoxSLValidationFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxSLValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameSL;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                // validate UserProject.Entity.Sl project : model Resource files folder
                if (SettingsInfo.ResourceFilesFolderEnabled
                    && !Settings.VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ResourceFilesFolderNameSL, out SettingsInfo.ResourceFilesFolderItemSL))
                {
                    textBoxMessage.Text += "Creating Silverlight resource folder...";
                    // Silverlight resource folder, created only when the check failed.
                    SettingsInfo.ResourceFilesFolderNameSL = FixFileFolder(comboBoxSLResourceFilesFolder.Text);
                    errorMessage = Settings.CreateFolder(SettingsInfo.ProjectSL, SettingsInfo.ResourceFilesFolderNameSL, out SettingsInfo.ResourceFilesFolderItemSL);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        Settings.UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ResourceFilesFolderListSL);
                        comboBoxSLResourceFilesFolder.Items.Clear();
                        foreach (var i in SettingsInfo.ResourceFilesFolderListSL)
                        {
                            comboBoxSLResourceFilesFolder.Items.Add(i.Name);
                        }

                        comboBoxSLResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameSL;

                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Only the WPF project gets a conditional compilation symbol. The Silverlight project
            // has no matching step.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {

                // Define WPF conditional definitions for UserProject.Entity.Wpf
                textBoxMessage.Text += "Adding WPF conditional compilation symbol...";
                errorMessage = Settings.DefineWPFConstant(SettingsInfo.ProjectWPF);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            // run custom tools to update files
            textBoxMessage.Text += "Running custom tool on T4 template files...";
            // Custom tools run on the client, context and main T4 items in that order, whatever
            // EditorOption is. Each runs only if the previous one succeeded.
            errorMessage = Settings.RunCustomTool(SettingsInfo.SteClientT4Item);
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                buttonReset.Enabled = true;
                return;
            }

            // The context template is run here but gets no links in the steps below.
            errorMessage = Settings.RunCustomTool(SettingsInfo.SteContextT4Item);
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                buttonReset.Enabled = true;
                return;
            }

            // "Done." is logged only after all three templates ran.
            errorMessage = Settings.RunCustomTool(SettingsInfo.SteT4Item);
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                textBoxMessage.Text += "Done." + Environment.NewLine;
            }
            else
            {
                textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                buttonReset.Enabled = true;
                return;
            }

            // Each link group first removes invalid links in the target folder and then adds
            // links. The folder items used here were set by the verify-or-create steps above.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                textBoxMessage.Text += "Creating WPF T4 template links...";
                errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ModelClassFolderItemWPF);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                // Links run after the templates, so they are made against the files as they stand
                // after generation.
                errorMessage = Settings.AddT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemWPF, SettingsInfo.SteClientT4Item);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                // The main T4 item is linked into the same WPF model class folder as the client
                // item.
                errorMessage = Settings.AddT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemWPF, SettingsInfo.SteT4Item);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                textBoxMessage.Text += "Creating Silverlight T4 template links...";
                // Silverlight gets the same two T4 template links in its own model class folder.
                errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ModelClassFolderItemSL);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                errorMessage = Settings.AddT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemSL, SettingsInfo.SteClientT4Item);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
                errorMessage = Settings.AddT4TemplateFileLinks(SettingsInfo.ModelClassFolderItemSL, SettingsInfo.SteT4Item);
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    textBoxMessage.Text += "Done." + Environment.NewLine;
                }
                else
                {
                    textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                    buttonReset.Enabled = true;
                    return;
                }
            }

            // Validation links are added only while the feature is on. Each platform folder is
            // linked to the shared validation folder item.
            if (SettingsInfo.ValidationFilesFolderEnabled)
            {
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                    textBoxMessage.Text += "Creating WPF validation file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ValidationFilesFolderItemWPF);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // ValidationFilesFolderItem was set by VerifyPhysicalFolder or CreateFolder
                    // earlier in this run.
                    errorMessage = Settings.AddValidationFileLinks(SettingsInfo.ValidationFilesFolderItemWPF, SettingsInfo.ValidationFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                    textBoxMessage.Text += "Creating Silverlight validation file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ValidationFilesFolderItemSL);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // The same shared source folder is linked into the Silverlight validation
                    // folder.
                    errorMessage = Settings.AddValidationFileLinks(SettingsInfo.ValidationFilesFolderItemSL, SettingsInfo.ValidationFilesFolderItem);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Resource links follow, with the validated namespace passed to each call.
            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                    textBoxMessage.Text += "Creating WPF resource file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ResourceFilesFolderItemWPF);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // ResourceNamespace has passed the identifier checks at the top of this
                    // method.
                    errorMessage = Settings.AddResourceFileLinks(SettingsInfo.ResourceFilesFolderItemWPF, SettingsInfo.ResourceFilesFolderItem, SettingsInfo.ResourceNamespace);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // delete invalid links (source file, 'D' flag is no longer valid in link files folder)
                    textBoxMessage.Text += "Creating Silverlight resource file links...";
                    errorMessage = Settings.DeleteInvalidFileLinks(SettingsInfo.ResourceFilesFolderItemSL);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                    // The Silverlight resource links get the same namespace as the WPF ones.
                    errorMessage = Settings.AddResourceFileLinks(SettingsInfo.ResourceFilesFolderItemSL, SettingsInfo.ResourceFilesFolderItem, SettingsInfo.ResourceNamespace);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        textBoxMessage.Text += "Done." + Environment.NewLine;
                    }
                    else
                    {
                        textBoxMessage.Text += Environment.NewLine + "Error: " + errorMessage;
                        buttonReset.Enabled = true;
                        return;
                    }
                }
            }

            // Reached only when every step succeeded. SetInitialized records the configuration
            // through the cached environment handle, and InitializeEnabledSetting then locks the
            // inputs if SettingsInfo.Initialized reads true.
            Settings.SetInitialized(EnvDteCache.Dte);
            InitializeEnabledSetting();

            // The final "DONE." marks the end of the whole run, unlike the per-step "Done.".
            textBoxMessage.Text += "DONE.";
            buttonReset.Enabled = true;
            // Set after InitializeEnabledSetting, overriding what UpdateAndOKButtonStatus decided,
            // so Update can be run again and OK can close the dialog.
            buttonUpdate.Enabled = true;
            buttonOK.Enabled = true;
        }

        /// <summary>
        /// Initializes the UI setting.
        /// </summary>
        private void InitializeUISetting()
        {
            // The model project name is only displayed. The designer made this box read-only.
            textBoxProject.Text = SettingsInfo.ModelProjectName;
            // Setting Checked fires CheckedChanged when the value differs from the current state,
            // which reloads that feature's folder lists and clears its combos. The restoring steps
            // below run afterwards, so their values win.
            checkBoxValidationFilesFolder.Checked = SettingsInfo.ValidationFilesFolderEnabled;
            checkBoxResourceFilesFolder.Checked = SettingsInfo.ResourceFilesFolderEnabled;
            // When initialized, the stored choices are shown. Otherwise the lists are filled and
            // every choice is blanked, so the user starts from scratch.
            if (SettingsInfo.Initialized)
            {
                if (SettingsInfo.ValidationFilesFolderEnabled)
                {
                    // Shown only while the feature is on. The combo keeps whatever items it
                    // already holds.
                    comboBoxValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderName;
                }

                if (SettingsInfo.ResourceFilesFolderEnabled)
                {
                    comboBoxResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderName;
                    // Assigning the text fires textBoxResourceNamespace_TextChanged, which writes
                    // the same value back.
                    textBoxResourceNamespace.Text = SettingsInfo.ResourceNamespace;
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // The list is filled before the text is set, because a DropDownList combo only
                    // accepts text that matches one of its items.
                    comboBoxWPFProject.Items.Clear();
                    foreach (var i in SettingsInfo.ProjectListWPF)
                    {
                        comboBoxWPFProject.Items.Add(i.Name);
                    }
                    // Setting a name that matches an item selects it and fires
                    // comboBoxWPFProject_SelectedIndexChanged, which reloads and clears the folder
                    // combos. That is why the folder names are set only after this line.
                    comboBoxWPFProject.Text = SettingsInfo.ProjectNameWPF;
                    comboBoxWPFModelClassFolder.Text = SettingsInfo.ModelClassFolderNameWPF;
                    // The WPF validation and resource names are restored only for the features
                    // that are on, the same rule the Update chain used when it created those
                    // folders.
                    if (SettingsInfo.ValidationFilesFolderEnabled)
                    {
                        comboBoxWPFValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameWPF;
                    }

                    if (SettingsInfo.ResourceFilesFolderEnabled)
                    {
                        comboBoxWPFResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameWPF;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    comboBoxSLProject.Items.Clear();
                    foreach (var i in SettingsInfo.ProjectListSL)
                    {
                        comboBoxSLProject.Items.Add(i.Name);
                    }
                    // As with WPF, the project is selected first so its selection handler runs
                    // before the folder names are restored.
                    comboBoxSLProject.Text = SettingsInfo.ProjectNameSL;
                    comboBoxSLModelClassFolder.Text = SettingsInfo.ModelClassFolderNameSL;
                    if (SettingsInfo.ValidationFilesFolderEnabled)
                    {
                        comboBoxSLValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameSL;
                    }

                    if (SettingsInfo.ResourceFilesFolderEnabled)
                    {
                        comboBoxSLResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameSL;
                    }
                }
            }
            else
            {
                // Not initialized: the shared folder combo is refilled from the list SettingsInfo
                // holds now, and its name is blanked.
                if (SettingsInfo.ValidationFilesFolderEnabled)
                {
                    comboBoxValidationFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ValidationFilesFolderList)
                    {
                        comboBoxValidationFilesFolder.Items.Add(i.Name);
                    }
                    // The chained assignment empties the field first and then the combo. If the
                    // combo's TextChanged handler fires, it writes the same empty value.
                    comboBoxValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderName = string.Empty;
                }

                if (SettingsInfo.ResourceFilesFolderEnabled)
                {
                    comboBoxResourceFilesFolder.Items.Clear();
                    foreach (var i in SettingsInfo.ResourceFilesFolderList)
                    {
                        comboBoxResourceFilesFolder.Items.Add(i.Name);
                    }
                    comboBoxResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderName = string.Empty;

                    // A fresh start offers DefaultNamespace, which the TextChanged handler stores
                    // as ResourceNamespace.
                    textBoxResourceNamespace.Text = SettingsInfo.DefaultNamespace;
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // The project names are listed but none is selected, so the folder combos
                    // below start empty and get their items only when a project is picked.
                    comboBoxWPFProject.Items.Clear();
                    foreach (var i in SettingsInfo.ProjectListWPF)
                    {
                        comboBoxWPFProject.Items.Add(i.Name);
                    }
                    comboBoxWPFProject.Text = SettingsInfo.ProjectNameWPF = string.Empty;

                    comboBoxWPFModelClassFolder.Items.Clear();
                    comboBoxWPFModelClassFolder.Text = SettingsInfo.ModelClassFolderNameWPF = string.Empty;

                    // Platform validation and resource combos are blanked only for features that
                    // are on. Those that are off keep their items and stay disabled.
                    if (SettingsInfo.ValidationFilesFolderEnabled)
                    {
                        comboBoxWPFValidationFilesFolder.Items.Clear();
                        comboBoxWPFValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameWPF = string.Empty;
                    }
                    if (SettingsInfo.ResourceFilesFolderEnabled)
                    {
                        comboBoxWPFResourceFilesFolder.Items.Clear();
                        comboBoxWPFResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameWPF = string.Empty;
                    }
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    // Silverlight is blanked the same way: project list filled, nothing selected,
                    // folder combos emptied.
                    comboBoxSLProject.Items.Clear();
                    foreach (var i in SettingsInfo.ProjectListSL)
                    {
                        comboBoxSLProject.Items.Add(i.Name);
                    }
                    comboBoxSLProject.Text = SettingsInfo.ProjectNameSL = string.Empty;

                    comboBoxSLModelClassFolder.Items.Clear();
                    comboBoxSLModelClassFolder.Text = SettingsInfo.ModelClassFolderNameSL = string.Empty;

                    if (SettingsInfo.ValidationFilesFolderEnabled)
                    {
                        comboBoxSLValidationFilesFolder.Items.Clear();
                        comboBoxSLValidationFilesFolder.Text = SettingsInfo.ValidationFilesFolderNameSL = string.Empty;
                    }
                    if (SettingsInfo.ResourceFilesFolderEnabled)
                    {
                        comboBoxSLResourceFilesFolder.Items.Clear();
                        comboBoxSLResourceFilesFolder.Text = SettingsInfo.ResourceFilesFolderNameSL = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the enabled setting of controls which depend on Initialized property.
        /// </summary>
        private void InitializeEnabledSetting()
        {
            // Once initialized, every input is disabled whatever the feature flags say. Changing
            // anything first needs Reset, which clears Initialized.
            if (SettingsInfo.Initialized)
            {
                checkBoxValidationFilesFolder.Enabled = false;
                comboBoxValidationFilesFolder.Enabled = false;
                checkBoxResourceFilesFolder.Enabled = false;
                comboBoxResourceFilesFolder.Enabled = false;
                textBoxResourceNamespace.Enabled = false;
                // The WPF and Silverlight combos are locked only for the platforms being edited.
                // The other group is hidden or untouched.
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    comboBoxWPFProject.Enabled = false;
                    comboBoxWPFModelClassFolder.Enabled = false;
                    comboBoxWPFValidationFilesFolder.Enabled = false;
                    comboBoxWPFResourceFilesFolder.Enabled = false;
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    comboBoxSLProject.Enabled = false;
                    comboBoxSLModelClassFolder.Enabled = false;
                    comboBoxSLValidationFilesFolder.Enabled = false;
                    comboBoxSLResourceFilesFolder.Enabled = false;
                }
            }
            else
            {
                checkBoxValidationFilesFolder.Enabled = true;
                // Folder combo boxes and the resource namespace are enabled only when their feature
                // check box is ticked. The check boxes themselves are always enabled here.
                comboBoxValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;
                checkBoxResourceFilesFolder.Enabled = true;
                comboBoxResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                textBoxResourceNamespace.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                // The project and model class combos are always editable while not initialized,
                // since both are required for each edited platform.
                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    comboBoxWPFProject.Enabled = true;
                    comboBoxWPFModelClassFolder.Enabled = true;
                    comboBoxWPFValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;
                    comboBoxWPFResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                }

                if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                    || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                {
                    comboBoxSLProject.Enabled = true;
                    comboBoxSLModelClassFolder.Enabled = true;
                    comboBoxSLValidationFilesFolder.Enabled = SettingsInfo.ValidationFilesFolderEnabled;
                    comboBoxSLResourceFilesFolder.Enabled = SettingsInfo.ResourceFilesFolderEnabled;
                }
            }

            // Called last so the button state reflects the enabled state and values just set.
            UpdateAndOKButtonStatus();
        }

        /// <summary>
        /// Updates the and ok button status.
        /// </summary>
        private void UpdateAndOKButtonStatus()
        {
            // Starts enabled, and each unmet requirement turns it off. The one result drives both
            // Update and OK.
            bool updateButtonEnabled = true;

            // The shared validation folder name is required only while the feature is on.
            if (SettingsInfo.ValidationFilesFolderEnabled
                && string.IsNullOrWhiteSpace(SettingsInfo.ValidationFilesFolderName))
            {
                updateButtonEnabled = false;
            }

            // With resource files on, both a namespace and a shared resource folder name are
            // required. Neither is checked for validity here, only for being non-blank.
            if (SettingsInfo.ResourceFilesFolderEnabled)
            {
                if (string.IsNullOrWhiteSpace(SettingsInfo.ResourceNamespace))
                {
                    updateButtonEnabled = false;
                }
                if (string.IsNullOrWhiteSpace(SettingsInfo.ResourceFilesFolderName))
                {
                    updateButtonEnabled = false;
                }
            }

            // Example: WPF edited with validation on, ProjectNameWPF "App.Wpf" and
            // ModelClassFolderNameWPF "Model\", but ValidationFilesFolderNameWPF empty. The
            // validation check below turns the flag off, so both buttons stay disabled.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                if (string.IsNullOrWhiteSpace(SettingsInfo.ProjectNameWPF))
                {
                    updateButtonEnabled = false;
                }
                if (string.IsNullOrWhiteSpace(SettingsInfo.ModelClassFolderNameWPF))
                {
                    updateButtonEnabled = false;
                }

                if (SettingsInfo.ValidationFilesFolderEnabled
                    && string.IsNullOrWhiteSpace(SettingsInfo.ValidationFilesFolderNameWPF))
                {
                    updateButtonEnabled = false;
                }

                if (SettingsInfo.ResourceFilesFolderEnabled
                    && string.IsNullOrWhiteSpace(SettingsInfo.ResourceFilesFolderNameWPF))
                {
                    updateButtonEnabled = false;
                }
            }

            // The same four requirements apply to Silverlight whenever it is edited. Under Both, a
            // gap in either platform disables the buttons.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight
                || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                if (string.IsNullOrWhiteSpace(SettingsInfo.ProjectNameSL))
                {
                    updateButtonEnabled = false;
                }
                if (string.IsNullOrWhiteSpace(SettingsInfo.ModelClassFolderNameSL))
                {
                    updateButtonEnabled = false;
                }

                if (SettingsInfo.ValidationFilesFolderEnabled
                    && string.IsNullOrWhiteSpace(SettingsInfo.ValidationFilesFolderNameSL))
                {
                    updateButtonEnabled = false;
                }

                if (SettingsInfo.ResourceFilesFolderEnabled
                    && string.IsNullOrWhiteSpace(SettingsInfo.ResourceFilesFolderNameSL))
                {
                    updateButtonEnabled = false;
                }
            }

            buttonUpdate.Enabled = updateButtonEnabled;
            // OK carries DialogResult.OK and has no click handler, so it closes the dialog without
            // running the update steps. This gate is the only check on the inputs before it
            // closes.
            buttonOK.Enabled = updateButtonEnabled;
        }

        /// <summary>
        /// Fixes the file folder.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        /// <returns></returns>
        private string FixFileFolder(string folderName)
        {
            // Null, empty or whitespace gives the empty string. Otherwise the trimmed text gets
            // one trailing backslash unless it already ends with one: " Model " becomes "Model\",
            // "Model\" stays "Model\", and "Data\Model" becomes "Data\Model\". Applying it twice
            // gives the same result, so setting a combo back to a stored name stores the same
            // name.
            return string.IsNullOrWhiteSpace(folderName) ? string.Empty
                : folderName.Trim().EndsWith("\\") ? folderName.Trim() : folderName.Trim() + "\\";
        }
    }
}
