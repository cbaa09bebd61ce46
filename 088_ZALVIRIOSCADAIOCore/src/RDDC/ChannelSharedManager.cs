/*
 * Coordinates IO controllers whose channels are shared, so that among controllers with the same
 * SharedKey one is active and the others are put in Standby. The constructor groups the
 * sharing-enabled controllers by key into a lookup used by the single-argument search and by
 * SetAvaiable. InitAvailableIoControllers picks the starting active controller for each key. The
 * two SearchNextIoController overloads find a failover candidate in circular order after the
 * current controller.
 */
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IOCore.RDDC
{
    /// <summary>
    /// 通道共享管理器
    /// </summary>
    public class ChannelSharedManager
    {
        private List<IOController> _ioControllers;
        //key存储的是 通道的SharedKey  value存储的是IOController通道
        private Dictionary<string, List<IOController>> _ioControllerDic;

        public ChannelSharedManager(List<IOController> iOControllers)
        {
            _ioControllers = iOControllers;
            // Only controllers that have a session and sharing enabled enter the lookup;
            // controllers with the same SharedKey land in one list, in their original order.
            _ioControllerDic = iOControllers.Where(controller => controller?.Session != null && controller.Session.EnableShared)
                .GroupBy(controller => controller.Session.SharedKey()).ToDictionary(item => item.Key, item => item.ToList());
        }

        /// <summary>
        /// 用于初始化共享的通道日线
        /// </summary>
        /// <returns></returns>
        public Dictionary<IOController, object> InitAvailableIoControllers()
        {
            // Used as a set: the keys are the controllers allowed to run, and every value is null.
            var dict = new Dictionary<IOController, object>();

            // Groups every non-null controller by SharedKey, whether or not sharing is enabled.
            foreach (var group in _ioControllers.Where(ioCtl => ioCtl != null).GroupBy(ioCtl => ioCtl.Session.SharedKey()))
            {
                bool hasFirstSetAvailable = false;

                foreach (var controller in group)
                {
                    if (controller.Session.EnableShared) //当 通道启用共享时
                    {
                        // The first sharing-enabled controller in the group that has devices
                        // becomes active; e.g. for all-shared [A (no devices), B, C], B is chosen
                        // and A and C go to Standby.
                        if (!hasFirstSetAvailable && controller.HasDevices())
                        {
                            dict.Add(controller, null);
                            hasFirstSetAvailable = true;
                            if (controller.Session.Status == ChannelStatus.Standby)
                            {
                                // A chosen controller left in Standby moves to UnKnown so it no
                                // longer counts as idle; any other status is kept.
                                controller.Session.Status = ChannelStatus.UnKnown;
                            }
                        }
                        else
                        {
                            controller.Session.Status = ChannelStatus.Standby;
                        }
                    }
                    else
                    {
                        // Controllers without sharing are always available and are never forced
                        // into Standby.
                        dict.Add(controller, null);
                        if (controller.Session.Status == ChannelStatus.Standby)
                        {
                            controller.Session.Status = ChannelStatus.UnKnown;
                        }
                    }
                }
            }

            return dict;
        }

        public IOController SearchNextIoController(IOController ioController, List<IOController> controllers)
        {
            if (controllers == null || controllers.Count <= 1) return null;

            // Starts at the slot after the current controller, wraps to 0 after the last and stops
            // on coming back round; for [A,B,C] with current C it checks A, then B.
            var index = controllers.IndexOf(ioController);

            if (index < 0) return null;

            var newIndex = 0;

            if (index != controllers.Count - 1)
            {
                newIndex = index + 1;
            }

            while (index != newIndex)
            {
                // A candidate must have the current controller's SharedKey and sharing enabled.
                if (controllers[newIndex].Session.SharedKey() == ioController.Session.SharedKey()
                    && controllers[newIndex].Session.EnableShared)
                {
                    return controllers[newIndex];
                }
                newIndex++;
                if (newIndex >= controllers.Count)
                {
                    newIndex = 0;
                }
            }

            return null;
        }

        public IOController SearchNextIoController(IOController ioController)
        {
            if (ioController == null || ioController.Session == null || !ioController.Session.EnableShared
                || !_ioControllerDic.ContainsKey(ioController.Session.SharedKey()))
            {
                return null;
            }
            // Rotates the key's group to begin just after the current controller and drops the
            // current one; for group [A,B,C] and current B the order is [C,A].
            var ioControllers = RDDCHelper.ConvertToNewList(_ioControllerDic[ioController.Session.SharedKey()], ioController, false);
            if (ioControllers == null) return null;

            // Takes the first controller holding at least one device that is enabled and not
            // Disabled; null if there is none.
            return ioControllers.FirstOrDefault(c => c.Devices.Any(kv => kv.Value.Enable && kv.Value.DeviceStatus != DeviceStatus.Disabled));
        }

        public void SetAvaiable(IOController ioController)
        {
            if (ioController == null || ioController.Session == null
                || !_ioControllerDic.ContainsKey(ioController.Session.SharedKey()))
            {
                return;
            }
            // Activates the given controller and puts every other controller with the same key in
            // Standby; nothing changes if its key is not in the lookup.
            if (ioController.Session.Status == ChannelStatus.Standby)
            {
                ioController.Session.Status = ChannelStatus.UnKnown;
            }
            foreach (var item in _ioControllerDic[ioController.Session.SharedKey()])
            {
                if (item != ioController)
                {
                    item.Session.Status = ChannelStatus.Standby;
                }
            }
        }
    }
}
