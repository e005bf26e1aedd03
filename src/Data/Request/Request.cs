using TELRERIX.Data.Api;
using TELRERIX.Models;
using TELRERIX.Controllers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System.Web;
using TELRERIX.Utilities;

namespace TELRERIX.Data.Request
{
    /// <summary>
    /// The RequestPriority class deals with the requests priorities and provides methods to convert
    /// the priorities into text or to convert a string with the priority name into a number value to
    /// determine sort order.
    /// </summary>
    public class RequestPriority
    {
        /// <summary>
        /// The Priority Level Enum is a template to show the priorities and handle setting the priority to
        /// one of the priority level types.
        /// </summary>
        public enum PriorityLevel
        {
            /// <summary>
            /// Numbering starts at 1 to match the OrderPriority sort values. Unknown (5) has no
            /// text entry.
            /// </summary>
            Showstopper = 1,
            High,
            Normal,
            Low,
            Unknown
        }

        /// <summary>
        /// Index i holds the name of enum value i + 1, so Showstopper (1) maps to index 0.
        /// </summary>
        private static readonly string[] PriorityText = { "Showstopper", "High", "Normal", "Low" };

        /// <summary>
        /// Structure to provide an order priority for priority by their level number.
        /// </summary>
        public readonly Dictionary<string, int> OrderPriority = new Dictionary<string, int>
        {
            { PriorityText[0], 1 },
            { PriorityText[1], 2 },
            { PriorityText[2], 3 },
            { PriorityText[3], 4 }
        };

        /// <summary>
        /// Sets the priority level for the request.
        /// </summary>
        public PriorityLevel Priority { get; set; }

        /// <summary>
        /// Overridden method to perform in-place string conversion of the priority type number to a string value.
        /// </summary>
        /// <returns>The priority level in string format.</returns>
        public override string ToString()
        {
            // Throws IndexOutOfRangeException for Unknown, which would need index 4, and for an
            // unset Priority of 0, which would need index -1.
            return PriorityText[(int)Priority - 1];
        }

        /// <summary>
        /// Converts a priority level enum to a string value corresponding its level.
        /// </summary>
        /// <param name="level">The priority enumeration for a request.</param>
        /// <returns>String representing a priority level.</returns>
        public string ToString(PriorityLevel level)
        {
            return PriorityText[(int) level - 1];
        }

        /// <summary>
        /// Converts a string based priority level to an enum priority level type.
        /// </summary>
        /// <param name="text">The string representing the current priority level being assigned on the row.</param>
        /// <returns>The priority level enum.</returns>
        public PriorityLevel ToLevel(string text)
        {
            var i = 0;
            foreach (var s in PriorityText)
            {
                // Names are compared after converting both to upper case, so "high" matches
                // "High". A null text throws.
                if (s.ToUpper().Equals(text.ToUpper()))
                    return GetPriorityLevelEnum(i);
                i++;
            }

            // Text that matches no name gives Normal, not Unknown.
            return PriorityLevel.Normal;
        }

        /// <summary>
        /// Turns a zero-based PriorityText index back into the enum value.
        /// </summary>
        private PriorityLevel GetPriorityLevelEnum(int index)
        {
            switch (index)
            {
                case 0: return PriorityLevel.Showstopper;
                case 1: return PriorityLevel.High;
                case 2: return PriorityLevel.Normal;
                case 3: return PriorityLevel.Low;
                default: return PriorityLevel.Unknown;
            }
        }
    }

    /// <summary>
    /// Represents a request status code together with its display text and sort order.
    /// </summary>
    public class RequestStatusCode
    {
        public RequestStatusCode(int code, string title, int order)
        {
            Code = code;
            CodeText = title;
            SortOrder = order;
        }

        public int Code { get; set; }
        public string CodeText { get; set; }
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// Holds the schematic and footprint work state of one part request, loaded from
    /// GetPartStatusDetails when the object is constructed.
    /// </summary>
    public class LibrarianState
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LibrarianState));

        // DataGridView column index values. These correspond to the Part Request
        // UI row fields. Unfortunately, I could not find a cleaner way to handle the
        // table data in a more organized fashion (i.e. more classes and less static values).

        private const int RequestIdCol = 0;
        /// <summary>
        /// These indexes have to match the column order of the Part Request grid.
        /// </summary>
        private const int SchematicRequiredCol = 5;
        private const int SchematicStatusCol = 7;
        private const int SchematicLibrarianCol = 8;
        private const int FootprintRequiredCol = 11;
        private const int FootprintStatusCol = 13;
        private const int FootprintLibrarianCol = 14;
        private const int DatasheetCol = 21;

        public int RequestId { get; }
        public bool SchematicRequired { get; }
        public int SchematicStatus { get; }
        public string SchematicDesigner { get; }
        public bool FootprintRequired { get; }
        public int FootprintStatus { get; }
        public string FootprintDesigner { get; }

        /// <summary>
        /// Initializes a new instance of a LibrarianState object which records and controls the current work
        /// status for a given part request.
        /// </summary>
        /// <param name="requestId">The id of the part request to load the state for.</param>
        public LibrarianState(int requestId)
        {
            if(Log.IsDebugEnabled)
            {
                Log.Debug($"Initializing PartRequestLibrarianState object from request id {requestId}.");
            }

			// RequestId stays 0 unless the status call succeeds, so callers can check for 0 to
			// detect a failed load.
			RequestId = 0;

            try
            {
                var state = RestEndpoints.GetPartStatusDetails(requestId);

                if (state == null)
                {
                    Log.Warn($"Unable to parse GetPartStatusDetails endpoint data for request '{requestId}'.");
                    return;
                }

                if (state.Status != "ok")
                {
                    Log.Warn($"API reported an error while calling GetPartStatusDetails with request '{requestId}'.");
                    return;
                }

                RequestId = requestId;
                Datasheet = state.Datasheet;

                // If a component type appears more than once, the last entry of that type wins.
                foreach (ComponentStatus component in state.Components)
                {
                    switch (component.Type)
                    {
                        case ComponentType.Schematic:
                            {
                                SchematicRequired = component.Required;
                                SchematicStatus = component.State;
                                SchematicDesigner = component.Librarian;
                                SchematicReleaseFile = component.File;
                                break;
                            }
                        case ComponentType.Footprint:
                            {
                                FootprintRequired = component.Required;
                                FootprintStatus = component.State;
                                FootprintDesigner = component.Librarian;
                                FootprintReleaseFile = component.File;
                                break;
                            }
                            default:
                            {
                                Log.Error("API returned an unknown component type.");
                                break;
                            }
                    }
                }
            }
            catch (HttpException ex)
            {
                Log.Warn($"Error encountered while accessing the GetPartStatusDetails API for request '{requestId}'.");
                Log.Warn(ex.Message);
            }
        }

        public string FootprintReleaseFile { get; set; }
        public string SchematicReleaseFile { get; set; }
        public string Datasheet { get; }

        public static int GetFootprintStatus(DataGridViewRow row)
        {
            // Throws if the status cell's Value is null. The display text is mapped back to its
            // numeric code.
            return RequestStatusCodes.GetKeyFromValue(row.Cells[FootprintStatusCol].Value.ToString());
        }

        public static int GetSchematicStatus(DataGridViewRow row)
        {
            return RequestStatusCodes.GetKeyFromValue(row.Cells[SchematicStatusCol].Value.ToString());
        }

        public bool IsFootprintCheckedOut()
        {
            // A part under QC review counts as checked out, the same as an explicit checkout.
            return FootprintStatus == RequestStatusCodes.StatusCheckedOut || FootprintStatus == RequestStatusCodes.StatusQcReviewing;
        }

        public bool IsSchematicCheckedOut()
        {
            return SchematicStatus == RequestStatusCodes.StatusCheckedOut || SchematicStatus == RequestStatusCodes.StatusQcReviewing;
        }
    }
}
