/*
 * Remote data contract under a root name. It reads and resolves either a full image or only the
 * changes, both as untyped objects, gets a populated object chosen by an image flag, and lists
 * subscribed services.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public interface IRemote
    {
        string RootName { get; }

        object ReadImage();

        void ResolveImage(object image);

        object ReadChanged();

        void ResolveChanged(object changed);

        object GetPopulatedObject(bool image);


        List<string> GetSubscribedServices();
    }
}
