/*
 * Shows one labelled request value as an editable text box, a borderless read-only label, or a
 * combo box, which may have one or two download buttons next to it. Callers set Title, Value,
 * ValueItems, WordWrap, ZipEnabled and FpxEnabled before the control loads, because the Load
 * handler builds the value control from them and stores InitialValue. After that, each text change
 * copies the text back into Value and raises OnChangedEvent. It also darkens the title when the
 * text differs from InitialValue, and priority fields are recoloured by their value.
 */
using TELRERIX.Data.Api;
using TELRERIX.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TELRERIX.Forms
{
    public partial class RequestItemUC : UserControl
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RequestItemUC));

        // Form controls
        private Control ValueControl;

        // General
        public Boolean WordWrap;

        // Enums
        public enum RequestItemUCType
        {
            Textbox,
            Combobox,
            Label,
            ComboboxWithButton,
            ComboboxWithDualButtons
        }

        /// <summary>
        /// Only the type and flags are stored here; the value control itself is built in the Load
        /// handler, which may also change Type.
        /// </summary>
        public RequestItemUC(RequestItemUCType type, Boolean canEdit = false, Boolean isPriority = false)
        {
            this.Type = type;
            this.CanEdit = canEdit;
            this.IsPriority = isPriority;
            InitializeComponent();
        }

        /// <summary>
        /// When false, the text box is read-only, and a plain Combobox is shown as a Textbox; the
        /// button combo types stay combo boxes.
        /// </summary>
        private Boolean CanEdit { get; set; }
        private Boolean IsPriority { get; set; }

        /// <summary>
        /// Title background used while the value differs from InitialValue; NotChangedColor matches
        /// the designer's label colour.
        /// </summary>
        private Color ChangedColor = SystemColors.ControlDarkDark;
        private Color NotChangedColor = SystemColors.ControlDark;
        public event EventHandler OnChangedEvent;
        /// <summary>
        /// Raised both by the single download button and by the zip button of the dual-button
        /// layout.
        /// </summary>
        public event EventHandler OnComboBoxDownloadZipButtonClicked; // Download zip file
        public event EventHandler OnComboBoxDownloadFpxButtonClicked; // Download fpx file     
        public RequestItem RequestItem { get; set; }
        public Boolean ZipEnabled { get; set; }
        public Boolean FpxEnabled { get; set; }
        /// <summary>
        /// Must be non-null at load when WordWrap or IsPriority is set, as it is then read with
        /// Replace or ToUpper.
        /// </summary>
        public String Value { get; set; }
        /// <summary>
        /// Snapshot of Value taken at the end of Load; IsChanged compares the current text against
        /// it.
        /// </summary>
        private String InitialValue { get; set; }

        public String Title { get; set; }
        public List<String> ValueItems { get; set; }
        public RequestItemUCType Type { get; set; }

        /// <summary>
        /// Reads ValueControl, so it is only usable after Load. Combo types compare ignoring case
        /// ("high" against "HIGH" counts as unchanged), while text types compare exactly.
        /// </summary>
        public Boolean IsChanged
        {
            get
            {
                Boolean result = false;

                switch (Type)
                {
                    case RequestItemUCType.Combobox:
                    case RequestItemUCType.ComboboxWithButton:
                    case RequestItemUCType.ComboboxWithDualButtons:
                        result = !ValueControl.Text.Equals(InitialValue, StringComparison.OrdinalIgnoreCase);
                        break;
                    case RequestItemUCType.Textbox:
                    case RequestItemUCType.Label:
                        result = InitialValue != ValueControl.Text;
                        break;
                    default:
                        // Reached only for a value outside the enum; the property then reports
                        // false.
                        Log.Error("Unknown form element type detected.");
                        break;
                }

                return result;
            }
        }

        private void RequestItemUC_Load(object sender, EventArgs e)
        {
            // Set before the switch; the Label case later forces ReadOnly on whatever CanEdit
            // says.
            textBoxValue.ReadOnly = !CanEdit;

            if (!CanEdit && Type == RequestItemUCType.Combobox)
            {
                Type = RequestItemUCType.Textbox;
            }

            switch (Type)
            {
                case RequestItemUCType.Combobox:
                case RequestItemUCType.ComboboxWithButton:
                case RequestItemUCType.ComboboxWithDualButtons:
                    // The combo box copies the designer text box's geometry so it takes the same
                    // slot in the flow panel.
                    ComboBox comboBoxValue = new ComboBox();
                    comboBoxValue.Location = textBoxValue.Location;
                    comboBoxValue.Size = textBoxValue.Size;
                    comboBoxValue.Font = textBoxValue.Font;
                    comboBoxValue.Margin = textBoxValue.Margin;
                    ValueControl = comboBoxValue;

                    if (ValueItems != null)
                    {
                        comboBoxValue.Items.AddRange(ValueItems.ToArray());
                    }
                    flowLayoutPanel1.Controls.Remove(textBoxValue);
                    flowLayoutPanel1.Controls.Add(comboBoxValue);

                    if (Type == RequestItemUCType.ComboboxWithButton)
                    {
                        // Leaves room for the 80-pixel button plus its 2-pixel left margin: 283 -
                        // 82 = 201, and 201 + 2 + 80 = 283 with the zero right margin copied from
                        // the text box.
                        comboBoxValue.Size = new Size(comboBoxValue.Width - 82, comboBoxValue.Height);

                        Button buttonDownload = new Button();
                        buttonDownload.Margin = new Padding(2, comboBoxValue.Margin.Top, comboBoxValue.Margin.Right, comboBoxValue.Margin.Bottom);
                        buttonDownload.Size = new Size(80, comboBoxValue.Height);
                        buttonDownload.BackgroundImage = Resources.button_download;
                        buttonDownload.BackgroundImageLayout = ImageLayout.Stretch;
                        buttonDownload.FlatStyle = FlatStyle.Flat;
                        buttonDownload.FlatAppearance.BorderSize = 0;                        

                        // Pressed and released images swap so the flat button shows a press.
                        buttonDownload.MouseDown += (s, args) => { buttonDownload.BackgroundImage = Resources.button_download_flipped; };
                        buttonDownload.MouseUp += (s, args) => { buttonDownload.BackgroundImage = Resources.button_download; };
                        buttonDownload.Click += (s, args) => { OnComboBoxDownloadZipButtonClicked?.Invoke(s, args); };
                        flowLayoutPanel1.Controls.Add(buttonDownload);
                    }

                    if (Type == RequestItemUCType.ComboboxWithDualButtons)
                    {
                        comboBoxValue.Size = new Size(comboBoxValue.Width - 82, comboBoxValue.Height);

                        Button buttonDownloadZip = new Button();
                        buttonDownloadZip.Margin = new Padding(2, comboBoxValue.Margin.Top, comboBoxValue.Margin.Right, comboBoxValue.Margin.Bottom);
                        buttonDownloadZip.Size = new Size(40, comboBoxValue.Height);
                        buttonDownloadZip.BackgroundImage = Resources.DownloadZip;
                        buttonDownloadZip.BackgroundImageLayout = ImageLayout.Stretch;
                        buttonDownloadZip.FlatStyle = FlatStyle.Flat;
                        buttonDownloadZip.FlatAppearance.BorderSize = 0;

                        buttonDownloadZip.MouseDown += (s, args) => { buttonDownloadZip.BackgroundImage = Resources.DownloadZip_flipped; };
                        buttonDownloadZip.MouseUp += (s, args) => { buttonDownloadZip.BackgroundImage = Resources.DownloadZip; };
                        buttonDownloadZip.Click += (s, args) => { OnComboBoxDownloadZipButtonClicked?.Invoke(s, args); };
                        // Visibility comes from ZipEnabled as it is at load; changing the property
                        // later does not update the button.
                        buttonDownloadZip.Visible = ZipEnabled;
                        flowLayoutPanel1.Controls.Add(buttonDownloadZip);

                        Button buttonDownloadFpx = new Button();
                        buttonDownloadFpx.Margin = new Padding(2, comboBoxValue.Margin.Top, comboBoxValue.Margin.Right, comboBoxValue.Margin.Bottom);
                        buttonDownloadFpx.Size = new Size(40, comboBoxValue.Height);
                        buttonDownloadFpx.BackgroundImage = Resources.DownloadFPX;
                        buttonDownloadFpx.BackgroundImageLayout = ImageLayout.Stretch;
                        buttonDownloadFpx.FlatStyle = FlatStyle.Flat;
                        buttonDownloadFpx.FlatAppearance.BorderSize = 0;

                        buttonDownloadFpx.MouseDown += (s, args) => { buttonDownloadFpx.BackgroundImage = Resources.DownloadFPX_flipped; };
                        buttonDownloadFpx.MouseUp += (s, args) => { buttonDownloadFpx.BackgroundImage = Resources.DownloadFPX; };
                        buttonDownloadFpx.Click += (s, args) => { OnComboBoxDownloadFpxButtonClicked?.Invoke(s, args); };
                        buttonDownloadFpx.Visible = FpxEnabled;
                        flowLayoutPanel1.Controls.Add(buttonDownloadFpx);
                    }
                    break;
                case RequestItemUCType.Textbox:
                case RequestItemUCType.Label:
                    // A Label is a borderless read-only text box blended into the control's
                    // background and skipped by Tab.
                    if (Type == RequestItemUCType.Label)
                    {
                        textBoxValue.ReadOnly = true;
                        textBoxValue.BorderStyle = BorderStyle.None;
                        textBoxValue.BackColor = this.BackColor;
                        textBoxValue.ForeColor = Color.Black;
                        textBoxValue.TabStop = false;
                    }

                    if (WordWrap)
                    {
                        textBoxValue.Multiline = true;

                        // Normalises any mix of CRLF, CR and LF line endings to
                        // Environment.NewLine, so each break is measured and shown once.
                        Value = Value.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
                        using var graphics = CreateGraphics();
                        // A height of 0 with the box's width lets the text wrap at that width and
                        // grow downward.
                        SizeF size = graphics.MeasureString(Value, textBoxValue.Font, new SizeF(textBoxValue.Width, 0));

                        int height = (int)Math.Ceiling(size.Height);
                        // Rounds up to the next multiple of 22, adding a full 22 when already
                        // exact: a measured 30 becomes 44, a measured 44 becomes 66.
                        height += 22 - height % 22;
                        // Adds 2 pixels per 22-pixel step, so 44 becomes 48 and 66 becomes 72.
                        height += (height / 22 * 2);
                        textBoxValue.Size = new Size(textBoxValue.Width, height);
                    }

                    ValueControl = textBoxValue;
                    break;
                default:
                    // Only reachable if Type holds a value outside the enum.
                    throw new ArgumentOutOfRangeException(nameof(Type), Type, null);
            }

            // The text is set and InitialValue captured before any TextChanged handler is
            // attached, so filling the control does not raise OnChangedEvent or mark the title as
            // changed.
            ValueControl.Text = Value;
            labelTitle.Text = Title;
            InitialValue = Value;

            // Set color
            if (IsPriority)
            {
                // The match ignores case, so "High" and "high" both give light pink; any other
                // value gives white.
                switch (Value.ToUpper())
                {
                    case "SHOWSTOPPER":
                        ValueControl.BackColor = Color.Red;
                        break;
                    case "HIGH":
                        ValueControl.BackColor = Color.LightPink;
                        break;
                    default:
                        ValueControl.BackColor = Color.White;
                        break;
                }

                // Only one handler is attached; the priority handler calls the normal one itself.
                ValueControl.TextChanged += ValueControlPriorityOnTextChanged;
            }
            else
            {
                ValueControl.TextChanged += ValueControlOnTextChanged;
            }
        }

        /// <summary>
        /// Used instead of ValueControlOnTextChanged for priority fields, applying the same colour
        /// mapping as Load after each edit.
        /// </summary>
        private void ValueControlPriorityOnTextChanged(object sender, EventArgs eventArgs)
        {
            // Must run first so that Value holds the new text before the colour is chosen from
            // it.
            ValueControlOnTextChanged(sender, eventArgs);

            switch (Value.ToUpper())
            {
                case "SHOWSTOPPER":
                    ValueControl.BackColor = Color.Red;
                    break;
                case "HIGH":
                    ValueControl.BackColor = Color.LightPink;
                    break;
                default:
                    ValueControl.BackColor = Color.White;
                    break;
            }
        }

        private void ValueControlOnTextChanged(object sender, EventArgs eventArgs)
        {
            // Value is updated first so that OnChangedEvent handlers read the new text.
            Value = ValueControl.Text;

            // Notify the form container
            OnChangedEvent?.Invoke(sender, eventArgs);

            // Set colors according to whether the field has changed
            labelTitle.BackColor = IsChanged ? ChangedColor : NotChangedColor;
        }
    }
}
