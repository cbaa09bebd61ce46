/*
 * Wraps a Category for a selectable list. ID and Name pass through to a Category that the class
 * creates itself, and ToString shows the Name. The attribute list and the IsSelected flag are held
 * only by this wrapper.
 */
using ZALVIRIO.SCADA.IO.CNC.CNC840DA.Ae;


namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA
{
    public class CategoryObject
    {
        /// <summary>
        /// Holds AttributeObject wrappers. It stays null until it is assigned, so readers have to
        /// handle a null list.
        /// </summary>
        private AttributeObject[] m_AttributeList;
        private Category m_Category = new Category();
        private bool m_IsSelected;

        public CategoryObject()
        {
        }

        public int ID
        {
            get { return m_Category.ID; }
            set { m_Category.ID = value; }
        }

        public string Name
        {
            get { return m_Category.Name; }
            set { m_Category.Name = value; }
        }

        public AttributeObject[] AttributeList
        {
            get { return m_AttributeList; }
            set { m_AttributeList = value; }
        }

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
