/*
 * Builds the part request form definition from a fixed JSON description and forwards bulk part
 * submissions to the REST API. Each new instance parses its own copy of the field list.
 */
using System.Collections.Generic;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

/// <summary>
///     Defines the request forms behavior.
/// </summary>
public class RequestController
{
    /// <summary>
    /// The field list keeps the order in the JSON text, not Id order, so the Ids run 3, 4, 0, 5 and
    /// so on.
    /// </summary>
    public readonly RequestForms Forms;
    
    public RequestController()
    {
        // Each field gives a database name, whether a value is required (1) or optional (0), an
        // optional list of allowed values with a default, whether the value must come from that
        // list (strict 1), and a display name. For example, Priority is required and strict, with
        // choices Showstopper, High, Normal and Low, defaulting to Normal. Manufacturer (ptM) and
        // Part Number (ptPN) are required free-text fields. Several fields have a null
        // friendlyName.
        Forms = JsonConvert.DeserializeObject<RequestForms>(
            "{\"part\":[{\"Id\":3, \"dbName\":\"ProjectName\", \"required\":0, \"values\":null, \"defaultValue\":null, \"strict\":0, \"friendlyName\":\"Project Name\"},{\"Id\":4,\"dbName\":\"InternalPN\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Customer Request No.\"},{\"Id\":0,\"dbName\":\"Priority\",\"required\":1,\"values\":[\"Showstopper\",\"High\",\"Normal\",\"Low\"],\"defaultValue\":\"Normal\",\"strict\":1,\"friendlyName\":null},{\"Id\":5,\"dbName\":\"Standard\",\"required\":1,\"values\":[\"Customer Standard\",\"IPC-Nominal\",\"IPC-Least\",\"IPC-Most\"],\"defaultValue\":\"Customer Standard\",\"strict\":1,\"friendlyName\":null},{\"Id\":7,\"dbName\":\"LogicRequired\",\"required\":1,\"values\":[\"YES\",\"NO\"],\"defaultValue\":\"NO\",\"strict\":1,\"friendlyName\":\"SCH Required\"},{\"Id\":9,\"dbName\":\"FootprintRequired\",\"required\":1,\"values\":[\"YES\",\"NO\"],\"defaultValue\":\"NO\",\"strict\":1,\"friendlyName\":\"FP Required\"},{\"Id\":6,\"dbName\":\"Material\",\"required\":1,\"values\":[\"Rigid\",\"Flex\",\"Rigid AND Flex\"],\"defaultValue\":\"Rigid\",\"strict\":1,\"friendlyName\":null},{\"Id\":1,\"dbName\":\"ptM\",\"required\":1,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Manufacturer\"},{\"Id\":2,\"dbName\":\"ptPN\",\"required\":1,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Part Number\"},{\"Id\":8,\"dbName\":\"ptLD\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Description\"},{\"Id\":11,\"dbName\":\"ptD\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Datasheet\"},{\"Id\":18,\"dbName\":\"LogicName\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Logic Name\"},{\"Id\":17,\"dbName\":\"ptFN\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":\"Physical Name\"},{\"Id\":10,\"dbName\":\"Comments\",\"required\":0,\"values\":null,\"defaultValue\":null,\"strict\":0,\"friendlyName\":null}]}");
    }

    /// <summary>
    ///     Submits a JSON payload of multiple part requests.
    /// </summary>
    /// <param name="payload">JSON string with the payload data.</param>
    public static bool SubmitBulkRequests(string payload)
    {
        // The JSON payload is passed through unchanged, and the result is whatever AddBulkParts
        // reports.
        return RestEndpoints.AddBulkParts(payload);
    }

    public class RequestForms
    {
        /// <summary>
        /// This field name matches the top-level "part" key of the JSON, which is how the
        /// deserialiser fills it.
        /// </summary>
        public List<RequestItem> part;
    }
}
