// Stand-in for Neodynamic's ImageDraw SDK (commercial image composer, not served): the stand-in's own XML template
// format. Each element or action is a node named by its type (in this namespace), its public read/write properties are
// attributes, and an element's actions sit in an <Actions> child:
//   <ImageDraw Dpi="96" ColorDepth="Depth24" ImageFormat="PNG">
//     <Canvas AutoSize="False" Width="1280" Height="720"><Fill BackgroundColor="Black" /></Canvas>
//     <Elements>
//       <ImageElement Name="Cover" X="40" Y="40" Source="File" SourceFile="%PATH%\cover.png">
//         <Actions><Resize Width="300" Height="450" LockAspectRatio="None" InterpolationMode="HighQualityBicubic" /></Actions>
//       </ImageElement>
//       <TextElement Name="Title" X="380" Y="40" Text="%TITLE%" Font="Arial;24;Bold;Point" ForeColor="White" Width="0" Height="0" Alignment="Near" LineAlignment="Near" />
//     </Elements>
//     <Actions>...</Actions>
//   </ImageDraw>
// Colours are a colour name or #AARRGGBB; fonts are "family;size;style;unit"; numbers use the invariant culture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Neodynamic.SDK
{
    internal static class XmlTemplate
    {
        public static XmlElement WriteElement(XmlDocument doc, Element element)
        {
            XmlElement node = doc.CreateElement(element.GetType().Name);
            WriteProperties(node, element);
            if (element.Actions.Count > 0)
                node.AppendChild(element.Actions.ToXml(doc));
            return node;
        }

        public static Element ReadElement(XmlElement node)
        {
            Element element = ReadObject<Element>(node);
            XmlElement actions = node["Actions"];
            if (actions != null)
                element.Actions.LoadXml(actions);
            return element;
        }

        /// <summary>
        /// Creates the type in this namespace named by the node and sets its properties from the attributes.
        /// </summary>
        public static T ReadObject<T>(XmlElement node) where T : class
        {
            Type type = typeof(T).Assembly.GetType(typeof(T).Namespace + "." + node.Name);
            if (type == null || type.IsAbstract || !typeof(T).IsAssignableFrom(type))
                throw new XmlException("Unknown " + typeof(T).Name + " type: " + node.Name);
            T item = (T)Activator.CreateInstance(type);
            ReadProperties(node, item);
            return item;
        }

        public static void WriteProperties(XmlElement node, object item)
        {
            foreach (PropertyInfo property in Properties(item.GetType()))
            {
                if (property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                    continue;
                object value = property.GetValue(item, null);
                if (value != null)
                    node.SetAttribute(property.Name, ToText(value));
            }
        }

        public static void ReadProperties(XmlElement node, object item)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                PropertyInfo property = item.GetType().GetProperty(attribute.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || property.GetSetMethod() == null)
                    throw new XmlException("Unknown property " + attribute.Name + " of " + node.Name);
                try
                {
                    property.SetValue(item, FromText(attribute.Value, property.PropertyType), null);
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException || ex is IndexOutOfRangeException)
                {
                    throw new XmlException("Bad value of " + node.Name + "." + attribute.Name + ": " + attribute.Value, ex);
                }
            }
        }

        /// <summary>
        /// The public instance properties, those of the base types first (so Name, X, Y lead).
        /// </summary>
        private static List<PropertyInfo> Properties(Type type)
        {
            List<PropertyInfo> properties = type.BaseType == null ? new List<PropertyInfo>() : Properties(type.BaseType);
            properties.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            return properties;
        }

        private static string ToText(object value)
        {
            if (value is Color)
            {
                Color color = (Color)value;
                return color.IsNamedColor ? color.Name : "#" + color.ToArgb().ToString("X8");
            }
            if (value is Font)
            {
                Font font = (Font)value;
                return font.Name + ";" + font.Size.ToString(CultureInfo.InvariantCulture) + ";" + font.Style + ";" + font.Unit;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(Color))
            {
                if (text.StartsWith("#"))
                    return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                return Color.FromName(text);
            }
            if (type == typeof(Font))
            {
                string[] parts = text.Split(';');
                return new Font(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture),
                                (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]), (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), parts[3]));
            }
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
