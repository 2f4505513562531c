// Stand-in for Prism.Forms: the XAML namespace "http://prismlibrary.com" that the app's XAML uses for
// Prism's behaviors (and view-model locator).
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
