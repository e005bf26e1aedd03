/*
 * Sets up a Windows Forms grid for entering several part requests at once. The constructor stores
 * the grid in a static field and sets the height of new rows. InitGrid then rebuilds the fourteen
 * columns and adds 22 blank rows, each seeded with the middle priority. Every method works through
 * that one static field, so the constructor must run before InitGrid. A second controller built on
 * another grid redirects all later calls to that grid.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELRERIX.Controllers
{
    /// <summary>
    /// This controller provides the non-GUI interface to the 
    /// bulk parts request grid.
    /// </summary>
    class BulkPartsRequestController
    {
        /// <summary>
        /// Static, so every instance shares it and each constructor call overwrites it. The static
        /// helpers read it directly, so a controller has to be constructed before they are called.
        /// </summary>
        private static DataGridView _grid;

        /// <summary>
        /// Order matters here. The Priority combo lists these in this order, and InitColumnDefaults
        /// picks index 2, "Normal", for each new row, so inserting or reordering entries changes
        /// that default.
        /// </summary>
        private static readonly List<string> Priorities = new List<string>() { "Showstopper", "High", "Normal", "Low" };

        /// <summary>
        /// Row template settings apply only to rows created after they are set, so this must happen
        /// before the Rows.Add calls in InitGrid. Each new row starts 40 pixels high and cannot be
        /// shrunk below 20.
        /// </summary>
        public BulkPartsRequestController(DataGridView gridView)
        {
            _grid = gridView;
            var template = _grid.RowTemplate;
            template.Height = 40;
            template.MinimumHeight = 20;
        }

        /// <summary>
        /// Initialize the view itself.
        /// </summary>
        public void InitGrid()
        {
            // Columns must exist before rows are added, because a DataGridView with no columns
            // rejects Rows.Add. InitColumnDefaults also looks up the Priority cell by column name.
            InitGridColumns();
            // Rows.Add returns the new row's index, which goes straight to InitColumnDefaults to
            // seed that row.
            for (var i = 0; i < 22; i++)
            {
                InitColumnDefaults(_grid.Rows.Add());
            }
        }

        private static void InitGridColumns()
        {
            // Clearing first means a repeated call rebuilds the column set instead of appending a
            // second copy of every column.
            _grid.Columns.Clear();
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "ProjectName",
                DataPropertyName = "ProjectName",
                HeaderText = "Project Name",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "InternalPartNumber",
                DataPropertyName = "InternalPN",
                HeaderText = "Customer Request No",
                CellTemplate = new DataGridViewTextBoxCell(),
                Width = 125
            });
            // The combo takes its choices from the Priorities list. Unlike the other columns, it
            // sets no DataPropertyName, so it is not tied to any data-source property.
            var priority = new DataGridViewComboBoxColumn
            {
                Name = "Priority",
                DataSource = Priorities,
                HeaderText = "Priority*",
            };
            _grid.Columns.Add(priority);
            // The false passed to DataGridViewCheckBoxCell is its threeState argument, and
            // ThreeState is set false again, so cells hold only checked or unchecked, centred in a
            // 60-pixel column.
            _grid.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "SymbolRequired",
                DataPropertyName = "LogicRequired",
                HeaderText = "Symbol*",
                CellTemplate = new DataGridViewCheckBoxCell(false)
                {
                    ThreeState = false,
                    Style = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                },
                Width = 60
            });
            _grid.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "FootprintRequired",
                DataPropertyName = "Footprint",
                HeaderText = "Footprint*",
                CellTemplate = new DataGridViewCheckBoxCell(false)
                {
                    ThreeState = false,
                    Style = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                },
                Width = 60
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "CaseCode",
                DataPropertyName = "CaseCode",
                HeaderText = "Case Code",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "Manufacturer",
                DataPropertyName = "Manufacturer",
                HeaderText = "Manufacturer",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "PartNumber",
                DataPropertyName = "PartNumber",
                HeaderText = "Part Number*",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "Description",
                DataPropertyName = "Description",
                HeaderText = "Description",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "Datasheet",
                DataPropertyName = "Datasheet",
                HeaderText = "Datasheet",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "PhysicalName",
                DataPropertyName = "PhysicalName",
                HeaderText = "Physical Name",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "SymbolName",
                DataPropertyName = "SymbolName",
                HeaderText = "Symbol Name",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "FootprintName",
                DataPropertyName = "FootprintName",
                HeaderText = "Footprint Name",
                CellTemplate = new DataGridViewTextBoxCell()
            });
            _grid.Columns.Add(new DataGridViewColumn
            {
                Name = "Comments",
                DataPropertyName = "Comments",
                HeaderText = "Comments",
                CellTemplate = new DataGridViewTextBoxCell(),
                Width = 200
            });
        }

        private static void InitColumnDefaults(int rowIndex)
        {
            // Priorities[2] is "Normal". Because it is one of the combo's own items, the cell
            // shows it as a valid choice.
            _grid.Rows[rowIndex].Cells["Priority"].Value = Priorities[2];
        }
    }
}
