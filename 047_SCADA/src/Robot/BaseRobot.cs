/*
 * Base for robot arms. The constructor registers twelve listened registers, six joint angles and
 * six joint torques, each viewed as a double, and subclasses fill their values while scanning.
 * Writing registers is not supported, and reads go to the base device.
 */
namespace SCADA.Robot
{
    using SCADA.Comm;
    using SCADA.Drive;
    using System.Collections.Generic;

    public abstract class BaseRobot : BaseDevice
    {
        /// <summary>
        /// These names are the ListenReg keys; subclasses that build names such as "J{n}Torque" at
        /// run time must match them exactly.
        /// </summary>
        internal const string J1Angle = "J1Angle";
        internal const string J2Angle = "J2Angle";
        internal const string J3Angle = "J3Angle";
        internal const string J4Angle = "J4Angle";
        internal const string J5Angle = "J5Angle";
        internal const string J6Angle = "J6Angle";
        internal const string J1Torque = "J1Torque";
        internal const string J2Torque = "J2Torque";
        internal const string J3Torque = "J3Torque";
        internal const string J4Torque = "J4Torque";
        internal const string J5Torque = "J5Torque";
        internal const string J6Torque = "J6Torque";

        /// <summary>
        /// Always reports failure through the implicit conversion of false.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return false;
        }

        protected BaseRobot(IComm comm)
        {
            this.Comm = comm;
            // Each entry's key equals its RegName, so lookups by either match; the unit is empty
            // and the annotation gives the joint label.
            ListenReg.Add(J1Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J1角度" }, RegName = J1Angle });
            ListenReg.Add(J2Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J2角度" }, RegName = J2Angle });
            ListenReg.Add(J3Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J3角度" }, RegName = J3Angle });
            ListenReg.Add(J4Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J4角度" }, RegName = J4Angle });
            ListenReg.Add(J5Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J5角度" }, RegName = J5Angle });
            ListenReg.Add(J6Angle, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J6角度" }, RegName = J6Angle });

            // Torques use the same layout, keyed by the J1Torque to J6Torque names.
            ListenReg.Add(J1Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J1力矩" }, RegName = J1Torque });
            ListenReg.Add(J2Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J2力矩" }, RegName = J2Torque });
            ListenReg.Add(J3Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J3力矩" }, RegName = J3Torque });
            ListenReg.Add(J4Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J4力矩" }, RegName = J4Torque });
            ListenReg.Add(J5Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J5力矩" }, RegName = J5Torque });
            ListenReg.Add(J6Torque, new RegInfo { Comment = new RegAnnotation() { ViewType = RegViewType.Double, Unit = "", Annotation = "J6力矩" }, RegName = J6Torque });
        }

        /// <summary>
        /// Delegates to the base device unchanged.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            return base.ReadNReg(regName, length);
        }
    }
}
