// Stand-in for WPF's Window type in the Linux test host, where WPF does not exist. ServiceSystem's static
// initializer names the Window type (its mainView field), and every web API call reads ServiceSystem for its
// envelope, so without this type those calls cannot run in the test host. No window is ever made here.
namespace System.Windows
{
    public class Window
    {
    }
}
