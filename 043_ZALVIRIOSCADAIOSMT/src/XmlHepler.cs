/*
 * Extension helpers that turn objects into indented XML strings with no declaration and no xsi/xsd
 * attributes, and turn XML strings, files, single named nodes or XElements back into objects.
 * Serializers with a custom root name are cached per type and root, because XmlSerializer reuses
 * generated code only for its plain constructors. String and file readers return null or default
 * on any failure, while the Serializer methods and XElement readers let exceptions propagate.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.SMT
{
    public static class XmlHepler
    {
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> RootSerializers =
            new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

        private static XmlSerializer GetRootSerializer(Type type, string root)
        {
            return RootSerializers.GetOrAdd(Tuple.Create(type, root),
                k => new XmlSerializer(k.Item1, new XmlRootAttribute(k.Item2)));
        }
        /// <summary>
        /// Serializes by the object's runtime type, not T, so a derived instance keeps its own
        /// members and root; a non-empty root renames the root element through the cached
        /// serializer. Throws NullReferenceException for null.
        /// </summary>
        public static string Serializer<T>(this T obj, string root = null)
        {
            if (obj == null) throw new NullReferenceException();

            var sb = new StringBuilder();
            var xsn = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace drops the xmlns:xsi and xmlns:xsd
            // attributes.
            xsn.Add(string.Empty, string.Empty);

            var serializer = new XmlSerializer(typeof(T));
            if (string.IsNullOrEmpty(root))
                serializer = new XmlSerializer(obj.GetType());
            else
                serializer = GetRootSerializer(obj.GetType(), root);

            // Writing into a StringBuilder yields a .NET string, so the Encoding setting does not
            // change the text, and the omitted declaration never states it.
            var writer = XmlWriter.Create(sb, new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "    ",
                NewLineChars = "\r\n"
            });
            try
            {
                serializer.Serialize(writer, obj, xsn);
                return sb.ToString();
            }
            finally
            {
                if (writer != null)
                    writer.Dispose();
            }
        }

        /// <summary>
        /// Returns null for empty input, a null type, or any exception during parsing, e.g. a root
        /// element whose name does not match the type's expected root.
        /// </summary>
        public static object Deserialize(this string xmlDocument, Type type, string root = null)
        {
            if (string.IsNullOrEmpty(xmlDocument)) return null;
            if (type == null) return null;

            using (var sr = new StringReader(xmlDocument))
            {
                try
                {
                    XmlSerializer serializer;
                    if (string.IsNullOrEmpty(root))
                        serializer = new XmlSerializer(type);
                    else
                        serializer = GetRootSerializer(type, root);

                    return serializer.Deserialize(sr);
                }
                catch (Exception)
                {
                }

                return null;
            }
        }

        /// <summary>
        /// A null result becomes default(T), so for a value type a failure and a genuine zero look
        /// the same.
        /// </summary>
        public static T Deserialize<T>(this string xmlDocument, string root = null)
        {
            var obj = Deserialize(xmlDocument, typeof(T), root);
            if (obj == null) return default;
            return (T) obj;
        }


        /// <summary>
        /// Passing UTF8 selects the Encoding overload below, since Encoding does not convert to the
        /// generic overload's string root.
        /// </summary>
        public static string Serializer(this object obj)
        {
            return Serializer(obj, Encoding.UTF8);
        }

        /// <summary>
        ///     生成的XML 没有xsi
        /// </summary>
        /// <param name="encoding"></param>
        public static string Serializer(this object obj, Encoding encoding = null)
        {
            var sb = new StringBuilder();
            var writer = XmlWriter.Create(sb, new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Encoding = encoding ?? Encoding.UTF8,
                Indent = true,
                IndentChars = "    ",
                NewLineChars = "\r\n"
            });
            var xsn = new XmlSerializerNamespaces();
            xsn.Add(string.Empty, string.Empty);
            var serializer = new XmlSerializer(obj.GetType());
            try
            {
                serializer.Serialize(writer, obj, xsn);
            }
            catch (InvalidOperationException)
            {
                throw;
            }

            return sb.ToString();
        }

        /// <summary>
        /// 将对象序列转成 System.Xml.Linq.XElement
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <param name="encoding"></param>
        public static XElement ToXElement(this object obj, Encoding encoding = null)
        {
            // The encoding only decides the bytes that XElement.Load decodes; the text itself
            // comes from the one-argument Serializer.
            encoding = encoding ?? Encoding.UTF8;
            return XElement.Load(new MemoryStream(encoding.GetBytes(Serializer(obj))));
        }

        /// <summary>
        ///     根据节点名 从Xml文件中逆序列化xml Node为T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlDocument"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static T NodeToObj<T>(this string xmlDocument, string nodeName = null)
        {
            // Without nodeName the whole text is deserialized as T. Otherwise the first descendant
            // with that unqualified name is cut out and deserialized. For '<A><Item>1</Item></A>'
            // and 'Item', '<Item>1</Item>' is parsed, so T's root must be named Item. A missing
            // node, empty input or bad XML throws inside the try and yields default.
            try
            {
                if (string.IsNullOrEmpty(xmlDocument))
                    throw new ArgumentNullException("xmlDocument || nodeName", "is null ");

                return string.IsNullOrEmpty(nodeName)
                    ? Deserialize<T>(xmlDocument.ToString())
                    : Deserialize<T>(XElement.Parse(xmlDocument)
                        .Descendants(nodeName).First().ToString());
            }
            catch (Exception)
            {
            }

            return default;
        }

        /// <summary>
        ///     根据节点名 从Xml文件中逆序列化xml Node为T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static T NodeToObjFromFile<T>(this string fileName, string nodeName)
        {
            // An empty name, a missing file or any read or parse failure yields default;
            // File.ReadAllText honours a byte order mark and otherwise reads UTF-8.
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    throw new ArgumentNullException("xmlDocument ", "is null ");
                if (!File.Exists(fileName))
                    throw new FileNotFoundException("", fileName);
                return NodeToObj<T>(File.ReadAllText(fileName), nodeName);
            }
            catch (Exception)
            {
            }

            return default;
        }

        /// <summary>
        ///     从 xml path 的xml中逆序列出一个对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xElement"></param>
        /// <returns></returns>
        public static T Deserialize<T>(this XElement xElement)
        {
            // Unlike the string overloads, nothing is caught here, and the element must carry T's
            // default root name.
            var serializer = new XmlSerializer(typeof(T));
            return (T) serializer.Deserialize(xElement.CreateReader());
        }

        /// <summary>
        /// A non-empty rootName replaces the root element name the serializer expects.
        /// </summary>
        public static object Deserialize(this XElement xElement, Type type, string rootName = null)
        {
            XmlSerializer serializer;
            if (string.IsNullOrEmpty(rootName))
                serializer = new XmlSerializer(type);
            else
                serializer = new XmlSerializer(type, new XmlRootAttribute(rootName));

            return serializer.Deserialize(xElement.CreateReader());
        }
    }
}
