/*
 * Converts objects to and from XML with XmlSerializer: as strings, through an XmlWriter or
 * XmlReader, or as files. Each pair of overloads differs only in whether extraTypes is passed to
 * the XmlSerializer constructor; these are extra types the serializer must know, such as derived
 * types of members. The file methods build on the writer and reader ones. SaveAs prepares the
 * folder and an XmlWriter and then calls Serialize, and Open creates an XmlReader and then calls
 * Deserialize. Errors from XmlSerializer, such as a type it cannot map or malformed XML, reach the
 * caller; only missing input becomes default(T).
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// XML序列化
    /// </summary>
    public class GenericSerializer
    {
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <returns></returns>
        public static string Serialize<T>(T obj)
        {
            StringWriter sw = null;
            try
            {
                // The serializer is built for the declared T, not the runtime type of obj, so a
                // derived instance needs its type in extraTypes or it throws.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // StringWriter reports UTF-16, so the XML declaration in the returned string names
                // utf-16, whatever encoding the text is later stored in.
                sw = new StringWriter();
                serializer.Serialize(sw, obj);
                sw.Flush();
                return sw.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // sw is still null if the XmlSerializer constructor throws, hence the check before
                // closing.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// 序列化对象（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="extraTypes">包含类型</param>
        /// <returns></returns>
        public static string Serialize<T>(T obj, Type[] extraTypes)
        {
            StringWriter sw = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
                sw = new StringWriter();
                serializer.Serialize(sw, obj);
                sw.Flush();
                return sw.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="writer">Xml输出</param>
        public static void Serialize<T>(T obj, XmlWriter writer)
        {
            // The caller owns writer, which is neither flushed nor closed here.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(writer, obj);
        }

        /// <summary>
        /// 序列化（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="writer">Xml输出</param>
        /// <returns></returns>
        public static void Serialize<T>(T obj, XmlWriter writer, Type[] extraTypes)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
            serializer.Serialize(writer, obj);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="reader">Xml读取映射</param>
        /// <returns></returns>
        public static T Deserialize<T>(XmlReader reader)
        {
            // Reading starts from the reader's current position, and the root element there must
            // match T's XML root name or the serializer throws.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// 反序列化（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="reader">Xml读取映射</param>
        /// <param name="extraTypes">包含类型</param>
        /// <returns></returns>
        public static T Deserialize<T>(XmlReader reader, Type[] extraTypes)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xml">Xml</param>
        /// <returns></returns>
        public static T Deserialize<T>(string xml)
        {
            // Null or empty text returns default(T) without building a serializer, while
            // whitespace-only text still goes to Deserialize.
            if (xml == null || xml == string.Empty)
                return default(T);

            StringReader sr = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                sr = new StringReader(xml);
                return (T)serializer.Deserialize(sr);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// 反序列化（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xml">Xml</param>
        /// <param name="extraTypes">包含类型</param>
        /// <returns></returns>
        public static T Deserialize<T>(string xml, Type[] extraTypes)
        {
            // Same null-or-empty shortcut as the overload without extraTypes.
            if (string.IsNullOrEmpty(xml))
                return default(T);
            StringReader sr = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
                sr = new StringReader(xml);
                return (T)serializer.Deserialize(sr);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// 保存到XML文件（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="fileName">文件名</param>
        /// <param name="encoding">编码类型</param>
        /// <param name="extraTypes">包含类</param>
        public static void SaveAs<T>(T obj, string fileName, Encoding encoding, Type[] extraTypes)
        {
            // The existing file is removed before serializing, so its old content is gone even if
            // serialization then fails.
            if (File.Exists(fileName))
                File.Delete(fileName);

            // GetFullPath resolves a relative fileName against the working directory, so a bare
            // file name still yields a folder to check or create.
            DirectoryInfo folder = new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            if (!folder.Exists)
                folder.Create();

            XmlDocument doc = new XmlDocument();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.Encoding = encoding;
            // CloseOutput makes disposing xw also close the file stream that XmlWriter.Create
            // opened.
            xmlSettings.CloseOutput = true;
            // Turns off the writer's character checking, so text with characters outside the XML
            // range does not make it throw.
            xmlSettings.CheckCharacters = false;
            using (XmlWriter xw = XmlWriter.Create(fileName, xmlSettings))
            {
                {
                    // A null extraTypes selects the plain serializer, while an empty array goes to
                    // the extraTypes overload.
                    if (extraTypes != null)
                    {
                        Serialize<T>(obj, xw, extraTypes);
                    }
                    else
                    {
                        Serialize<T>(obj, xw);
                    }
                    xw.Flush();
                    doc.Save(xw);
                }
            }
        }

        /// <summary>
        /// 保存到XML文件（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="fileName">文件名</param>
        public static void SaveAs<T>(T obj, string fileName, Type[] extraTypes)
        {
            // Same as the full overload, using UTF-8 as the encoding.
            SaveAs<T>(obj, fileName, Encoding.UTF8, extraTypes);
        }

        /// <summary>
        /// 保存到XML文件
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="fileName">文件名</param>
        /// <param name="encoding">编码类型</param>

        public static void SaveAs<T>(T obj, string fileName, Encoding encoding)
        {
            // Passes null for extraTypes, so the plain serializer is used.
            SaveAs<T>(obj, fileName, encoding, null);
        }

        /// <summary>
        /// 保存到XML文件
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象实例</param>
        /// <param name="fileName">文件名</param>
        public static void SaveAs<T>(T obj, string fileName)
        {
            // Shortest form: UTF-8 and no extra types.
            SaveAs<T>(obj, fileName, Encoding.UTF8);
        }

        /// <summary>
        /// 打开XML文件（注意：所包含的类必须设置可序列化）
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="fileName">文件名</param>
        /// <param name="extraTypes">包含类</param>
        /// <returns></returns>
        public static T Open<T>(string fileName, Type[] extraTypes)
        {

            T result;
            result = default(T);
            // A missing file returns default(T) rather than throwing.
            if (File.Exists(fileName))
            {
                XmlReaderSettings xmlSetting = new XmlReaderSettings();
                xmlSetting.CloseInput = true;
                // Character checking is off on the reader as well, matching the writer settings
                // SaveAs uses.
                xmlSetting.CheckCharacters = false;
                using (XmlReader txtReader = XmlReader.Create(fileName, xmlSetting))
                {
                    txtReader.ReadOuterXml();
                    if (extraTypes != null)
                    {
                        // Deserialize receives the reader in whatever position ReadOuterXml left
                        // it.
                        result = Deserialize<T>(txtReader, extraTypes);
                    }
                    else
                    {
                        result = Deserialize<T>(txtReader);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 打开XML文件
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static T Open<T>(string fileName)
        {
            // Opens with no extra types, so the plain serializer is used.
            return Open<T>(fileName, null);
        }
    }
}
