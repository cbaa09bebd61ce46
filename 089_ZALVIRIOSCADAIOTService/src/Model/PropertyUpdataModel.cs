/*
 * Names an entity by id, name and friendly name, with a property list that starts empty.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class PropertyUpdataModel
    {

        public string Id { get; set; }

        public string Name { get; set; }

        public string FriendlyName { get; set; }

        public List<PropertyModel> Properties { get; set; }= new List<PropertyModel>();
    }
}
