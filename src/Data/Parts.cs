/*
 * Holds part records and the request plumbing used to fetch them. Part keeps every attribute of a
 * component as a string, and FpxData is the JSON shape Newtonsoft binds through explicit key
 * names. CustomWebRequest builds each WebRequest with three authentication headers, reading the
 * session values from HttpConnection at the moment of creation. PriorityWrapper turns priority
 * strings into comparable values ranked by a fixed list.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;

namespace TELRERIX.Data
{
    /// <summary>
    /// Every attribute is a plain string with no JSON attributes, so any Newtonsoft binding goes by
    /// property name, including the lowercase id.
    /// </summary>
    class Part
    {
        public string PartNumber { get; set; }
        public string Type { get; set; }
        public string Data { get; set; }
        public string Symbol { get; set; }
        public string Footprint { get; set; }
        public string FootprintName { get; set; }
        public string Description { get; set; }
        public string LongDescription { get; set; }
        public string PhysicalDescription { get; set; }
        public string LogicalDescription { get; set; }
        public string CaseCode { get; set; }
        public string Manufacturer { get; set; }
        public string Datasheet { get; set; }
        public string ArtifactUrl { get; set; }
        public string PinNumbers { get; set; }
        public string MountingType { get; set; }
        public string Status { get; set; }
        public string PartStatus { get; set; }
        public string FootprintDate { get; set; }
        public string SymbolName { get; set; }
        public string PinQuality { get; set; }
        public string Comments { get; set; }
        public string StepFilename { get; set; }
        public string QualificationLevel { get; set; }
        public string Voltage { get; set; }
        public string Tolerance { get; set; }
        public string Value { get; set; }
        public string id { get; set; }
    }

    /// <summary>
    /// Implementing IWebRequestCreate lets an instance act as a request creator, and the explicit
    /// interface method routes to the same static Create.
    /// </summary>
    public class CustomWebRequest : IWebRequestCreate
    {
        private static string CADQID = "{00000000-0000-0000-0000-000000000000}";

        /// <summary>
        /// The session id and token are read from HttpConnection on each call, so a request created
        /// before the session changes keeps the old values.
        /// </summary>
        public static WebRequest Create(Uri uri)
        {
            var webReq = WebRequest.Create(uri);
            webReq.Headers["AUTHID"] = CADQID;
            webReq.Headers["AUTHSessionId"] = HttpConnection.SessionId;
            webReq.Headers["AUTHSessionToken"] = HttpConnection.Token;

            return webReq;
        }

        public static WebRequest Create(string url)
        {
            // A malformed string throws UriFormatException here, before any headers are set.
            return Create(new Uri(url));
        }

        WebRequest IWebRequestCreate.Create(Uri uri)
        {
            return Create(uri);
        }
    }

    /// <summary>
    /// Field names follow the service's snake_case JSON keys through JsonProperty; part_type
    /// arrives as a string, as Part.Type holds it.
    /// </summary>
    public class FpxData
    {
        [JsonProperty("part_type")]
        public string Type;

        [JsonProperty("data")]
        public string Data;

        [JsonProperty("footprint_name")]
        public string FootprintName;

        [JsonProperty("physical_description")]
        public string PhysicalDescription;

        [JsonProperty("case_code")]
        public string CaseCode;

        [JsonProperty("manufacturer")]
        public string Manufacturer;

        [JsonProperty("part_number")]
        public string PartNumber;

        [JsonProperty("logical_description")]
        public string LogicalDescription;

        [JsonProperty("datasheet")]
        public string Datasheet;

        [JsonProperty("footprint")]
        public string Footprint;

        [JsonProperty("schematic_symbol")]
        public string SchematicSymbol;

        [JsonProperty("pin_numbers")]
        public string PinNumbers;

        [JsonProperty("mounting_type")]
        public string MountingType;

        [JsonProperty("part_status")]
        public string PartStatus;

        [JsonProperty("footprint_date")]
        public string FootprintDate;

        [JsonProperty("symbol_name")]
        public string SymbolName;

        [JsonProperty("pin_quality")]
        public string PinQuality;

        [JsonProperty("comments")]
        public string Comments;

        [JsonProperty("step_filename")]
        public string StepFilename;

        [JsonProperty("qualification_level")]
        public string QualificationLevel;

        [JsonProperty("voltage")]
        public string Voltage;

        [JsonProperty("tolerance")]
        public string Tolerance;

        [JsonProperty("value")]
        public string Value;
    }

    public class PriorityWrapper : IComparable
    {
        private string _priority;

        /// <summary>
        /// Position sets rank: Showstopper has index 0 and Low has index 3, so comparing them gives
        /// 0.CompareTo(3), a negative result that puts Showstopper first in an ascending sort.
        /// </summary>
        string[] priorities = { "Showstopper", "High", "Normal", "Low" };

        public PriorityWrapper(string priority)
        {
            // An empty string is kept as is because Substring(0, 1) would throw on it, and it then
            // matches no entry in priorities.
            if (priority == "")
            {
                _priority = priority;
                return;
            }
            // Normalises casing so that input like "hIGH" becomes "High" and matches the list.
            _priority = priority.Substring(0, 1).ToUpper() + priority.Substring(1).ToLower();
        }

        /// <summary>
        /// Lets a plain string be used wherever a PriorityWrapper is expected, such as in an
        /// assignment.
        /// </summary>
        public static implicit operator PriorityWrapper(string priority)
        {
            return new PriorityWrapper(priority);
        }

        public int CompareTo(object obj)
        {
            PriorityWrapper other = obj as PriorityWrapper;
            // Anything other than a PriorityWrapper, or a value outside the list on either side,
            // compares as equal (0) rather than throwing.
            if (other == null)
                return 0;

            if (!this.priorities.Contains(other._priority))
                return 0;

            if (!this.priorities.Contains(_priority))
                return 0;


            return Array.IndexOf(priorities, _priority).CompareTo(Array.IndexOf(priorities, other._priority));
        }


        public override string ToString()
        {
            return _priority;
        }
    }
}
