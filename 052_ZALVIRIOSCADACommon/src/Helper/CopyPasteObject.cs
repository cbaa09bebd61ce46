/*
 * Moves a list of objects through the Windows clipboard as XML text prefixed with this class's
 * full name, so that a later paste can recognize and rebuild them. Copy keeps the non-null
 * serializable items, records their types in a static map shared by every instance, and places the
 * prefixed XML on the clipboard. Paste reads that text, strips the prefix and deserializes it with
 * the recorded types as known types. Cut data is cleared from the clipboard after one paste, and
 * so is content that lacks the prefix or cannot be read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.Common.Helper
{
    [Serializable]
    public class CopyPasteObject : IXmlSerializable
    {
        #region Constants

        /// <summary>
        /// Maps a full type name to its type; its values are passed to the serializer as known
        /// types so the untyped list entries can be written and read.
        /// </summary>
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        #endregion

        #region Fields and Properties

        private List<object> _copyPasteObjects;
        private static bool _isCutData;

        public bool IsCutData
        {
            get => _isCutData;
            set => _isCutData = value;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<object> CopyPasteObjects
        {
            // Created on first access, so callers never get null.
            get => _copyPasteObjects ?? (_copyPasteObjects = new List<object>());
            set => _copyPasteObjects = value;
        }

        #endregion

        #region Public Methods and Operators

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeCopyObjects()
        {
            if (CopyPasteObjects != null && CopyPasteObjects.Count > 0)
            {
                return true;
            }
            return false;
        }

        public void Copy(List<object> objs, bool isCut = false)
        {
            // A null or empty list leaves both the clipboard and the previous state unchanged.
            if (objs == null || objs.Count <= 0)
            {
                return;
            }

            CopyPasteObjects.Clear();
            // After this, the map holds only the types of the items being copied.
            Types.Clear();
            _isCutData = isCut;

            StringBuilder content = new StringBuilder();
            content.Append(typeof(CopyPasteObject).FullName);

            foreach (object obj in objs)
            {
                // Null and non-serializable items are dropped, so fewer objects than given may be
                // copied.
                if (obj != null && obj.GetType().IsSerializable)
                {

                    if (!Types.ContainsKey(obj.GetType().FullName))
                    {
                        Types.Add(obj.GetType().FullName, obj.GetType());
                    }
                    CopyPasteObjects.Add(obj);
                }
            }

            // Any exception from serialization or clipboard access is caught and ignored.
            try
            {
                // The format name joins this class name with the type of the first input item, for
                // example the class name followed by "System.String".
                DataFormat format =  DataFormats.GetDataFormat(typeof(CopyPasteObject).FullName+ objs[0].GetType().FullName);
                DataObject dataObj = new DataObject();

                content.Append(GenericSerializer.Serialize<CopyPasteObject>(this));
                dataObj.SetData(format.Name, content.ToString());
                // The text form is the one Paste reads back.
                dataObj.SetText(content.ToString());
                Clipboard.SetDataObject(dataObj);
            }
            catch
            {
            }
        }

        public List<object> Paste()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;

            
            if (data == null ) 
            {
                return new List<object>();
            }

            string content = data.GetText();

            // Text that does not start with the prefix is rejected, and the clipboard is cleared.
            if (string.IsNullOrEmpty(content) || !content.StartsWith(typeof(CopyPasteObject).FullName))
            {
                Clipboard.Clear();
                return new List<object>();
            }

            // Removing the prefix leaves only the XML produced by Copy.
            content = content.Replace(typeof(CopyPasteObject).FullName, "");

            try
            {
                CopyPasteObject obj = GenericSerializer.Deserialize<CopyPasteObject>(content, Types.Values.ToArray());
                // Cut data can be pasted only once.
                if (obj.IsCutData)
                {
                    Clipboard.Clear();
                }
                return obj.CopyPasteObjects;
            }
            catch (Exception)
            {
                Clipboard.Clear();
            }
            return new List<object>();
        }

        #endregion

        #region Implemented Interfaces

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement must be read before Read moves past the start element.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
            {
                return;
            }
            reader.MoveToContent();
            // The flag is read before the list, matching the order used in WriteXml.
            IsCutData = GenericSerializer.Deserialize<bool>(reader);
            CopyPasteObjects = GenericSerializer.Deserialize<List<object>>(reader, Types.Values.ToArray());
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            GenericSerializer.Serialize<bool>(IsCutData, writer);
            GenericSerializer.Serialize<List<object>>(CopyPasteObjects, writer, Types.Values.ToArray());
        }

        #endregion

        #endregion

        public CopyPasteObject()
        {
            GetTypes();
        }

        public void GetTypes()
        {
            // Registers concrete, non-generic, serializable types of this assembly that have a
            // parameterless constructor, skipping names already in the map.
            foreach (Type type in GetType().Assembly.GetTypes().Where(m=>m.IsSerializable && !m.IsAbstract && !m.IsInterface && !m.IsGenericType).Where(type =>
               type.GetConstructor(new System.Type[0]) != null && !Types.ContainsKey(type.FullName)))
            {
                Types.Add(type.FullName, type);
            }
        }
    }
}
