/*
 * Holds the session's chosen length and angle units and converts values between them and the base
 * units, millimetres and radians. CurrentMeasurementSetting selects the length factor used by
 * ConvertFromMM and ConvertToMM, and CurrentAngleSetting selects the angle conversion. The string
 * indexer reads and writes these properties by name through reflection.
 */
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using System;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Summary description for Unit.
    /// </summary>
    /// <seealso cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.Units"/>
    public class Units : IProperty
    {
        /// <summary>
        /// ConvertFromMM and ConvertToMM use these names to pick a scale factor; mm leaves values
        /// unchanged.
        /// </summary>
        public enum MeasurementSetting { mm, mm100, inch, inch100, mils, um };
        /// <summary>
        /// With this default, the length conversions return their input unchanged until the setting
        /// is changed.
        /// </summary>
        private MeasurementSetting _measurementSetting = MeasurementSetting.mm;

        public enum AngleSetting { radians, degrees };
        /// <summary>
        /// Degrees is the default, so ConvertFromRadians and ConvertToRadians scale values unless
        /// the setting is switched to radians.
        /// </summary>
        private AngleSetting _angleSetting = AngleSetting.degrees;

        internal Units()
        {
        }

        /// <summary>
        /// The attribute only records the default for designers and serializers; the value itself
        /// comes from the field initializer.
        /// </summary>
        [System.ComponentModel.DefaultValue(MeasurementSetting.mm)]
        public MeasurementSetting CurrentMeasurementSetting
        {
            get { return _measurementSetting; }
            set { _measurementSetting = value; }
        }

        /// <summary>
        /// CurrentMeasurementSettingString returns CurrentMeasurementSetting as its string representation
        /// </summary>
        public string CurrentMeasurementSettingString
        {
            // Returns the enum name, for example "mm100" or "inch".
            get { return _measurementSetting.ToString(); }
        }

        [System.ComponentModel.DefaultValue(AngleSetting.degrees)]
        public AngleSetting CurrentAngleSetting
        {
            get { return _angleSetting; }
            set { _angleSetting = value; }
        }

        /// <summary>
        /// Multiplies by the number of target units per millimetre. For example, 2.54 mm gives 0.1
        /// with inch, 10 with inch100 (2.54 / 0.254) and 100 with mils (2.54 / 0.0254).
        /// </summary>
        public double ConvertFromMM(double value)
        {
            double newValue = value;
            switch (_measurementSetting)
            {
                case MeasurementSetting.mm100:    // hundredths of millimeter
                    newValue = newValue * 100.0;
                    break;
                case MeasurementSetting.um:    // thousandths of millimeter
                    newValue = newValue * 1000.0;
                    break;
                case MeasurementSetting.inch:   // inch
                    newValue = newValue / 25.4;
                    break;
                case MeasurementSetting.inch100:   // hundredth of inch
                    newValue = newValue / .254;
                    break;
                case MeasurementSetting.mils:   // mils
                    newValue = newValue / .0254;
                    break;
                case MeasurementSetting.mm:    // millimeter
                // A value that is not a named member, such as an integer cast to the enum, is
                // treated like mm and passed through unchanged.
                default:
                    break;
            }
            return newValue;
        }

        /// <summary>
        /// The exact inverse of ConvertFromMM for the same setting. For example, 10 in inch100
        /// gives 2.54 mm, and 250 in mm100 gives 2.5 mm.
        /// </summary>
        public double ConvertToMM(double value)
        {
            double newValue = value;
            switch (_measurementSetting)
            {
                case MeasurementSetting.mm100:    // hundredths of millimeter
                    newValue = newValue / 100.0;
                    break;
                case MeasurementSetting.um:    // thousandths of millimeter
                    newValue = newValue / 1000.0;
                    break;
                case MeasurementSetting.inch:   // inch
                    newValue = newValue * 25.4;
                    break;
                case MeasurementSetting.inch100:   // hundredth of inch
                    newValue = newValue * .254;
                    break;
                case MeasurementSetting.mils:   // mils
                    newValue = newValue * .0254;
                    break;
                case MeasurementSetting.mm:    // millimeter
                default:
                    break;
            }
            return newValue;
        }

        /// <summary>
        /// With degrees selected, Math.PI / 2 radians becomes 90. With radians selected, the value
        /// is returned as is.
        /// </summary>
        public double ConvertFromRadians(double value)
        {
            double newValue = value;
            switch (_angleSetting)
            {
                case AngleSetting.degrees:   // degree
                    newValue = newValue * (180 / Math.PI);
                    break;
                case AngleSetting.radians:   // radian
                default:
                    break;
            }
            return newValue;
        }

        /// <summary>
        /// The inverse of ConvertFromRadians: with degrees selected, 180 becomes Math.PI.
        /// </summary>
        public double ConvertToRadians(double value)
        {
            double newValue = value;
            switch (_angleSetting)
            {
                case AngleSetting.degrees:   // degree
                    newValue = newValue * (Math.PI / 180);
                    break;
                case AngleSetting.radians:   // radian
                default:
                    break;
            }
            return newValue;
        }

        // Make this class usable as indexer.
        public object this[string strPropertyName]
        {
            get
            {
                // The name must match a public instance property exactly, including case, for
                // example "CurrentAngleSetting".
                System.Reflection.PropertyInfo propertyInfo = GetType().GetProperty(strPropertyName);
                return propertyInfo.GetValue(this, null);
            }
            set
            {
                System.Reflection.PropertyInfo propertyInfo = GetType().GetProperty(strPropertyName);
                // The value must be assignable to the property's type, for example an AngleSetting
                // for "CurrentAngleSetting". CurrentMeasurementSettingString has no setter.
                propertyInfo.SetValue(this, value, null);
            }
        }
    }
}
