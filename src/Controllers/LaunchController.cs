/*
 * Checks that the REST API host can be reached and reads the API version. CheckRestServices pings
 * RestConfig.TelrerixApiHostname first and only then calls NetworkController.PingApi, returning
 * that result as it is. Failures during the check come back as false with a message instead of as
 * exceptions.
 */
using System;
using System.Data;
using System.Net.NetworkInformation;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

internal class LaunchController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(LaunchController));

    private const int PingWaitTimeout = 1000;

    private const long PingHighResponseTime = 200;

    public static (bool, string) CheckRestServices()
    {
        // Simple method to check the API status
        Log.Info("Verifying Rest API is reachable at: " + RestConfig.TelrerixApiHostname);

        try
        {
            // If the host does not answer the ping, the failure message is returned without trying
            // the API call.
            if (!NetworkPing())
            {
                Log.Error("The Rest API host server is not responding.");
                return (false, $"The Rest API host server is not responding.");
            }

            return NetworkController.PingApi();

        }
        catch (Exception exc)
        {
            // Exceptions other than PingException from NetworkPing, and any exception from
            // PingApi, end up here and produce the generic "unavailable" result.
            Log.ErrorFormat("Error encountered while polling REST service. Error message is: " + exc.Message);
        }

        Log.Debug("REST API error");
        return (false,"The API server is unavailable.");
    }

    public static void GetApiVersion()
    {
        // Returns nothing. A null response throws DataException, and text that does not
        // deserialize into ApiVersion makes JsonConvert throw, so callers learn of a failure only
        // through an exception.
        JsonConvert.DeserializeObject(RestEndpoints.GetApiVersion() ?? throw new DataException("Api version unavailable"), typeof(ApiVersion));
    }

    /// <summary>
    /// Pings the REST API host.
    /// </summary>
    /// <returns>true if the host answered the ping.</returns>
    private static bool NetworkPing()
    {
        try
        {
            using Ping pingSender = new();

            Log.Debug($"Pinging API at {RestConfig.TelrerixApiHostname}");
            // Waits up to PingWaitTimeout, 1000 ms, for a reply.
            var reply = pingSender.Send(RestConfig.TelrerixApiHostname, PingWaitTimeout);
            if (reply == null)
            {
                Log.Error("API ping failed. No value returned from Send()");
                return false;
            }

            // Any status other than Success, such as a timeout, falls through to return false.
            if (reply.Status == IPStatus.Success)
            {
                Log.Debug($"API ping status: {reply.Status}");
                Log.Debug($@"The Rest API ping time is {reply.RoundtripTime} ms.");
                // A round trip over 200 ms, for example 350 ms, is logged but still returns true.
                if (reply.RoundtripTime > PingHighResponseTime)
                {
                    Log.Info($"Network response time is high: {reply.RoundtripTime} milliseconds.");
                }
                return true;
            }
        }
        catch (PingException pe)
        {
            Log.Debug("A Ping exception hash detected.");

            Log.Debug("Exception message: " + pe.Message);
            if (pe.InnerException != null)
            {
                Log.Debug("Inner exception message: " + pe.InnerException.Message);
            }
        }

        return false;
    }
}
