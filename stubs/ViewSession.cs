// Stand-in for the outside view library that opens the plugin's UI session inside the host.
// Nothing in this project shows a view, so it does nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
