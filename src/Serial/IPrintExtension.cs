using System.Collections.Generic;

namespace SeltaTro.Serial
{
    /// <summary>
    /// A module that supplies the value of format commands ({NAME(a,b,...)}) to BaseTransmit.
    /// </summary>
    public interface IPrintExtension
    {
        bool ImplementsCommand(string cmd);

        string ProcessCommand(string cmd_name, Dictionary<string, object> variables, string[] parameters);
    }

    /// <summary>
    /// Asks the owner of a transmit for the value of a format variable that the caller did not supply.
    /// </summary>
    public class VarRequestArguments
    {
        private string _Name;
        private string _Value;

        public VarRequestArguments(string name)
        {
            _Name = name;
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }

    /// <summary>
    /// Values as System.IO.Ports.Parity, so that one casts to the other.
    /// </summary>
    public enum Parity
    {
        None = 0,
        Odd = 1,
        Even = 2,
        Mark = 3,
        Space = 4
    }
}
