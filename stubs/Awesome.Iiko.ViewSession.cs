// A plain stand-in for the view library that hosts the plugin's windows on the terminal; it can't
// be had here and shows nothing.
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
