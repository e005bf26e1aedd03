using TELRERIX.Data;
using TELRERIX.Data.Api;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

/// <summary>
///     Maintains connections for REST API calls.
/// </summary>
internal static class NetworkController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(LaunchController));

    /// <summary>
    /// Returns (success, message); the message is "pong" on success, otherwise a reason for
    /// display.
    /// </summary>
    public static (bool, string) PingApi()
    {
        Log.Debug("Querying the API.");

        try
        {
            // Network verification ping
            var response = RestEndpoints.Ping();

            Log.Debug("Converting Ping JSON response");
            var pingResult = JsonConvert.DeserializeObject<NetworkPing>(response);
            // The API counts as up only when Result is exactly "ok" and Message is exactly "pong".
            // An empty response, as from an unreachable service, deserialises to null.
            if (pingResult == null || pingResult.Result == string.Empty || pingResult.Result != "ok")
                return (false, "The Rest API service is not responding.");
            if (pingResult.Message != "pong")
                return (false, $"Unexpected message received. [{pingResult.Result}] -> '{pingResult.Message}'.");
            Log.Debug($"Received: [{pingResult.Result}] -> '{pingResult.Message}'.");

            Log.Info("REST API is available");
            return (true, pingResult.Message);
        }
        catch (JsonException ex)
        {
            Log.Error($"Failed to parse the JSON response: {ex.Message}.");
        }

        return (false, "Unable to parse Ping API response");
    }
}
