/*
 * Plain data holder with one public field and six auto-properties. No member has a JSON attribute,
 * so serializers match them by the member names as written.
 */
using System.Collections.Generic;

namespace TELRERIX.Data.Api
{
    public class RequestItem
    {
        public string Id;

        public string dbName { get; set; }

        public int required { get; set; }

        public List<string> values { get; set; }

        public string defaultValue { get; set; }

        public string friendlyName { get; set; }

        public string Value { get; set; }
    }
}
