/*
 * Builds a command string by walking up ParentCmd links, joining names with colons and appending
 * the parameter after one space. For example, a command named B whose parent is A, with parameter
 * 5, gives "A:B 5".
 */
namespace SCADA.Instrument.SCPI
{
    class SCPICmd
    {
        public SCPICmd(string cmdName)
        {
            CmdName = cmdName;
        }

        public SCPICmd()
        {
        }

        public string CmdName { get; set; }
        public SCPICmd ParentCmd { get; set; }
        public object Parameter { get; set; }

        public override string ToString()
        {
            string s = "";
            if (ParentCmd != null)
            {
                s = ParentCmd.ToString() + ":";
            }
            s += CmdName;
            if (Parameter != null)
            {
                s += " " + Parameter.ToString();
            }
            return s;
        }
    }
}
