// Stand-in for Xamarin.Forms: the elements, page and application that DraviTor uses.
// The device's answers (an opened URI, an alert) are written to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Element
    {
        readonly Dictionary<PropertyInfo, string> bindings = new Dictionary<PropertyInfo, string>();
        object bindingContext;

        public object BindingContext
        {
            get { return bindingContext; }
            set
            {
                bindingContext = value;
                foreach (var binding in bindings)
                {
                    binding.Key.SetValue(this, Resolve(value, binding.Value));
                }
                OnBindingContextChanged();
            }
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        // {Binding A.B}: the path is read on the BindingContext
        internal void SetBinding(PropertyInfo property, string path)
        {
            bindings[property] = path;
        }

        static object Resolve(object source, string path)
        {
            foreach (var name in path.Split('.'))
            {
                source = source?.GetType().GetProperty(name)?.GetValue(source);
            }
            return source;
        }
    }

    public class View : Element
    {
        public bool IsVisible { get; set; } = true;
    }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class ImageButton : View
    {
        public ImageSource Source { get; set; }

        public event EventHandler Clicked;

        // a tap on the button
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class WebView : View
    {
    }

    public class HtmlWebViewSource : Element
    {
        public string Html { get; set; }
    }

    public class ProgressBar : View
    {
    }

    public class ImageSource
    {
        public string File { get; private set; }

        public Func<Stream> Stream { get; private set; }

        public static ImageSource FromFile(string file)
        {
            return new ImageSource { File = file };
        }

        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new ImageSource { Stream = stream };
        }
    }

    public class Page : Element
    {
        public string Title { get; set; }

        // the elements built from the page's XAML, in order
        public List<Element> Children { get; } = new List<Element>();

        protected override void OnBindingContextChanged()
        {
            foreach (var child in Children)
            {
                child.BindingContext = BindingContext;
            }
        }

        // the elements named by x:Name
        internal Dictionary<string, Element> Names { get; } = new Dictionary<string, Element>();

        /// <summary>
        /// An unregistered name throws KeyNotFoundException here, whereas Xamarin.Forms gives null
        /// for a name it does not know.
        /// </summary>
        protected T FindByName<T>(string name) where T : Element
        {
            return (T)Names[name];
        }

        /// <summary>
        /// Nothing is shown and no one dismisses it: the text goes to standard output and the
        /// returned task is already complete, unlike Xamarin.Forms, whose task ends when the user
        /// closes the alert.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine("Alerte : " + title + " - " + message);
            return Task.CompletedTask;
        }
    }

    public class ContentPage : Page
    {
    }

    public class Application
    {
        public Page MainPage { get; set; }
    }

    public static class Device
    {
        /// <summary>
        /// Nothing is opened here, unlike Xamarin.Forms; the URI is only printed, which the tests
        /// read back.
        /// </summary>
        public static void OpenUri(Uri uri)
        {
            Console.WriteLine("Ouvre : " + uri.OriginalString);
        }
    }
}
