/*
 * Prepares part-request tables for a grid. PreparePartsRequestDataGridSource renames columns
 * through a key-to-label map, puts the known labels in a fixed order, and replaces the Priority
 * column with PriorityWrapper values; it changes the table it is given and returns that same
 * table. The two Get methods return RestEndpoints tables unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using TELRERIX.Data;
using log4net;

namespace TELRERIX.Controllers;

internal class GridController
{
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

    public static DataTable PreparePartsRequestDataGridSource(DataTable source, Dictionary<string, string> partReqColConverterInverted)
    {

        Log.Debug("Entering PreparePartsRequestDataGridSource");

        string[] headers =
        {
            "Id",
            "Customer Request No.",
            "Program Name",
            "Priority",
            "Request Date",
            "SYM Required",
            "SYM Name",
            "SYM Status",
            "SYM Librarian",
            "SYM Stat Date",
            "SYM Delivery",
            "FP Required",
            "FP Name",
            "FP Status",
            "FP Librarian",
            "FP Stat Date",
            "FP Delivery",
            "Case Code",
            "Comments",
            "Manufacturer",
            "Part Number",
            "Logical Description",
            "Datasheet",
            "Standard",
            "Technology",
            "Material",
            "Contact Name",
            "Contact Email",
            "Request Origin",
            "Requestor",
            "StatusID",
            "Company",
            "SYM Time",
            "FP Time",
            "QC Time",
            "3D Time"
        };

        // Counts how many listed headers have been placed. It is both the next ordinal to use and
        // the value logged if a step throws.
        var columnIndex = 0;

        // A null table returns null before any work. A table with no columns skips the renaming
        // and ordering but still reaches the Priority conversion, which finds no such column and
        // returns.
        if (source == null)
        {
            return null;
        }

        if (source.Columns.Count > 0)
        {
            try
            {
                // First, rename each column to something human-readable
                foreach (var kvp in partReqColConverterInverted)
                {
                    // Keys without a matching column are skipped. Renaming to a label that another
                    // column already has throws DuplicateNameException, which ends both loops
                    // through the catch below and keeps the changes made so far.
                    if (source.Columns.Contains(kvp.Key))
                    {
                        source.Columns[kvp.Key].ColumnName = kvp.Value;
                    }
                }

                // Next, reorder them sequentially
                foreach (var header in headers)
                {
                    // Found labels take ordinals 0, 1, 2 and so on in list order. A table holding
                    // only "Id", "Priority" and "Part Number" ends with them at 0, 1 and 2, and
                    // any columns not in the list end up after them.
                    if (source.Columns.Contains(header))
                    {
                        source.Columns[header].SetOrdinal(columnIndex);
                        columnIndex++;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Unable to map column index " + columnIndex);
                Log.Error(e.Message);
                Log.Error(e.StackTrace);
            }
        }

        // Change the data type to a sortable wrapped object
        ChangeColumnDataType(source, "Priority");

        return source;
    }

    /// <summary>
    /// Get tabular data with timekeeping included.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="priority"></param>
    /// <param name="company"></param>
    /// <returns><see cref="DataTable"/></returns>
    public static DataTable GetTableDataWithTimekeeping(string activity, string priority, string company)
    {
        return RestEndpoints.GetTableDataWithTimekeeping(activity, priority, company);
    }

    /// <summary>
    /// Get tabular data for real-time reporting.
    /// </summary>
    /// <param name="active"></param>
    /// <param name="priority"></param>
    /// <param name="company"></param>
    /// <returns><see cref="DataTable"/></returns>
    public static DataTable GetRequestStatusTableData(string active, string priority, string company)
    {
        return RestEndpoints.GetRequestStatusTableData(active, priority, company);
    }

    /// <summary>
    /// Replaces the column with a PriorityWrapper column at the same position, because a
    /// DataColumn's type cannot be changed once the table holds data.
    /// </summary>
    private static void ChangeColumnDataType(DataTable table, string columnName)
    {
        Log.Debug("Entering ChangeColumnDataType");
        if (!table.Columns.Contains(columnName))
        {
            Log.Info("Column " + columnName + " was not found");
            return;
        }

        var priorityColumn = table.Columns[columnName];
        // For a Priority column at ordinal 3 in a five-column table, the new column is added at 5,
        // moves to 4 when the original is removed, and SetOrdinal puts it back at 3.
        int ordinal = table.Columns.IndexOf(priorityColumn);

        if (priorityColumn.DataType == typeof(PriorityWrapper))
        {
            // Do nothing, it's already the wrapped type; we can exit
            return;
        }

        // Create a brand new column
        try
        {
            // If the table already has a column named "temporary", Add throws
            // DuplicateNameException; the outer catch logs it and the column is left as it was.
            DataColumn newColumn = new("temporary", typeof(PriorityWrapper));
            table.Columns.Add(newColumn);

            // Populate the new column
            foreach (DataRow row in table.Rows)
            {
                try
                {
                    // Empty values, including DBNull since its text is empty, stay DBNull in the
                    // new column. A row whose value fails to wrap is logged and left empty, and
                    // the remaining rows continue.
                    var priority = row.ItemArray[ordinal].ToString();
                    if (priority != "")
                    {
                        row["temporary"] = new PriorityWrapper(priority);
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"Error: {e.Message} while adding row to the grid");
                }
            }

            // Once all of the data is in there
            Log.Debug("Changing column " + columnName);
            // The original column is removed only after every row is copied, because the rows are
            // read by its ordinal.
            table.Columns.Remove(columnName);
            newColumn.ColumnName = columnName;
            table.Columns[columnName].SetOrdinal(ordinal);
        }
        catch (Exception exc)
        {
            Log.Error("Exception detected. Message is: " + exc.Message);
        }
    }
}
