/*
 * Converts company records between the string dictionaries of RestEndpoints and Company objects.
 * Each record's rowID, companyName and showInList keys are read, and a non-zero showInList means
 * active. Updates send the name and the active flag back as a JSON object.
 */
using System.Collections.Generic;
using TELRERIX.Data;
using System.Linq;
using log4net;
using Newtonsoft.Json;
using System.Reflection;
using TELRERIX.Profile;

namespace TELRERIX.Controllers
{
    internal class FormCompaniesAdminController
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public static List<Company> GetActiveCompanyList()
        {
            var companies = RestEndpoints.GetActiveCompanies();
            // A missing key or non-numeric number text throws and fails the whole list. A
            // showInList of "2" still counts as active.
            return companies.Select(item => new Company()
            {
                Id = int.Parse(item["rowID"]),
                Name = item["companyName"],
                Active = int.Parse(item["showInList"]) != 0
            }).ToList();
        }

        public static List<Company> GetAllCompaniesList()
        {
            var companies = RestEndpoints.GetAllCompanies();
            return companies.Select(item => new Company()
            {
                Id = int.Parse(item["rowID"]),
                Name = item["companyName"],
                Active = int.Parse(item["showInList"]) != 0
            }).ToList();
        }

        public static bool UpdateCompanyDetails(Company company)
        {
            var data = new Dictionary<string, string>()
            {
                {"companyName", company.Name },
                {"showInList", company.Active ? "1" : "0" }
            };

            var payload = JsonConvert.SerializeObject(data);
            // The update counts as successful only when the endpoint returns an empty string.
            return (RestEndpoints.UpdateCompanyDetails(company.Id, payload) == string.Empty);
        }

        public static List<Dictionary<string, string>> AddCompany(string company, bool active)
        {
            return RestEndpoints.AddCompany(company, active);
        }

        public static void DeleteCompanyById(int companyId)
        {
            RestEndpoints.DeleteCompanyById(companyId);
        }

        public static Company Find(string companyName)
        {
            // Searches only active companies, fetched afresh on every call, and matches names
            // ignoring case. Returns null when none matches.
            return GetActiveCompanyList().FirstOrDefault(x => string.Equals(x.Name, companyName, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
