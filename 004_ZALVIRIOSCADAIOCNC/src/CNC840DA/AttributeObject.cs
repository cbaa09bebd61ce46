/*
 * Wraps an Ae.Attribute for a selectable list. ID, Name and DataType read and write straight
 * through to the wrapped attribute, and ToString shows its Name. IsSelected is a flag that only
 * this wrapper holds.
 */
using ZALVIRIO.SCADA.IO.CNC.CNC840DA.Ae;
using System;


namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA
{
    public class AttributeObject
    {
        private bool m_IsSelected;
        /// <summary>
        /// The field starts with a new Ae.Attribute, so an object made with the parameterless
        /// constructor still has something to forward to. The other constructor replaces it with
        /// the caller's instance.
        /// </summary>
        private Ae.Attribute m_Attribute = new Ae.Attribute();

        public AttributeObject(Ae.Attribute attribute)
        {
            m_Attribute = attribute;
        }
        public AttributeObject()
        {
        }

        public int ID
        {
            get { return m_Attribute.ID; }
            set { m_Attribute.ID = value; }
        }

        public string Name
        {
            get { return m_Attribute.Name; }
            set { m_Attribute.Name = value; }
        }

        public Type DataType
        {
            get { return m_Attribute.DataType; }
            set { m_Attribute.DataType = value; }
        }

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        public override string ToString()
        {
            return m_Attribute.Name;
        }
    }
}
