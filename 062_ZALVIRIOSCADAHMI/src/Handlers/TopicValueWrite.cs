/*
 * Applies a write request to a project object found by name. With no property name, the value goes
 * to the object as a tag value; with one, it goes to that named property. The reply echoes the
 * request Id and Method and reports whether anything was written.
 */
using System;
using ZALVIRIO.SCADA.HMI.Model;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.HMI.Handlers
{
    public class TopicValueWrite
    {
        private readonly IProject _project;

        public TopicValueWrite(IProject project)
        {
            _project = project;
        }

        public ResponseWrite WriteTopicValue(WriteTopicValue writeTopicValue)
        {
            // Desc carries the request's method name back to the caller.
            ResponseWrite response = new ResponseWrite() { Id = writeTopicValue.Id, Desc = writeTopicValue.Method };
            bool written = false;

            // An empty or whitespace Property selects a tag write; an object that is not an ITag,
            // or a name that is not found, leaves written false.
            if (string.IsNullOrWhiteSpace(writeTopicValue.Property))
            {
                if(_project.Objects.TryGetValue(writeTopicValue.Name, out ZALVIRIO.SCADA.Common.Object.IBaseObject baseObj))
                {
                    if (baseObj is ITag tagObj)//write tag value
                    {
                        tagObj.Value = writeTopicValue.Value;
                        written = true;
                    }
                }
            }
            else //write object property
            {
                if(_project.Objects.TryGetValue(writeTopicValue.Name, out ZALVIRIO.SCADA.Common.Object.IBaseObject device))
                {
                    // Success here is whatever SetPropertyValue returns for that property and
                    // value.
                    written = device.SetPropertyValue(writeTopicValue.Property, writeTopicValue.Value);
                }
            }
            response.IsSucceed = written;
            return response;
        }
    }
}
