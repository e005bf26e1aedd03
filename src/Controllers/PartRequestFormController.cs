using System.Collections.Generic;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Forms;
using log4net;
using Newtonsoft.Json;
using static System.Windows.Forms.FormStartPosition;

namespace TELRERIX.Controllers;

/// <summary>
///     Responsible for the part request form state and processing.
/// </summary>
internal class PartRequestFormController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(MainController));

    public PartRequestFormController()
    {
    }

    /// <summary>
    ///     Processes the part request form creating collecting results from the <see cref="FormPartRequest" />
    ///     for submission to the data source.
    /// </summary>
    public static bool ProcessPartRequestFormResults(Dictionary<string, string> payload = null)
    {
        // UserProfile and its Company must be set before this is called.
        using var form = new FormPartRequest(MainController.UserProfile.Company.Name, payload)
        {
            StartPosition = WindowsDefaultLocation
        };
        var result = form.ShowDialog();
        if (result != DialogResult.OK) return false;
        // The form's results are read from static state on FormPartRequest after the dialog
        // closes.
        if (FormPartRequest.SubmittedValues != null && FormPartRequest.SubmittedValues.Count > 0 &&
            RestAddPartRequest(FormPartRequest.SubmittedValues))
        {
            Log.Info("Part Request submitted successfully.");
            MessageBox.Show("Part Submitted Successfully");
            return true;
        }

        Log.Info("Part Request was not successful.");
        MessageBox.Show("Unable to save the part request.");
        return false;
    }

    /// <summary>
    ///     Adds a part request to the data source.
    /// </summary>
    /// <param name="part">Dictionary containing the part request information.</param>
    /// <returns>True if successfully added prt request to data source.</returns>
    public static bool RestAddPartRequest(Dictionary<string, string> part)
    {
        var partJson = JsonConvert.SerializeObject(part);
        // Any non-empty response counts as success.
        return !string.IsNullOrEmpty(RestEndpoints.AddPartRequest(partJson));
    }
}
