namespace TELRERIX.Forms
{
    partial class FormPartRequestEdit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPartRequestEdit));
            this.lblContactName = new System.Windows.Forms.Label();
            this.TxtContactName = new System.Windows.Forms.TextBox();
            this.lblCustomerRequestId = new System.Windows.Forms.Label();
            this.TxtCustomerRequestId = new System.Windows.Forms.TextBox();
            this.lblPriority = new System.Windows.Forms.Label();
            this.cmbPriority = new System.Windows.Forms.ComboBox();
            this.lblRequestDate = new System.Windows.Forms.Label();
            this.dtRequestDate = new System.Windows.Forms.DateTimePicker();
            this.panelSchematic = new System.Windows.Forms.Panel();
            this.LinkZipFile = new System.Windows.Forms.LinkLabel();
            this.dtSchDeliveryDate = new System.Windows.Forms.DateTimePicker();
            this.lblSchDeliveryDate = new System.Windows.Forms.Label();
            this.TxtSchLibrarian = new System.Windows.Forms.TextBox();
            this.lblSchLibrarian = new System.Windows.Forms.Label();
            this.cmbSchStatus = new System.Windows.Forms.ComboBox();
            this.lblSchStatus = new System.Windows.Forms.Label();
            this.TxtSchName = new System.Windows.Forms.TextBox();
            this.lblSchName = new System.Windows.Forms.Label();
            this.lblSchematic = new System.Windows.Forms.Label();
            this.cbSchematicRequired = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.LinkFpxFile = new System.Windows.Forms.LinkLabel();
            this.dtFootprintScheduledDeliveryDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtFootprintLibrarian = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbFootprintStatus = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TxtFootprintName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbFootprintRequired = new System.Windows.Forms.CheckBox();
            this.lblFootprint = new System.Windows.Forms.Label();
            this.lblCaseCode = new System.Windows.Forms.Label();
            this.lblComments = new System.Windows.Forms.Label();
            this.RichTbComments = new System.Windows.Forms.RichTextBox();
            this.TxtCaseCode = new System.Windows.Forms.TextBox();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.TxtManufacturer = new System.Windows.Forms.TextBox();
            this.lblPartNumber = new System.Windows.Forms.Label();
            this.txtPartNumber = new System.Windows.Forms.TextBox();
            this.lblLogicalDescription = new System.Windows.Forms.Label();
            this.TxtLogicalDescription = new System.Windows.Forms.TextBox();
            this.lblDatasheet = new System.Windows.Forms.Label();
            this.TxtDatasheet = new System.Windows.Forms.TextBox();
            this.lblStandard = new System.Windows.Forms.Label();
            this.btnUpload = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtProgramName = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.TxtCompany = new System.Windows.Forms.TextBox();
            this.lblContactEmail = new System.Windows.Forms.Label();
            this.TxtContactEmail = new System.Windows.Forms.TextBox();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblMessage = new System.Windows.Forms.Label();
            this.CmbStandard = new System.Windows.Forms.ComboBox();
            this.panelSchematic.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblContactName
            // 
            this.lblContactName.Location = new System.Drawing.Point(254, 40);
            this.lblContactName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblContactName.Name = "lblContactName";
            this.lblContactName.Size = new System.Drawing.Size(76, 12);
            this.lblContactName.TabIndex = 0;
            this.lblContactName.Text = "Contact Name";
            // 
            // TxtContactName
            // 
            this.TxtContactName.Enabled = false;
            this.TxtContactName.Location = new System.Drawing.Point(333, 37);
            this.TxtContactName.Margin = new System.Windows.Forms.Padding(2);
            this.TxtContactName.Name = "TxtContactName";
            this.TxtContactName.Size = new System.Drawing.Size(156, 20);
            this.TxtContactName.TabIndex = 1;
            this.TxtContactName.Validating += new System.ComponentModel.CancelEventHandler(this.TxtContactName_Validating);
            this.TxtContactName.Validated += new System.EventHandler(this.TxtContactName_Validated);
            // 
            // lblCustomerRequestId
            // 
            this.lblCustomerRequestId.Location = new System.Drawing.Point(11, 62);
            this.lblCustomerRequestId.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCustomerRequestId.Name = "lblCustomerRequestId";
            this.lblCustomerRequestId.Size = new System.Drawing.Size(68, 32);
            this.lblCustomerRequestId.TabIndex = 2;
            this.lblCustomerRequestId.Text = "Customer Request No.";
            // 
            // TxtCustomerRequestId
            // 
            this.TxtCustomerRequestId.Enabled = false;
            this.TxtCustomerRequestId.Location = new System.Drawing.Point(97, 65);
            this.TxtCustomerRequestId.Margin = new System.Windows.Forms.Padding(2);
            this.TxtCustomerRequestId.Name = "TxtCustomerRequestId";
            this.TxtCustomerRequestId.Size = new System.Drawing.Size(133, 20);
            this.TxtCustomerRequestId.TabIndex = 3;
            this.TxtCustomerRequestId.Validating += new System.ComponentModel.CancelEventHandler(this.TxtCustomerRequestId_Validating);
            // 
            // lblPriority
            // 
            this.lblPriority.Location = new System.Drawing.Point(10, 41);
            this.lblPriority.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(50, 12);
            this.lblPriority.TabIndex = 4;
            this.lblPriority.Text = "Priority";
            // 
            // cmbPriority
            // 
            this.cmbPriority.FormattingEnabled = true;
            this.cmbPriority.Location = new System.Drawing.Point(97, 38);
            this.cmbPriority.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPriority.Name = "cmbPriority";
            this.cmbPriority.Size = new System.Drawing.Size(134, 21);
            this.cmbPriority.TabIndex = 5;
            this.cmbPriority.SelectedValueChanged += new System.EventHandler(this.CmbPriority_SelectedValueChanged);
            // 
            // lblRequestDate
            // 
            this.lblRequestDate.Location = new System.Drawing.Point(11, 15);
            this.lblRequestDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRequestDate.Name = "lblRequestDate";
            this.lblRequestDate.Size = new System.Drawing.Size(77, 12);
            this.lblRequestDate.TabIndex = 6;
            this.lblRequestDate.Text = "Request Date";
            // 
            // dtRequestDate
            // 
            this.dtRequestDate.CustomFormat = "MM/dd/yyyy";
            this.dtRequestDate.Enabled = false;
            this.dtRequestDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtRequestDate.Location = new System.Drawing.Point(97, 11);
            this.dtRequestDate.Margin = new System.Windows.Forms.Padding(2);
            this.dtRequestDate.Name = "dtRequestDate";
            this.dtRequestDate.Size = new System.Drawing.Size(103, 20);
            this.dtRequestDate.TabIndex = 7;
            this.dtRequestDate.Value = new System.DateTime(2023, 4, 16, 0, 0, 0, 0);
            this.dtRequestDate.ValueChanged += new System.EventHandler(this.DtRequestDate_ValueChanged);
            // 
            // panelSchematic
            // 
            this.panelSchematic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSchematic.Controls.Add(this.LinkZipFile);
            this.panelSchematic.Controls.Add(this.dtSchDeliveryDate);
            this.panelSchematic.Controls.Add(this.lblSchDeliveryDate);
            this.panelSchematic.Controls.Add(this.TxtSchLibrarian);
            this.panelSchematic.Controls.Add(this.lblSchLibrarian);
            this.panelSchematic.Controls.Add(this.cmbSchStatus);
            this.panelSchematic.Controls.Add(this.lblSchStatus);
            this.panelSchematic.Controls.Add(this.TxtSchName);
            this.panelSchematic.Controls.Add(this.lblSchName);
            this.panelSchematic.Controls.Add(this.lblSchematic);
            this.panelSchematic.Controls.Add(this.cbSchematicRequired);
            this.panelSchematic.Location = new System.Drawing.Point(13, 312);
            this.panelSchematic.Margin = new System.Windows.Forms.Padding(2);
            this.panelSchematic.Name = "panelSchematic";
            this.panelSchematic.Size = new System.Drawing.Size(230, 145);
            this.panelSchematic.TabIndex = 8;
            // 
            // LinkZipFile
            // 
            this.LinkZipFile.AutoSize = true;
            this.LinkZipFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LinkZipFile.Enabled = false;
            this.LinkZipFile.Location = new System.Drawing.Point(130, 9);
            this.LinkZipFile.Name = "LinkZipFile";
            this.LinkZipFile.Padding = new System.Windows.Forms.Padding(5);
            this.LinkZipFile.Size = new System.Drawing.Size(85, 25);
            this.LinkZipFile.TabIndex = 39;
            this.LinkZipFile.TabStop = true;
            this.LinkZipFile.Text = "Zip Download";
            this.LinkZipFile.Visible = false;
            this.LinkZipFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkZipFile_LinkClicked);
            // 
            // dtSchDeliveryDate
            // 
            this.dtSchDeliveryDate.CustomFormat = "MM/dd/yyyy";
            this.dtSchDeliveryDate.Enabled = false;
            this.dtSchDeliveryDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtSchDeliveryDate.Location = new System.Drawing.Point(111, 112);
            this.dtSchDeliveryDate.Margin = new System.Windows.Forms.Padding(2);
            this.dtSchDeliveryDate.Name = "dtSchDeliveryDate";
            this.dtSchDeliveryDate.Size = new System.Drawing.Size(104, 20);
            this.dtSchDeliveryDate.TabIndex = 9;
            this.dtSchDeliveryDate.ValueChanged += new System.EventHandler(this.DtSchDeliveryDate_ValueChanged);
            // 
            // lblSchDeliveryDate
            // 
            this.lblSchDeliveryDate.Location = new System.Drawing.Point(6, 117);
            this.lblSchDeliveryDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSchDeliveryDate.Name = "lblSchDeliveryDate";
            this.lblSchDeliveryDate.Size = new System.Drawing.Size(78, 12);
            this.lblSchDeliveryDate.TabIndex = 8;
            this.lblSchDeliveryDate.Text = "Delivery Date";
            // 
            // TxtSchLibrarian
            // 
            this.TxtSchLibrarian.Enabled = false;
            this.TxtSchLibrarian.Location = new System.Drawing.Point(59, 88);
            this.TxtSchLibrarian.Margin = new System.Windows.Forms.Padding(2);
            this.TxtSchLibrarian.Name = "TxtSchLibrarian";
            this.TxtSchLibrarian.Size = new System.Drawing.Size(156, 20);
            this.TxtSchLibrarian.TabIndex = 7;
            this.TxtSchLibrarian.Validating += new System.ComponentModel.CancelEventHandler(this.TxtSchLibrarian_Validating);
            // 
            // lblSchLibrarian
            // 
            this.lblSchLibrarian.Location = new System.Drawing.Point(8, 94);
            this.lblSchLibrarian.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSchLibrarian.Name = "lblSchLibrarian";
            this.lblSchLibrarian.Size = new System.Drawing.Size(50, 12);
            this.lblSchLibrarian.TabIndex = 6;
            this.lblSchLibrarian.Text = "Librarian";
            // 
            // cmbSchStatus
            // 
            this.cmbSchStatus.Enabled = false;
            this.cmbSchStatus.FormattingEnabled = true;
            this.cmbSchStatus.Location = new System.Drawing.Point(59, 63);
            this.cmbSchStatus.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSchStatus.Name = "cmbSchStatus";
            this.cmbSchStatus.Size = new System.Drawing.Size(156, 21);
            this.cmbSchStatus.TabIndex = 5;
            this.cmbSchStatus.SelectedValueChanged += new System.EventHandler(this.CmbSchStatus_SelectedValueChanged);
            // 
            // lblSchStatus
            // 
            this.lblSchStatus.Location = new System.Drawing.Point(8, 69);
            this.lblSchStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSchStatus.Name = "lblSchStatus";
            this.lblSchStatus.Size = new System.Drawing.Size(50, 12);
            this.lblSchStatus.TabIndex = 4;
            this.lblSchStatus.Text = "Status";
            // 
            // TxtSchName
            // 
            this.TxtSchName.Enabled = false;
            this.TxtSchName.Location = new System.Drawing.Point(59, 39);
            this.TxtSchName.Margin = new System.Windows.Forms.Padding(2);
            this.TxtSchName.Name = "TxtSchName";
            this.TxtSchName.Size = new System.Drawing.Size(156, 20);
            this.TxtSchName.TabIndex = 3;
            this.TxtSchName.Validating += new System.ComponentModel.CancelEventHandler(this.TxtSchName_Validating);
            // 
            // lblSchName
            // 
            this.lblSchName.Location = new System.Drawing.Point(8, 45);
            this.lblSchName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSchName.Name = "lblSchName";
            this.lblSchName.Size = new System.Drawing.Size(50, 12);
            this.lblSchName.TabIndex = 2;
            this.lblSchName.Text = "Name";
            // 
            // lblSchematic
            // 
            this.lblSchematic.Location = new System.Drawing.Point(6, 3);
            this.lblSchematic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSchematic.Name = "lblSchematic";
            this.lblSchematic.Size = new System.Drawing.Size(59, 18);
            this.lblSchematic.TabIndex = 1;
            this.lblSchematic.Text = "Symbol";
            // 
            // cbSchematicRequired
            // 
            this.cbSchematicRequired.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbSchematicRequired.Enabled = false;
            this.cbSchematicRequired.Location = new System.Drawing.Point(6, 17);
            this.cbSchematicRequired.Margin = new System.Windows.Forms.Padding(2);
            this.cbSchematicRequired.Name = "cbSchematicRequired";
            this.cbSchematicRequired.Size = new System.Drawing.Size(78, 21);
            this.cbSchematicRequired.TabIndex = 0;
            this.cbSchematicRequired.Text = "Required";
            this.cbSchematicRequired.UseVisualStyleBackColor = true;
            this.cbSchematicRequired.CheckedChanged += new System.EventHandler(this.CbSchematicRequired_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.LinkFpxFile);
            this.panel1.Controls.Add(this.dtFootprintScheduledDeliveryDate);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.TxtFootprintLibrarian);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.cmbFootprintStatus);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.TxtFootprintName);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.cbFootprintRequired);
            this.panel1.Controls.Add(this.lblFootprint);
            this.panel1.Location = new System.Drawing.Point(259, 312);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(230, 145);
            this.panel1.TabIndex = 9;
            // 
            // LinkFpxFile
            // 
            this.LinkFpxFile.AutoSize = true;
            this.LinkFpxFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LinkFpxFile.Enabled = false;
            this.LinkFpxFile.Location = new System.Drawing.Point(127, 9);
            this.LinkFpxFile.Name = "LinkFpxFile";
            this.LinkFpxFile.Padding = new System.Windows.Forms.Padding(5);
            this.LinkFpxFile.Size = new System.Drawing.Size(87, 25);
            this.LinkFpxFile.TabIndex = 39;
            this.LinkFpxFile.TabStop = true;
            this.LinkFpxFile.Text = "Fpx Download";
            this.LinkFpxFile.Visible = false;
            this.LinkFpxFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkFpxFile_LinkClicked);
            // 
            // dtFootprintScheduledDeliveryDate
            // 
            this.dtFootprintScheduledDeliveryDate.CustomFormat = "MM/dd/yyyy";
            this.dtFootprintScheduledDeliveryDate.Enabled = false;
            this.dtFootprintScheduledDeliveryDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtFootprintScheduledDeliveryDate.Location = new System.Drawing.Point(108, 112);
            this.dtFootprintScheduledDeliveryDate.Margin = new System.Windows.Forms.Padding(2);
            this.dtFootprintScheduledDeliveryDate.Name = "dtFootprintScheduledDeliveryDate";
            this.dtFootprintScheduledDeliveryDate.Size = new System.Drawing.Size(106, 20);
            this.dtFootprintScheduledDeliveryDate.TabIndex = 18;
            this.dtFootprintScheduledDeliveryDate.ValueChanged += new System.EventHandler(this.DtFootprintScheduledDeliveryDate_ValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 117);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "Delivery Date";
            // 
            // TxtFootprintLibrarian
            // 
            this.TxtFootprintLibrarian.Enabled = false;
            this.TxtFootprintLibrarian.Location = new System.Drawing.Point(59, 88);
            this.TxtFootprintLibrarian.Margin = new System.Windows.Forms.Padding(2);
            this.TxtFootprintLibrarian.Name = "TxtFootprintLibrarian";
            this.TxtFootprintLibrarian.Size = new System.Drawing.Size(156, 20);
            this.TxtFootprintLibrarian.TabIndex = 16;
            this.TxtFootprintLibrarian.Validating += new System.ComponentModel.CancelEventHandler(this.TxtFootprintLibrarian_Validating);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 94);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 12);
            this.label3.TabIndex = 15;
            this.label3.Text = "Librarian";
            // 
            // cmbFootprintStatus
            // 
            this.cmbFootprintStatus.Enabled = false;
            this.cmbFootprintStatus.FormattingEnabled = true;
            this.cmbFootprintStatus.Location = new System.Drawing.Point(59, 63);
            this.cmbFootprintStatus.Margin = new System.Windows.Forms.Padding(2);
            this.cmbFootprintStatus.Name = "cmbFootprintStatus";
            this.cmbFootprintStatus.Size = new System.Drawing.Size(156, 21);
            this.cmbFootprintStatus.TabIndex = 14;
            this.cmbFootprintStatus.SelectedValueChanged += new System.EventHandler(this.CmbFootprintStatus_SelectedValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 69);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "Status";
            // 
            // TxtFootprintName
            // 
            this.TxtFootprintName.Enabled = false;
            this.TxtFootprintName.Location = new System.Drawing.Point(59, 39);
            this.TxtFootprintName.Margin = new System.Windows.Forms.Padding(2);
            this.TxtFootprintName.Name = "TxtFootprintName";
            this.TxtFootprintName.Size = new System.Drawing.Size(156, 20);
            this.TxtFootprintName.TabIndex = 12;
            this.TxtFootprintName.Validating += new System.ComponentModel.CancelEventHandler(this.TxtFootprintName_Validating);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 45);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "Name";
            // 
            // cbFootprintRequired
            // 
            this.cbFootprintRequired.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbFootprintRequired.Enabled = false;
            this.cbFootprintRequired.Location = new System.Drawing.Point(6, 17);
            this.cbFootprintRequired.Margin = new System.Windows.Forms.Padding(2);
            this.cbFootprintRequired.Name = "cbFootprintRequired";
            this.cbFootprintRequired.Size = new System.Drawing.Size(77, 21);
            this.cbFootprintRequired.TabIndex = 10;
            this.cbFootprintRequired.Text = "Required";
            this.cbFootprintRequired.UseVisualStyleBackColor = true;
            this.cbFootprintRequired.CheckedChanged += new System.EventHandler(this.CbFootprintRequired_CheckedChanged);
            // 
            // lblFootprint
            // 
            this.lblFootprint.Location = new System.Drawing.Point(6, 3);
            this.lblFootprint.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFootprint.Name = "lblFootprint";
            this.lblFootprint.Size = new System.Drawing.Size(50, 12);
            this.lblFootprint.TabIndex = 0;
            this.lblFootprint.Text = "Footprint";
            // 
            // lblCaseCode
            // 
            this.lblCaseCode.Location = new System.Drawing.Point(11, 180);
            this.lblCaseCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCaseCode.Name = "lblCaseCode";
            this.lblCaseCode.Size = new System.Drawing.Size(65, 12);
            this.lblCaseCode.TabIndex = 10;
            this.lblCaseCode.Text = "Case Code";
            // 
            // lblComments
            // 
            this.lblComments.Location = new System.Drawing.Point(11, 466);
            this.lblComments.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(57, 12);
            this.lblComments.TabIndex = 11;
            this.lblComments.Text = "Comments";
            // 
            // RichTbComments
            // 
            this.RichTbComments.Enabled = false;
            this.RichTbComments.Location = new System.Drawing.Point(13, 485);
            this.RichTbComments.Margin = new System.Windows.Forms.Padding(2);
            this.RichTbComments.MaxLength = 32767;
            this.RichTbComments.Name = "RichTbComments";
            this.RichTbComments.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RichTbComments.Size = new System.Drawing.Size(475, 54);
            this.RichTbComments.TabIndex = 12;
            this.RichTbComments.Text = "";
            this.RichTbComments.Validating += new System.ComponentModel.CancelEventHandler(this.RichTbComments_Validating);
            // 
            // TxtCaseCode
            // 
            this.TxtCaseCode.Enabled = false;
            this.TxtCaseCode.Location = new System.Drawing.Point(82, 177);
            this.TxtCaseCode.Margin = new System.Windows.Forms.Padding(2);
            this.TxtCaseCode.Name = "TxtCaseCode";
            this.TxtCaseCode.Size = new System.Drawing.Size(182, 20);
            this.TxtCaseCode.TabIndex = 13;
            this.TxtCaseCode.Validating += new System.ComponentModel.CancelEventHandler(this.TxtCaseCode_Validating);
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.Location = new System.Drawing.Point(11, 133);
            this.lblManufacturer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(76, 12);
            this.lblManufacturer.TabIndex = 14;
            this.lblManufacturer.Text = "Manufacturer";
            // 
            // TxtManufacturer
            // 
            this.TxtManufacturer.Enabled = false;
            this.TxtManufacturer.Location = new System.Drawing.Point(82, 129);
            this.TxtManufacturer.Margin = new System.Windows.Forms.Padding(2);
            this.TxtManufacturer.Name = "TxtManufacturer";
            this.TxtManufacturer.Size = new System.Drawing.Size(182, 20);
            this.TxtManufacturer.TabIndex = 15;
            this.TxtManufacturer.Validating += new System.ComponentModel.CancelEventHandler(this.TxtManufacturer_Validating);
            this.TxtManufacturer.Validated += new System.EventHandler(this.TxtManufacturer_Validated);
            // 
            // lblPartNumber
            // 
            this.lblPartNumber.Location = new System.Drawing.Point(11, 158);
            this.lblPartNumber.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPartNumber.Name = "lblPartNumber";
            this.lblPartNumber.Size = new System.Drawing.Size(70, 17);
            this.lblPartNumber.TabIndex = 16;
            this.lblPartNumber.Text = "Part Number";
            // 
            // txtPartNumber
            // 
            this.txtPartNumber.Enabled = false;
            this.txtPartNumber.Location = new System.Drawing.Point(82, 153);
            this.txtPartNumber.Margin = new System.Windows.Forms.Padding(2);
            this.txtPartNumber.Name = "txtPartNumber";
            this.txtPartNumber.ReadOnly = true;
            this.txtPartNumber.Size = new System.Drawing.Size(182, 20);
            this.txtPartNumber.TabIndex = 17;
            // 
            // lblLogicalDescription
            // 
            this.lblLogicalDescription.Location = new System.Drawing.Point(10, 204);
            this.lblLogicalDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLogicalDescription.Name = "lblLogicalDescription";
            this.lblLogicalDescription.Size = new System.Drawing.Size(65, 17);
            this.lblLogicalDescription.TabIndex = 18;
            this.lblLogicalDescription.Text = "Description";
            // 
            // TxtLogicalDescription
            // 
            this.TxtLogicalDescription.Enabled = false;
            this.TxtLogicalDescription.Location = new System.Drawing.Point(83, 201);
            this.TxtLogicalDescription.Margin = new System.Windows.Forms.Padding(2);
            this.TxtLogicalDescription.Multiline = true;
            this.TxtLogicalDescription.Name = "TxtLogicalDescription";
            this.TxtLogicalDescription.Size = new System.Drawing.Size(406, 45);
            this.TxtLogicalDescription.TabIndex = 19;
            this.TxtLogicalDescription.Validating += new System.ComponentModel.CancelEventHandler(this.TxtLogicalDescription_Validating);
            // 
            // lblDatasheet
            // 
            this.lblDatasheet.Location = new System.Drawing.Point(11, 253);
            this.lblDatasheet.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDatasheet.Name = "lblDatasheet";
            this.lblDatasheet.Size = new System.Drawing.Size(65, 15);
            this.lblDatasheet.TabIndex = 20;
            this.lblDatasheet.Text = "Datasheet";
            // 
            // TxtDatasheet
            // 
            this.TxtDatasheet.Enabled = false;
            this.TxtDatasheet.Location = new System.Drawing.Point(83, 250);
            this.TxtDatasheet.Margin = new System.Windows.Forms.Padding(2);
            this.TxtDatasheet.Name = "TxtDatasheet";
            this.TxtDatasheet.Size = new System.Drawing.Size(406, 20);
            this.TxtDatasheet.TabIndex = 21;
            this.TxtDatasheet.Validating += new System.ComponentModel.CancelEventHandler(this.TxtDatasheet_Validating);
            // 
            // lblStandard
            // 
            this.lblStandard.Location = new System.Drawing.Point(11, 277);
            this.lblStandard.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStandard.Name = "lblStandard";
            this.lblStandard.Size = new System.Drawing.Size(50, 12);
            this.lblStandard.TabIndex = 22;
            this.lblStandard.Text = "Standard";
            // 
            // btnUpload
            // 
            this.btnUpload.Enabled = false;
            this.btnUpload.Location = new System.Drawing.Point(295, 543);
            this.btnUpload.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(62, 21);
            this.btnUpload.TabIndex = 28;
            this.btnUpload.Text = "Upload";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Visible = false;
            this.btnUpload.Click += new System.EventHandler(this.ButtonUpload_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Location = new System.Drawing.Point(361, 543);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(62, 21);
            this.btnUpdate.TabIndex = 29;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.ButtonUpdate_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(427, 543);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(62, 21);
            this.btnClose.TabIndex = 30;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 31;
            this.label1.Text = "Program Name";
            // 
            // TxtProgramName
            // 
            this.TxtProgramName.Enabled = false;
            this.TxtProgramName.Location = new System.Drawing.Point(97, 90);
            this.TxtProgramName.Name = "TxtProgramName";
            this.TxtProgramName.Size = new System.Drawing.Size(133, 20);
            this.TxtProgramName.TabIndex = 32;
            this.TxtProgramName.Validating += new System.ComponentModel.CancelEventHandler(this.TxtProgramName_Validating);
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(254, 15);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(51, 13);
            this.lblCompany.TabIndex = 35;
            this.lblCompany.Text = "Company";
            // 
            // TxtCompany
            // 
            this.TxtCompany.Enabled = false;
            this.TxtCompany.Location = new System.Drawing.Point(333, 12);
            this.TxtCompany.Name = "TxtCompany";
            this.TxtCompany.Size = new System.Drawing.Size(154, 20);
            this.TxtCompany.TabIndex = 36;
            this.TxtCompany.Validating += new System.ComponentModel.CancelEventHandler(this.TxtCompany_Validating);
            this.TxtCompany.Validated += new System.EventHandler(this.TxtCompany_Validated);
            // 
            // lblContactEmail
            // 
            this.lblContactEmail.AutoSize = true;
            this.lblContactEmail.Location = new System.Drawing.Point(254, 65);
            this.lblContactEmail.Name = "lblContactEmail";
            this.lblContactEmail.Size = new System.Drawing.Size(72, 13);
            this.lblContactEmail.TabIndex = 37;
            this.lblContactEmail.Text = "Contact Email";
            // 
            // TxtContactEmail
            // 
            this.TxtContactEmail.Enabled = false;
            this.TxtContactEmail.Location = new System.Drawing.Point(334, 62);
            this.TxtContactEmail.Name = "TxtContactEmail";
            this.TxtContactEmail.Size = new System.Drawing.Size(154, 20);
            this.TxtContactEmail.TabIndex = 38;
            this.TxtContactEmail.Validating += new System.ComponentModel.CancelEventHandler(this.TxtContactEmail_Validating);
            this.TxtContactEmail.Validated += new System.EventHandler(this.TxtContactEmail_Validated);
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(298, 129);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 13);
            this.lblMessage.TabIndex = 39;
            // 
            // CmbStandard
            // 
            this.CmbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbStandard.FormattingEnabled = true;
            this.CmbStandard.Items.AddRange(new object[] {
            "Customer Standard",
            "IPC-Nominal",
            "IPC-Least",
            "IPC-Most",
            "MFG Recommended"});
            this.CmbStandard.Location = new System.Drawing.Point(83, 275);
            this.CmbStandard.Name = "CmbStandard";
            this.CmbStandard.Size = new System.Drawing.Size(181, 21);
            this.CmbStandard.TabIndex = 40;
            this.CmbStandard.SelectedIndexChanged += new System.EventHandler(this.CmbStandard_SelectedIndexChanged);
            // 
            // FormPartRequestEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 577);
            this.Controls.Add(this.CmbStandard);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.TxtContactEmail);
            this.Controls.Add(this.lblContactEmail);
            this.Controls.Add(this.TxtCompany);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.TxtProgramName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.lblStandard);
            this.Controls.Add(this.TxtDatasheet);
            this.Controls.Add(this.lblDatasheet);
            this.Controls.Add(this.TxtLogicalDescription);
            this.Controls.Add(this.lblLogicalDescription);
            this.Controls.Add(this.txtPartNumber);
            this.Controls.Add(this.lblPartNumber);
            this.Controls.Add(this.TxtManufacturer);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.TxtCaseCode);
            this.Controls.Add(this.RichTbComments);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.lblCaseCode);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelSchematic);
            this.Controls.Add(this.dtRequestDate);
            this.Controls.Add(this.lblRequestDate);
            this.Controls.Add(this.cmbPriority);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.TxtCustomerRequestId);
            this.Controls.Add(this.lblCustomerRequestId);
            this.Controls.Add(this.TxtContactName);
            this.Controls.Add(this.lblContactName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPartRequestEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Part Request";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPartRequestEdit_FormClosing);
            this.Load += new System.EventHandler(this.FormPartRequestEdit_Load);
            this.panelSchematic.ResumeLayout(false);
            this.panelSchematic.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox TxtCaseCode;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.TextBox TxtManufacturer;
        private System.Windows.Forms.TextBox TxtSchLibrarian;
        private System.Windows.Forms.Label lblPartNumber;
        private System.Windows.Forms.TextBox txtPartNumber;
        private System.Windows.Forms.Label lblLogicalDescription;
        private System.Windows.Forms.TextBox TxtLogicalDescription;
        private System.Windows.Forms.Label lblDatasheet;
        private System.Windows.Forms.TextBox TxtDatasheet;
        private System.Windows.Forms.Label lblStandard;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RichTextBox RichTbComments;
        private System.Windows.Forms.Label lblCaseCode;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.Label lblFootprint;
        private System.Windows.Forms.DateTimePicker dtSchDeliveryDate;
        private System.Windows.Forms.Label lblSchematic;
        private System.Windows.Forms.Label lblSchName;
        private System.Windows.Forms.TextBox TxtSchName;
        private System.Windows.Forms.Label lblSchStatus;
        private System.Windows.Forms.ComboBox cmbSchStatus;
        private System.Windows.Forms.Label lblSchLibrarian;
        private System.Windows.Forms.Label lblSchDeliveryDate;
        private System.Windows.Forms.Panel panelSchematic;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbSchematicRequired;
        private System.Windows.Forms.Label lblCustomerRequestId;
        private System.Windows.Forms.TextBox TxtCustomerRequestId;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.ComboBox cmbPriority;
        private System.Windows.Forms.Label lblRequestDate;
        private System.Windows.Forms.DateTimePicker dtRequestDate;
        private System.Windows.Forms.Label lblContactName;
        private System.Windows.Forms.TextBox TxtContactName;
        private System.Windows.Forms.DateTimePicker dtFootprintScheduledDeliveryDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtFootprintLibrarian;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbFootprintStatus;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TxtFootprintName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbFootprintRequired;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtProgramName;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.TextBox TxtCompany;
        private System.Windows.Forms.Label lblContactEmail;
        private System.Windows.Forms.TextBox TxtContactEmail;
        private System.Windows.Forms.LinkLabel LinkZipFile;
        private System.Windows.Forms.LinkLabel LinkFpxFile;
        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ComboBox CmbStandard;
    }
}
