/*
 * Validates a product license by reading the Windows ProductId from the registry and a
 * 48-character key through IniFile. The key is reversed in place by DecodeInstalledLicenseNr.
 * Check accepts it only if its checksum digits match, its middle section equals the ProductId and
 * its embedded expiry lies after today, and returns false at the first failed test.
 */
using System;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Da
{
    public class License
    {
        public bool Check()
        {
            bool _valid = false;
            string _license = "";
            string _productId = "";

            //check installed product id
            _productId = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductId");
            // Tries the 64-bit registry view first and then the 32-bit view; with no ProductId in
            // either, the license is rejected.
            if (_productId.Length == 0)
                _productId = RegistryWOW6432.GetRegKey32(RegHive.HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductId");
            if (_productId.Length == 0)
                return _valid;

            //check license key
            IniFile iniFile = new IniFile("CNCnetPDM.ini");

            _license = iniFile.Read("License", "GENERAL");
            if (_license.Length != 48)
                return _valid;
            //decode
            DecodeInstalledLicenseNr(ref _license);
            //license only for desired installation
            string _s1, _s2;

            _s1 = _license.Substring(0, 9);
            // Int32.Parse throws on non-digit text, so a malformed key raises FormatException out
            // of Check rather than returning false.
            int _firstTwoSign = Int32.Parse(_s1.Substring(0, 2));
            int _lastTwoSign = Int32.Parse(_s1.Substring(_s1.Length - 2, 2));
            Int32.Parse(_s1.Substring(2, 5));

            _s2 = _license.Substring(_license.Length - 14, 14);
            int _secondGroup = Int32.Parse(_s2.Substring(_s2.Length - 4, 4));

            int _idx = _license.LastIndexOf('-');
            if (_idx == -1)
                return _valid;
            _license = _license.Substring(0, _idx);

            int _firstIdx = _license.IndexOf('-');
            if (_firstIdx != -1)
                _license = _license.Substring(_license.Length - (_idx - _firstIdx - 1), (_idx - _firstIdx - 1));

            //check key
            if (_firstTwoSign * _lastTwoSign != _secondGroup)
                return _valid;
            //check product string
            if (!_license.Equals(_productId))
                return _valid;

            //check lizenz period
            _s2 = _s2.Substring(0, 10);
            double _sec = Double.Parse(_s2);
            DateTime _d = DateTime.Now;
            DateTime _date = new DateTime(1970, 1, 1);

            // The first ten of the last fourteen characters are seconds after the Unix epoch; only
            // strictly later dates pass, so a key that expires today fails.
            if (_date.AddSeconds(_sec).Date > _d.Date)
                _valid = true;

            return _valid;
        }

        internal void DecodeInstalledLicenseNr(ref string InstalledLicenseNr)
        {
            char[] c1 = new char[2];
            char[] c2 = InstalledLicenseNr.ToCharArray();
            int valShift = 126;

            for (int i = 0; i < InstalledLicenseNr.Length; i++)
            {
                c1 = InstalledLicenseNr.Substring(i, 1).ToCharArray();
                int c = c1[0];

                // Each output code is 126 plus the position modulo 10 minus the input code, so
                // code 48 at position 3 becomes 81, and applying the transform twice restores the
                // input.
                c = valShift + i % 10 - c;
                c1 = String.Format("{0}", (char)c).ToCharArray();
                c2[i] = c1[0];
            }
            InstalledLicenseNr = new String(c2);
        }
    }
}
