// Stand-in for Xamarin.Forms' XAML loader: builds the stand-in's elements from a page's embedded .xaml.
// Layouts, resources and property elements are walked through; only Text, Source, Html, Title and Clicked are set.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        /// <summary>
        /// Every recognised element anywhere in the XAML is added flat to page.Children in document
        /// order, with no nesting. Xamarin.Forms instead builds the layout tree.
        /// </summary>
        public static void LoadFromXaml(this Page page, Type callingType)
        {
            var assembly = callingType.Assembly;
            var resource = assembly.GetManifestResourceNames().First(n => n.EndsWith("." + callingType.Name + ".xaml"));
            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                var root = XElement.Load(stream);
                Apply(page, root, page);
                foreach (var node in root.Descendants())
                {
                    var type = typeof(Element).Assembly.GetType("Xamarin.Forms." + node.Name.LocalName);
                    if (type == null || !typeof(Element).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    var element = (Element)Activator.CreateInstance(type);
                    Apply(element, node, page);
                    page.Children.Add(element);
                    var name = node.Attribute(X + "Name");
                    if (name != null)
                    {
                        page.Names[name.Value] = element;
                    }
                }
            }
        }

        static void Apply(Element element, XElement node, Page page)
        {
            var type = element.GetType();
            foreach (var attribute in node.Attributes())
            {
                var value = attribute.Value;
                var clicked = type.GetEvent(attribute.Name.LocalName);
                var property = type.GetProperty(attribute.Name.LocalName);
                if (clicked != null)
                {
                    var handler = page.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    clicked.AddEventHandler(element, Delegate.CreateDelegate(clicked.EventHandlerType, page, handler));
                }
                else if (property != null && value.StartsWith("{Binding "))
                {
                    // "{Binding " is 9 characters, so only a bare path is kept; options such as
                    // Mode or Converter, which Xamarin.Forms parses, would stay in the path
                    // string.
                    element.SetBinding(property, value.Substring(9).TrimEnd('}').Trim());
                }
                else if (property?.PropertyType == typeof(string))
                {
                    property.SetValue(element, value);
                }
                else if (property?.PropertyType == typeof(ImageSource))
                {
                    property.SetValue(element, ImageSource.FromFile(value));
                }
            }
        }
    }
}
