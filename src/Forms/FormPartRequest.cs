/*
 * Builds a part request dialog at run time from an XML template embedded in the assembly, chosen
 * by company name, and collects the entered values into a static dictionary when Submit is
 * pressed. Construction lays out labels and input controls on a scrolling panel and records each
 * input under its template "sql" key. The Load event then optionally fills fields from supplied
 * part data. Leaving the part number box queries the library search endpoint and sets a flag that
 * validation later uses to choose request status codes. A valid submit sets DialogResult to OK and
 * closes the form, leaving SubmittedValues readable afterwards.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Helpers;
using TELRERIX.Data.Api;
using TELRERIX.Data;
using TELRERIX.Configuration;
using TELRERIX.Controllers;
using Label = System.Windows.Forms.Label;

namespace TELRERIX.Forms
{
    public class FormPartRequest : Form
    {
        /// <summary>
        /// Public and static so the entries outlive the closed form; it is null until Submit is
        /// clicked and is reset to null by each new form.
        /// </summary>
        public static Dictionary<string, string> SubmittedValues;
        /// <summary>
        /// Maps each template "sql" key to the control that supplies its value, and Submit later
        /// adds hidden fallback text boxes to it. Add throws on a repeated key, so sql values must
        /// be unique across one template.
        /// </summary>
        private readonly Dictionary<string, Control> controls;
        /// <summary>
        /// Set only when loading the template throws; the Load handler checks it to close the form.
        /// </summary>
        private bool closing;

        /// <summary>
        /// True when the last lookup made on leaving the part number box found a match; validation
        /// uses it to choose between the reuse and requested status codes.
        /// </summary>
        private bool isLibraryPart;
        /// <summary>
        /// Optional prefill values, set only by the second constructor; PopulateFormData returns at
        /// once while it is null.
        /// </summary>
        private readonly Dictionary<string, string> partData;

        private const string CONTROL_MANUFACTURER_NAME = "Manufacturer";
        private const string MANUFACTURER_SELECT_PROMPT = "Please select a company...";
        /// <summary>
        /// Every form construction replaces it with a new instance, and all forms share it through
        /// this static field.
        /// </summary>
        private static ManufacturerController _mfgController;

        private System.ComponentModel.IContainer components;
        private Panel panel1;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(FormPartRequest));

        public FormPartRequest(string company)
        {
            // InitializeComponent must run first because it creates panel1, which ReadXml fills
            // with the generated controls.
            InitializeComponent();
            controls = new Dictionary<string, Control>();
            InitFormConstructor(company);
        }

        public FormPartRequest(string company, Dictionary<string, string> properties)
        {
            InitializeComponent();
            // Stored before the template is read so the Load event's PopulateFormData finds it.
            partData = properties;
            controls = new Dictionary<string, Control>();
            InitFormConstructor(company);
        }

        private void InitFormConstructor(string company)
        {
            // SubmittedValues is static, so it is cleared here to keep a new form from exposing
            // the values submitted by a previous one.
            SubmittedValues = null;
            // Reset before the template is read, since only a failed load sets it.
            closing = false;
            Log.Info("Initializing the manufacturer controller");
            _mfgController = new ManufacturerController();
            Log.Info($"Reading custom part request form configuration for company: '{company}'.");
            // ReadXml throws ApplicationException when no template can be loaded, so construction
            // fails instead of showing an empty form.
            ReadXml(company);
        }

        /// <summary>
        /// Sealed so that InitializeComponent, which assigns Text during construction, cannot reach
        /// an override in a derived class.
        /// </summary>
        public sealed override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        /// <summary>
        /// Lays out the form top to bottom with a single y cursor: each label moves it down 15,
        /// each single-line box, combo box, check box or button moves it 30, and a rich text box
        /// moves it by its own height. For example, the form heading at y 10 moves the cursor to
        /// 40, a section label there moves it to 70, a text box label to 85 and its box to 115.
        /// </summary>
        private void ReadXml(string company)
        {
            int y1Pos = 10;
            int x1Pos = 10;

            const int yIncrement = 30;
            const int xIncrement = 10;
            const int yLabelIncrement = 15;

            XmlDocument partXmlDoc = LoadXmlTemplate(company);
            if (partXmlDoc == null)
            {
                throw new ApplicationException("Unable to load custom form.");
            }

            // The template needs a Part_Request_Form element; without one partForm[0] is null and
            // the attribute check below throws.
            XmlNodeList sectionNodeList = partXmlDoc.GetElementsByTagName("Section");
            XmlNodeList partForm = partXmlDoc.GetElementsByTagName("Part_Request_Form");

            if (partForm[0].Attributes?["name"] != null)
            {
                Label partFormNameLabel = new Label
                {
                    Location = new Point(x1Pos, y1Pos)
                };
                y1Pos += yIncrement;
                partFormNameLabel.Text = partForm[0].Attributes["name"].Value;
                partFormNameLabel.AutoSize = true;
                // The heading is drawn bold and 4 points larger than the default font; section
                // titles below use 2 points larger.
                partFormNameLabel.Font = new Font(partFormNameLabel.Font.Name, partFormNameLabel.Font.Size + 4, FontStyle.Bold);
                panel1.Controls.Add(partFormNameLabel);
            }

            // Fields span the panel minus a 10-pixel margin on each side, so the 643-pixel panel
            // from InitializeComponent gives 623. The right anchor then keeps the fields stretched
            // when the form resizes.
            int textBoxWidth = panel1.Width - x1Pos - x1Pos;

            // Sections are handled in document order, each with an optional bold title followed by
            // its child field elements; child elements with other names are ignored.
            foreach (XmlNode section in sectionNodeList)
            {
                if (section.Attributes != null && (section.Attributes.Count > 0 && section.Attributes["name"] != null))
                {
                    Label partSectionLabel = new Label
                    {
                        Location = new Point(x1Pos, y1Pos)
                    };
                    y1Pos += yIncrement;
                    partSectionLabel.Text = section.Attributes["name"].Value;
                    partSectionLabel.AutoSize = true;
                    partSectionLabel.Font = new Font(partSectionLabel.Font.Name, partSectionLabel.Font.Size + 2, FontStyle.Bold);
                    panel1.Controls.Add(partSectionLabel);
                }

                foreach (XmlNode r in section.ChildNodes)
                {
                    if (r.Name == "TextBox")
                    {
                        if (r.Attributes != null && r.Attributes["name"] != null)
                        {
                            Label partFormTextBoxLabel = new Label
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yLabelIncrement;
                            partFormTextBoxLabel.Text = r.Attributes["name"].Value;
                            // The label takes the plain field name as its Name, and the matching
                            // single-line box gets a "Control" suffix, so lookups by name such as
                            // PopulateFormData's reach the box, not the label.
                            partFormTextBoxLabel.Name = r.Attributes["name"].Value;
                            partFormTextBoxLabel.AutoSize = true;
                            panel1.Controls.Add(partFormTextBoxLabel);
                        }

                        // Only the exact value "true" makes a multi-line RichTextBox; any other
                        // value, or no attribute, gives a single-line TextBox.
                        if (r.Attributes != null && (r.Attributes["multiline"] != null && r.Attributes["multiline"].Value == "true"))
                        {
                            RichTextBox partFormMultilineTextBox = new RichTextBox
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            // The rich text box advances the cursor by its default height instead
                            // of the fixed 30.
                            y1Pos += partFormMultilineTextBox.Height;
                            partFormMultilineTextBox.Width = textBoxWidth;
                            partFormMultilineTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            panel1.Controls.Add(partFormMultilineTextBox);

                            if (r.Attributes["sql"] != null)
                            {
                                controls.Add(r.Attributes["sql"].Value, partFormMultilineTextBox);
                            }
                        }
                        else
                        {
                            TextBox customFormTextBox = new TextBox
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yIncrement;
                            customFormTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            customFormTextBox.Width = textBoxWidth;
                            // A field whose name contains "Part Number" gets the fixed Name
                            // tbPartNumber, which PopulateFormData and the leave handler look up,
                            // and it triggers a library search when focus leaves it.
                            if (r.Attributes != null && r.Attributes["name"].InnerText.Contains("Part Number"))
                            {
                                customFormTextBox.Name = "tbPartNumber";
                                customFormTextBox.Leave += PartNumberLeaveEventHandler;
                            }
                            else
                            {
                                // Other boxes are named field name plus "Control", so "Datasheet
                                // URL" becomes "Datasheet URLControl", the form PopulateFormData
                                // expects.
                                if (r.Attributes != null) customFormTextBox.Name = r.Attributes["name"].InnerText + "Control";
                            }

                            panel1.Controls.Add(customFormTextBox);

                            if (r.Attributes != null && r.Attributes["sql"] != null)
                            {
                                controls.Add(r.Attributes["sql"].Value, customFormTextBox);
                            }
                        }
                    }
                    else if (r.Name == "ComboBox")
                    {
                        if (r.Attributes != null && r.Attributes["name"] != null)
                        {
                            Label customFormComboBoxLabel = new Label
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yLabelIncrement;
                            customFormComboBoxLabel.Text = r.Attributes["name"].Value;
                            customFormComboBoxLabel.AutoSize = true;
                            panel1.Controls.Add(customFormComboBoxLabel);
                        }

                        ComboBox customFormComboBox = new ComboBox();
                        // Anchored boxes resize with the form; this clears any text selection left
                        // after a resize unless the user is in the box.
                        customFormComboBox.Resize += (s, e1) =>
                        {
                            if (!customFormComboBox.Focused)
                            {
                                customFormComboBox.SelectionLength = 0;
                            }
                        };
                        customFormComboBox.Location = new Point(x1Pos, y1Pos);
                        customFormComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        y1Pos += yIncrement;

                        // The field named exactly "Manufacturer" is bound to the
                        // ManufacturerController list and stays editable. Other combo boxes take
                        // their options from child elements and are locked to that list.
                        if (r.Attributes != null && r.Attributes["name"].Value == CONTROL_MANUFACTURER_NAME)
                        {
                            ConfigureManufacturerComboBox(customFormComboBox);
                        }
                        else
                        {
                            foreach (XmlNode o in r.ChildNodes)
                            {
                                customFormComboBox.Items.Add(o.InnerText);
                            }

                            if (r.Attributes != null && r.Attributes["default"] != null)
                            {
                                // Only the presence of a default attribute matters: it selects the
                                // first item starting with "Normal", and leaves no selection when
                                // none does.
                                int index = customFormComboBox.FindString("Normal");

                                if (index >= 0)
                                {
                                    customFormComboBox.SelectedIndex = index;
                                }
                            }
                            else
                            {
                                // Without a default attribute the first option is preselected.
                                customFormComboBox.SelectedIndex = 0;
                            }
                            customFormComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        }
                        customFormComboBox.Width = textBoxWidth;
                        panel1.Controls.Add(customFormComboBox);

                        if (r.Attributes != null && r.Attributes["sql"] != null)
                        {
                            controls.Add(r.Attributes["sql"].Value, customFormComboBox);
                        }
                    }
                    else if (r.Name == "CheckBox")
                    {
                        if (r.Attributes != null && r.Attributes["name"] != null)
                        {
                            Label customFormCheckBoxLabel = new Label
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yLabelIncrement;
                            customFormCheckBoxLabel.Text = r.Attributes["name"].Value;
                            customFormCheckBoxLabel.AutoSize = true;
                            panel1.Controls.Add(customFormCheckBoxLabel);
                        }

                        // Check boxes are indented 10 pixels under their group label, and x is
                        // restored after the group so later fields line up at the left margin
                        // again.
                        int startPosition = x1Pos;
                        x1Pos += xIncrement;

                        foreach (XmlNode o in r.ChildNodes)
                        {
                            CheckBox customFormCheckBox = new CheckBox
                            {
                                Text = o.InnerText,
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yIncrement;
                            panel1.Controls.Add(customFormCheckBox);

                            // Each option carries its own sql key, so one check box group can
                            // supply several submitted values.
                            if (o.Attributes != null && o.Attributes["sql"] != null)
                            {
                                controls.Add(o.Attributes["sql"].Value, customFormCheckBox);
                            }
                        }
                        x1Pos = startPosition;
                    }
                    else if (r.Name == "Button")
                    {
                        if (r.Attributes != null && r.Attributes["name"] != null)
                        {
                            Label customFormButtonLabel = new Label
                            {
                                Location = new Point(x1Pos, y1Pos)
                            };
                            y1Pos += yLabelIncrement;
                            customFormButtonLabel.Text = r.Attributes["name"].Value;
                            customFormButtonLabel.AutoSize = true;
                            panel1.Controls.Add(customFormButtonLabel);
                        }

                        Button customFormButton = new Button
                        {
                            Location = new Point(x1Pos, y1Pos)
                        };
                        y1Pos += yIncrement;

                        // Only a button typed UploadDatasheet gets text and a click handler; other
                        // buttons are added with neither.
                        if (r.Attributes != null && (r.Attributes["type"] != null && r.Attributes["type"].Value == "UploadDatasheet"))
                        {
                            customFormButton.Text = "Upload";
                            customFormButton.Click += OnAddDatasheetButtonClick;
                        }

                        panel1.Controls.Add(customFormButton);
                    }
                }
            }

            // Submit sits at the final cursor position, below every generated field, at the left
            // margin because check box groups restore x.
            Button submitButton = new Button
            {
                Location = new Point(x1Pos, y1Pos),
                Text = "Submit"
            };
            submitButton.Click += SubmitButton_Click;
            submitButton.Margin = new Padding(submitButton.Margin.Left, submitButton.Margin.Top, submitButton.Margin.Bottom, submitButton.Margin.Bottom+5);
            panel1.Controls.Add(submitButton);
            Refresh();
        }

        #region Event_Handlers

        /// <summary>
        /// Needs a single-line TextBox registered under the sql key ptD: without one the lookup
        /// throws KeyNotFoundException, and a rich text box there fails the cast. An empty string
        /// from the upload call is treated as failure and leaves the box unchanged.
        /// </summary>
        private void OnAddDatasheetButtonClick(object sender, EventArgs e)
        {
            Log.Info("Attempting to upload a datasheet.");
            var datasheetBox = (TextBox)controls["ptD"];
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                if (openFileDialog.ShowDialog() != DialogResult.OK) return;
                var uploadUrl = RestEndpoints.UploadDatasheetFile(openFileDialog.SafeFileName, openFileDialog.FileName);
                if (uploadUrl == "")
                {
                    Log.Warn("The datasheet upload failed.");
                    return;
                }
                datasheetBox.Text = uploadUrl;
                Log.InfoFormat("URL: " + datasheetBox.Text);
            }
        }

        /// <summary>
        /// Builds SubmittedValues from every registered control, fills in defaults for expected
        /// keys the template did not supply, and closes with OK only when ValidatePartRequestData
        /// returns an empty message.
        /// </summary>
        private void SubmitButton_Click(object sender, EventArgs e)
        {
            var now = DateTime.Now;
            var formattedTimestamp = now.ToString("yyyy-MM-dd H:mm:ss");

            // Fields the template does not map get hidden text boxes that never join the panel.
            // They are added to controls only once, so a second click after a failed validation
            // keeps the first click's timestamp.
            if (!controls.ContainsKey("ReqDate"))
            {
                controls.Add("ReqDate", new TextBox { Text = formattedTimestamp });
            }

            if (!controls.ContainsKey("ContactName"))
            {
                controls.Add("ContactName", new TextBox { Text = MainController.UserProfile.Name });
            }

            if (!controls.ContainsKey("ContactEmail"))
            {
                controls.Add("ContactEmail", new TextBox { Text = MainController.UserProfile.Email });
            }

            if (!controls.ContainsKey("Company"))
            {
                // Non-admin users submit their own profile company; admins submit the company the
                // desktop currently shows.
                controls.Add("Company", !MainController.UserProfile.IsAdminUser ? 
                    new TextBox { Text = MainController.UserProfile.Company.Name } :
                    new TextBox { Text = FormDesktop.CurrentCompany });
            }

            if (!controls.ContainsKey("ReqOrigin"))
            {
                controls.Add("ReqOrigin", new TextBox { Text = "CADL-" + FormDesktop.CurrentCompany });
            }

            // SubmittedValues is rebuilt on every click. After a failed validation it still holds the last
            // attempt's values while the form stays open.
            SubmittedValues = new Dictionary<string, string>();

            // Types are compared exactly, so a control of a type derived from one of these four is
            // skipped. Check boxes become YES or NO, and combo boxes go through
            // ValidateComboBoxValue.
            foreach (KeyValuePair<string, Control> entry in controls)
            {
                if (entry.Value.GetType() == typeof(TextBox))
                {
                    SubmittedValues[entry.Key] = entry.Value.Text;
                }
                else if (entry.Value.GetType() == typeof(CheckBox))
                {
                    SubmittedValues[entry.Key] = ((CheckBox) entry.Value).Checked ? "YES" : "NO";
                }
                else if (entry.Value.GetType() == typeof(ComboBox))
                {
                    SubmittedValues[entry.Key] = ValidateComboBoxValue((ComboBox)entry.Value, ((ComboBox)entry.Value).SelectedIndex, entry.Value.Text);
                }
                else if (entry.Value.GetType() == typeof(RichTextBox))
                {
                    SubmittedValues[entry.Key] = entry.Value.Text;
                }
            }

            // These defaults fill only keys still absent after the loop, so values from the
            // template win. The flags default to "0" while check boxes submit YES or NO, so a
            // template without a LogicRequired box passes validation only when FootprintRequired
            // is YES.
            if (!SubmittedValues.ContainsKey("Priority"))
            {
                SubmittedValues["Priority"] = "Normal";
            }

            if (!SubmittedValues.ContainsKey("Status"))
            {
                SubmittedValues["Status"] = "1";
            }

            if (!SubmittedValues.ContainsKey("ReqDate"))
            {
                SubmittedValues["ReqDate"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptFN"))
            {
                SubmittedValues["ptFN"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptCC"))
            {
                SubmittedValues["ptCC"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptM"))
            {
                SubmittedValues["ptM"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptPN"))
            {
                SubmittedValues["ptPN"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptLD"))
            {
                SubmittedValues["ptLD"] = "";
            }

            if (!SubmittedValues.ContainsKey("ptD"))
            {
                SubmittedValues["ptD"] = "";
            }

            if (!SubmittedValues.ContainsKey("LogicRequired"))
            {
                SubmittedValues["LogicRequired"] = "0";
            }

            if (!SubmittedValues.ContainsKey("FootprintRequired"))
            {
                SubmittedValues["FootprintRequired"] = "0";
            }

            if (!SubmittedValues.ContainsKey("ReqOrigin"))
            {
                SubmittedValues["ReqOrigin"] = "";
            }

            if (!SubmittedValues.ContainsKey("ContactName"))
            {
                SubmittedValues["ContactName"] = "";
            }

            if (!SubmittedValues.ContainsKey("ContactEmail"))
            {
                SubmittedValues["ContactEmail"] = "";
            }

            if (!SubmittedValues.ContainsKey("LogicName"))
            {
                SubmittedValues["LogicName"] = "";
            }

            if (!SubmittedValues.ContainsKey("Comments"))
            {
                SubmittedValues["Comments"] = "";
            }

            if (!SubmittedValues.ContainsKey("Requestor"))
            {
                SubmittedValues["Requestor"] = "";
            }

            if (!SubmittedValues.ContainsKey("ProjectName"))
            {
                SubmittedValues["ProjectName"] = "";
            }

            if (!SubmittedValues.ContainsKey("InternalPN"))
            {
                SubmittedValues["InternalPN"] = "";
            }

            if (!SubmittedValues.ContainsKey("FootprintStatus"))
            {
                SubmittedValues["FootprintStatus"] = "0";
            }

            string validationMessage = ValidatePartRequestData();

            // Any nonempty message keeps the dialog open so the user can correct the fields and
            // press Submit again.
            if (validationMessage.Length == 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(validationMessage, @"Submission Incomplete", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }

        /// <summary>
        /// Runs when the form is first shown: it closes the form when the template load had failed,
        /// then applies the prefill data.
        /// </summary>
        private void PartRequestForm_Load(object sender, EventArgs e)
        {
            if (closing)
            {
                Close();
            }
            PopulateFormData();
        }

        #endregion      // Event Handlers

        #region Support_Methods

        /// <summary>
        /// Pre-populate the web form fields with the provided data.
        /// </summary>
        private void PopulateFormData()
        {
            // The template must define the Manufacturer combo box and text boxes for the part
            // number, Logical Description, Package/Case Code and Datasheet URL, and partData must
            // hold all five keys. A missing control gives a null reference, and a missing key
            // gives KeyNotFoundException.
            if (partData == null) return;
            Log.Debug("Populating the Part Request form fields.");

            //
            // Set the selected index of the Manufacturer ComboBox.
            //
            var cmb = (ComboBox)panel1.Controls[CONTROL_MANUFACTURER_NAME];
            // FindString matches a case-insensitive prefix, so the stored name selects the first
            // list entry that begins with it; with no match the current selection stays.
            var mfgIndex = cmb.FindString(partData[CONTROL_MANUFACTURER_NAME]);
            if (mfgIndex != -1) cmb.SelectedIndex = mfgIndex;
            panel1.Controls["tbPartNumber"].Text = partData["PartNumber"];
            panel1.Controls["Logical DescriptionControl"].Text = partData["PartDescription"];
            panel1.Controls["Package/Case CodeControl"].Text = partData["CaseCode"];
            panel1.Controls["Datasheet URLControl"].Text = partData["DatasheetUrl"];
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure's message is returned; an empty string
        /// means valid. On success it also rewrites Status and FootprintStatus from the two
        /// required flags and isLibraryPart, replacing the defaults set in SubmitButton_Click.
        /// </summary>
        private string ValidatePartRequestData()
        {
            string response = string.Empty;

            if (!SubmittedValues.ContainsKey("LogicRequired"))
            {
                Log.Error("Parts Request form is missing 'LogicRequired' field");
                return "The data form is incomplete. Please report this error to CysaVex Support";
            }
            if (!SubmittedValues.ContainsKey("FootprintRequired"))
            {
                Log.Error("Parts Request form is missing 'FootprintRequired' field");
                return "The data form is incomplete. Please report this error to CysaVex Support";
            }

            // At least one of the two flags must be exactly YES; for example, LogicRequired NO
            // with FootprintRequired YES passes.
            if (SubmittedValues["LogicRequired"] != "YES" && SubmittedValues["FootprintRequired"] != "YES")
            {
                response = "Part request must contain at least one logic or footprint component.";
                Log.Error(response);
                return response;
            }

            if (SubmittedValues.ContainsKey("ptM"))
            {
                if (SubmittedValues["ptM"].Length == 0)
                {
                    response = "Manufacturer for logic part not specified.";
                    Log.Error(response);
                    return response;
                }
            }
            else
            {
                Log.Error("Part request form is missing the Manufacturer field");
                return "The data form is incomplete. Please report this error to CysaVex Support";
            }

            if (SubmittedValues.ContainsKey("ptPN"))
            {
                if (SubmittedValues["ptPN"].Length == 0)
                {
                    response = "Part number for logic part was not specified.";
                    Log.Error(response);
                    return response;
                }
            }
            else
            {
                Log.Error("Part request form is missing the 'ptPN' field");
                return "The data form is incomplete. Please report this error to CysaVex Support";
            }

            // Status follows the logic flag: reuse when the part number matched the library,
            // requested otherwise, and not required when the flag is not YES. FootprintStatus
            // below follows the same rule for the footprint flag.
            if (SubmittedValues["LogicRequired"] == "YES")
            {
                if (isLibraryPart)
                {
                    Log.Info("Setting symbol status to 'reuse'.");
                    SubmittedValues["Status"] = RequestStatusCodes.StatusReuse.ToString();
                }
                else
                {
                    SubmittedValues["Status"] = RequestStatusCodes.StatusRequested.ToString();
                }
            }
            else
            {
                SubmittedValues["Status"] = RequestStatusCodes.StatusNotRequired.ToString();
            }

            if (SubmittedValues["FootprintRequired"] == "YES")
            {
                if (isLibraryPart)
                {
                    Log.Info("Setting symbol status to 'reuse'.");
                    SubmittedValues["FootprintStatus"] = RequestStatusCodes.StatusReuse.ToString();
                }
                else
                {
                    SubmittedValues["FootprintStatus"] = RequestStatusCodes.StatusRequested.ToString();
                }
            }
            else
            {
                SubmittedValues["FootprintStatus"] = RequestStatusCodes.StatusNotRequired.ToString();
            }

            return response;
        }

        /// <summary>
        /// Resolves a template embedded under the CustomForms resource prefix: a company named X
        /// maps to X_Part.xml. It falls back to Settings.DefaultFormTemplateName when that resource
        /// does not exist or the company name is empty.
        /// </summary>
        private XmlDocument LoadXmlTemplate(string companyName)
        {
            string fileName = Settings.DefaultFormTemplateName;
            Assembly assembly = Assembly.GetExecutingAssembly();

            // companyName must not be null, because Length is read before the try block.
            if (companyName.Length > 0)
            {
                fileName = companyName + "_Part.xml";
            }

            // A null XmlResolver stops the loader from fetching external DTDs or entities that the
            // template references.
            XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };

            try
            {
                string[] manifestResourceNames = assembly.GetManifestResourceNames();
                // The lookup matches the embedded resource named after the company's template, or
                // after Settings.DefaultFormTemplateName where the company has none. When none
                // matches, null is returned and ReadXml throws.
                string manifestName = "TELRERIX.Resources.CustomForms." + fileName;
                if (Array.IndexOf(manifestResourceNames, manifestName) < 0) manifestName = "TELRERIX.Resources.CustomForms." + Settings.DefaultFormTemplateName;

                foreach (var resource in manifestResourceNames)
                {
                    if (manifestName.Equals(resource))
                    {
                        try
                        {
                            Log.InfoFormat("Loading " + manifestName + " from Custom Forms resource");
                            // A missing stream becomes an empty stream whose load throws an
                            // XmlException. That exception reaches the outer catch, which sets
                            // closing and returns null.
                            if (xmlDoc != null) xmlDoc.Load(assembly.GetManifestResourceStream(manifestName) ?? System.IO.Stream.Null);
                            return xmlDoc;
                        }
                        catch (System.IO.FileNotFoundException ex)
                        {
                            // After this log the loop goes on, finds no second match, and the
                            // method returns null without setting closing.
                            Log.Error("Unable to load the form template. Error is: " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WarnFormat("Unable to locate the {0} template.", fileName);
                Log.Error(e.Message);
                closing = true;
                return null;
            }

            return null;
        }

        /// <summary>
        /// Don't allow users to edit the manufacturer list, but let them add new items.
        /// When they input new items those *should* be added on the server, because there
        /// could be logic/footprints associated with them.
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        private ComboBox ConfigureManufacturerComboBox(ComboBox box)
        {
            // Puts a prompt entry with Id -1 at index 0, so index 0 means no company chosen, and
            // binds the list so each entry shows its Company text. DropDown style with list
            // autocomplete lets the user type a name that is not in the list.
            var mfgList = ManufacturerController.ManufacturerList;
            var prompt = new Manufacturer
            {
                Company = MANUFACTURER_SELECT_PROMPT,
                Id = -1
            };
            mfgList.Insert(0, prompt);
            box.Name = CONTROL_MANUFACTURER_NAME;
            box.AutoCompleteMode = AutoCompleteMode.Suggest;
            box.AutoCompleteSource = AutoCompleteSource.ListItems;
            box.DropDownStyle = ComboBoxStyle.DropDown;
            box.DataSource = mfgList;
            box.DisplayMember = "Company";
            box.Refresh();
            box.Leave += ManufacturerComboBox_Leave;
            return box;
        }

        /// <summary>
        /// Only the Manufacturer box gets special handling; other combo boxes return their text.
        /// The prompt at index 0 becomes an empty string. Typed text with no list entry chosen,
        /// where the index is below 1, is passed to AddManufacturerItem and then returned, so a
        /// newly typed name is both added and submitted.
        /// </summary>
        private static string ValidateComboBoxValue(ComboBox box, int selectedIndex, string value)
        {
            if (box.Name != CONTROL_MANUFACTURER_NAME) return value;
            if (selectedIndex == 0 && value.Equals(MANUFACTURER_SELECT_PROMPT))
            {
                return "";
            }

            // The user did not select an existing company...
            if (box.SelectedIndex < 1)
            {
                AddManufacturerItem(value);
            }

            return value;
        }

        private static bool AddManufacturerItem(string item)
        {
            return ManufacturerController.Add(item);
        }

        /// <summary>
        /// When focus leaves with no list entry chosen and no typed text, the box goes back to the
        /// prompt at index 0, so it never shows blank.
        /// </summary>
        private void ManufacturerComboBox_Leave(object sender, EventArgs e)
        {
            var box = (ComboBox)sender;
            if (box.SelectedIndex > 0) return;
            if (box.Text != "") return;
            box.SelectedIndex = 0;
            box.Refresh();
        }

        /// <summary>
        /// Checks the entered part number against the library, sent as JSON under the key
        /// part-number. Empty text, or a response containing "No matches found", clears the flag
        /// and leaves the box white; any other response turns the box green and sets isLibraryPart.
        /// </summary>
        private void PartNumberLeaveEventHandler(object sender, EventArgs e)
        {
            var partNumber = panel1.Controls["tbPartNumber"].Text;

            if (partNumber == string.Empty)
            {
                panel1.Controls["tbPartNumber"].BackColor = Color.White;
                isLibraryPart = false;
                return;
            }

            var data = new Dictionary<string, string>
            {
                { "part-number", partNumber }
            };

            var response = RestEndpoints.SearchLibrary(Json.Encode(data), 0, 10, 1);

            if (response.Contains("No matches found"))
            {
                panel1.Controls["tbPartNumber"].BackColor = Color.White;
                isLibraryPart = false;
            }
            else
            {
                panel1.Controls["tbPartNumber"].BackColor = Color.LightGreen;
                isLibraryPart = true;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the auto-scrolling panel that fills the form and hosts every generated control,
        /// and hooks Load to PartRequestForm_Load. The 643 by 1053 size sets the starting panel
        /// width that ReadXml uses for field widths.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPartRequest));
            panel1 = new Panel();
            SuspendLayout();
            panel1.AutoScroll = true;
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(4);
            panel1.Name = "panel1";
            panel1.Size = new Size(643, 1053);
            panel1.TabIndex = 0;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(643, 1053);
            Controls.Add(panel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4);
            Name = "FormPartRequest";
            Text = "Part Request Form";
            Load += PartRequestForm_Load;
            ResumeLayout(false);
        }
    }
}
