// Stand-in for the app's web API and the ad partner's bid server: starts ApiStandIn on the address given with --urls.
namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            new ApiStandIn(args).Run();
        }
    }
}
