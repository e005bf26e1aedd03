/*
 * Sets up a seven-column DataGridView for entering batch request items and seeds it with one
 * example row. The controller keeps the grid passed to its constructor and changes it in place.
 * InitGrid has to run first, because it creates the columns that CreateFirstRow later fills by
 * position. Column indexes come from the private GridFields enum, so the enum order, the column
 * setup and the order in which cells are added to a row must all agree.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TELRERIX.Controllers;

internal class FormIntelAmlBatchController 
{
    private readonly DataGridView _vGrid;

    public FormIntelAmlBatchController(DataGridView view)
    {
        _vGrid = view;
    }    

    public DataGridView GridView => _vGrid;

    public void InitGrid()
    {
        // Grid size and layout
        GridView.Size = new Size(880, 200);
        GridView.Left = 2;
        // Creating seven columns here is what makes the GridFields indexes 0 through 6 valid
        // below; with fewer columns those Columns lookups would throw.
        GridView.ColumnCount = 7;
        // Header height grows with its text, so the wrapping header style set next can show names
        // that need two lines in narrow columns.
        AdjustDataGridViewSizing();
        
        // Create the header columns
        DataGridViewCellStyle headerCellStyle = new ()
        {
            BackColor = Color.AliceBlue,
            Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular),
            WrapMode = DataGridViewTriState.True
        };
        GridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
     
        DataGridViewRowHeaderCell rowHeader = new ()
        {
            Value = "1"
        };
        // A row must exist at index 0 once the columns are set; if the grid holds no row, the Rows
        // indexer throws ArgumentOutOfRangeException.
        GridView.Rows[0].HeaderCell = rowHeader;


        // The row header width and the seven column widths add up to the 880-pixel grid width set
        // above: 40 + 40 + 120 + 110 + 120 + 120 + 120 + 210 = 880.
        GridView.RowHeadersWidth = 40;
        GridView.Columns[(int)GridFields.ServiceId].Name = "Item";
        GridView.Columns[(int)GridFields.ServiceId].Width = 40;
        GridView.Columns[(int)GridFields.ProjectName].Name = "Project Name";
        GridView.Columns[(int)GridFields.ProjectName].Width = 120;
        GridView.Columns[(int)GridFields.CustomerRequest].Name = "Customer Request #";
        GridView.Columns[(int)GridFields.CustomerRequest].Width = 110;
        GridView.Columns[(int)GridFields.Priority].Name = "Priority";
        GridView.Columns[(int)GridFields.Priority].Width = 120;
        GridView.Columns[(int)GridFields.Standard].Name = "Standard";
        GridView.Columns[(int)GridFields.Standard].Width = 120;
        GridView.Columns[(int)GridFields.PartNumber].Name = "Part Number";
        GridView.Columns[(int)GridFields.PartNumber].Width = 120;
        GridView.Columns[(int)GridFields.Comment].Name = "Comments";
        GridView.Columns[(int)GridFields.Comment].Width = 210;
    }

    /// <summary>
    /// Must run after InitGrid. The row gets one cell per column, added in GridFields order, and
    /// Rows.Add rejects a row that has more cells than the grid has columns.
    /// </summary>
    public void CreateFirstRow()
    {
        // The colour and height are set on the grid's own RowTemplate, so they also apply to rows
        // the grid creates later; the cells go on a copy, so those rows stay empty.
        DataGridViewRow row = GridView.RowTemplate;
        row.DefaultCellStyle.BackColor = Color.LightCyan;
        row.Height = 20;
        row.MinimumHeight = 15;
        row = (DataGridViewRow)row.Clone();
        row.Cells.Add(CreateGridTextbox("Item #"));
        row.Cells.Add(CreateGridTextbox("My Project"));
        row.Cells.Add(CreateGridTextbox("CDB-949384"));
        Dictionary<string, int> priorities = new() 
        {
            { "Showstopper", 100},
            { "High", 200 },
            { "Normal", 300 },
            { "Low", 400 }
        };
        // The priority cell is built here rather than through CreateGridCombobox, so it keeps the
        // combo-box cell defaults for autocomplete and display style. Only the dictionary's names
        // become its choices.
        DataGridViewComboBoxCell cellPriority = new()
        {
            DataSource = new List<string>(priorities.Keys)
        };
        row.Cells.Add(cellPriority);
        List<string> standards = new()
        {
            "ICL 2.0",
            "IPC Least",
            "IPC Nominal",
            "MWG",
            "IMC",
            "TD1",
            "TD2",
            "SD1",
            "SD2"
        };
        // Neither combo box is given a Value, so both start blank until the user picks an entry.
        DataGridViewComboBoxCell cellStandard = CreateGridCombobox(standards);
        row.Cells.Add(cellStandard);
        row.Cells.Add(CreateGridTextbox("INTL-345456"));
        row.Cells.Add(CreateGridTextbox("This is a testing component"));
        GridView.Rows.Add(row);
    }

    private void AdjustDataGridViewSizing()
    {
        GridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    }

    /// <summary>
    /// MaxInputLength limits what the user can type while editing to 60 characters; the initial
    /// value is assigned directly.
    /// </summary>
    private DataGridViewTextBoxCell CreateGridTextbox(string value) 
    {
        return new DataGridViewTextBoxCell 
        {
            Value = value,
            MaxInputLength = 60
        };
    }

    private DataGridViewComboBoxCell CreateGridCombobox(List<string> items)
    {
        return new DataGridViewComboBoxCell
        {
            AutoComplete = true,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton,
            DataSource = items
        };
    }

    /// <summary>
    /// Each value is a column index. The numbering must stay 0 to 6, in the same order the cells
    /// are added in CreateFirstRow, because those cells are matched to columns by position.
    /// </summary>
    private enum GridFields
    {
        ServiceId = 0,
        ProjectName = 1,
        CustomerRequest = 2,
        Priority = 3,
        Standard = 4,
        PartNumber = 5,
        Comment = 6
    }
}
