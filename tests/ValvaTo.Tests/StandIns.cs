using System;
using ApiServer;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    /// <summary>
    /// The web API stand-in, started once for the run on a free loopback port. AppService points at it before
    /// WebApiHelper is first built, since WebApiHelper reads the addresses once.
    /// </summary>
    public static class StandIns
    {
        private static readonly Lazy<ApiStandIn> api = new Lazy<ApiStandIn>(() =>
        {
            var server = new ApiStandIn();
            AppService.Instance.ApiServerUrl = AppService.Instance.ApiEvritraUrl = server.Start();
            return server;
        });

        public static ApiStandIn Api => api.Value;
    }

    /// <summary>
    /// Tests that share the program's state (the signed-in user, the settings and state files) run one at a time.
    /// </summary>
    [CollectionDefinition("App state", DisableParallelization = true)]
    public class AppStateCollection
    {
    }
}
