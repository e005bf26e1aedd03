using Newtonsoft.Json;

namespace TELRERIX.Configuration;

/// <summary>
///     Handles the options used at load time for various modules.
/// </summary>
internal class StartOptions
{
    /// <summary>
    /// Holds no state.
    /// </summary>
    public StartOptions()
    {
        
    }
}
