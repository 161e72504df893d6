// Stand-in for the app-designer server: a plain ASP.NET Core app that answers only the
// api/integration routes the recommendation agents call, plus the SignalR hub at /hubs/integration.
namespace AppDesigner.StandIn
{
    public static class Program
    {
        public static void Main(string[] args) => StandInServer.Build(args).Run();
    }
}
