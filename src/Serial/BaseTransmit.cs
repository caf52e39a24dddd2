/*
 * Holds the settings for a UniPort and sends text built from a format string. Open builds the port
 * from the settings as they stand at that moment, Print resolves the format once and writes the
 * result several times, and Close or Dispose release the port. Print and Write need Open first,
 * because uniPort stays null until then. Resolve walks the format one character at a time and
 * hands each '{' to ResolveCommand. ResolveCommand answers VAR from the caller's dictionary or
 * from OnVarNeeded, and every other command from the static extension list that all instances
 * share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace SeltaTro.Serial
{
    /// <summary>
    /// Sends text on a UniPort. The text comes from a format: plain text is copied;
    /// {NAME(a,b,...)} gives what the first registered extension that implements NAME makes of the
    /// parameters (surrounding quotes taken off), "" when none does; {VAR{"X"} and {VAR("X")} give
    /// the variable X from the caller's variables, else from OnVarNeeded, else "".
    /// </summary>
    public class BaseTransmit : Component
    {
        public delegate void VarCmdHandler(VarRequestArguments args);

        /// <summary>
        /// Asks for a variable that the caller did not supply; raised through InvokeThrough when set.
        /// </summary>
        public event VarCmdHandler OnVarNeeded;

        /// <summary>
        /// Shared by every instance in the process and locked on itself. The order of registration
        /// decides which extension answers a name that several implement.
        /// </summary>
        private static readonly List<IPrintExtension> Extensions = new List<IPrintExtension>();

        private UniPort.PortMode _Mode = UniPort.PortMode.Com;
        private int _Port;
        private int _ServerPort;
        private string _Host;
        private UniPort.BaudRate _Baud = UniPort.BaudRate.baud9600;
        private Parity _Parity = Parity.None;
        private UniPort.DataWidth _DataBits = UniPort.DataWidth.DB8;
        /// <summary>
        /// When set, OnVarNeeded is raised on this control's thread.
        /// </summary>
        private Control _InvokeThrough;
        /// <summary>
        /// Null before Open and after Close.
        /// </summary>
        private UniPort uniPort;

        public BaseTransmit()
        {
        }

        public BaseTransmit(IContainer container)
        {
            // The container then disposes this component along with itself.
            container.Add(this);
        }

        public UniPort.PortMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        /// <summary>
        /// The COM port number, or the TCP port of Host.
        /// </summary>
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public int ServerPort
        {
            get { return _ServerPort; }
            set { _ServerPort = value; }
        }

        public string Host
        {
            get { return _Host; }
            set { _Host = value; }
        }

        public UniPort.BaudRate Baud
        {
            get { return _Baud; }
            set { _Baud = value; }
        }

        public Parity Parity
        {
            get { return _Parity; }
            set { _Parity = value; }
        }

        public UniPort.DataWidth DataBits
        {
            get { return _DataBits; }
            set { _DataBits = value; }
        }

        public Control InvokeThrough
        {
            get { return _InvokeThrough; }
            set { _InvokeThrough = value; }
        }

        public static void RegisterExtension(IPrintExtension extension)
        {
            lock (Extensions)
                Extensions.Add(extension);
        }

        public virtual void Open()
        {
            // Settings changed after this take effect only at the next Open.
            uniPort = new UniPort(Mode, Port, ServerPort, Host, Baud, Parity, DataBits);
        }

        public virtual void Close()
        {
            // The null check makes a second Close do nothing.
            if (uniPort != null)
            {
                uniPort.Close();
                uniPort = null;
            }
        }

        public void Print(int copies, string format, Dictionary<string, object> variables)
        {
            // The format is resolved once, so every copy is identical and variables and extensions
            // are asked once per Print. A copies value of zero or less writes nothing.
            string text = Resolve(format, variables);
            for (int i = 0; i < copies; i++)
                Write(text);
        }

        protected void Write(string text)
        {
            uniPort.Write(text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        #region Format language

        /// <summary>
        /// Example: "W={VAR(\"kg\")}!" with kg=12 in variables gives "W=12!", while "a{b" gives
        /// "a{b" because no command starts at the '{'.
        /// </summary>
        protected string Resolve(string format, Dictionary<string, object> variables)
        {
            StringBuilder text = new StringBuilder();
            int i = 0;
            while (i < format.Length)
            {
                int next = i + 1;
                string value = (format[i] == '{') ? ResolveCommand(format, i, variables, out next) : null;
                if (value == null)
                {
                    text.Append(format[i]);
                    i++;
                }
                else
                {
                    text.Append(value);
                    i = next;
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads the command that starts with the '{' at start. Gives its value and sets next past
        /// it, or gives null when no command starts there, so that the '{' is copied as text.
        /// </summary>
        private string ResolveCommand(string format, int start, Dictionary<string, object> variables, out int next)
        {
            next = start + 1;
            // Command names are made of letters, digits and underscores. "{ x}" has an empty name,
            // so its '{' is copied as text.
            while (next < format.Length && (char.IsLetterOrDigit(format[next]) || format[next] == '_'))
                next++;
            string name = format.Substring(start + 1, next - start - 1);
            if (name.Length == 0 || next >= format.Length)
                return null;
            // {VAR{"X"} holds its parameter in braces and has no closing brace of its own.
            bool braces = (name == "VAR" && format[next] == '{');
            if (!braces && format[next] != '(')
                return null;
            char close = braces ? '}' : ')';
            List<string> parameters = new List<string>();
            // Quotes switch off splitting, so {F("a,b",c)} gets the two parameters a,b and c.
            bool quoted = false;
            int from = next + 1;
            for (next = from; next < format.Length && (quoted || format[next] != close); next++)
            {
                if (format[next] == '"')
                    quoted = !quoted;
                else if (format[next] == ',' && !quoted)
                {
                    parameters.Add(Unquote(format.Substring(from, next - from)));
                    from = next + 1;
                }
            }
            // With no closing character the command fails, and the caller copies the '{' and goes
            // on scanning after it.
            if (next >= format.Length)
                return null;
            string last = format.Substring(from, next - from);
            // {F()} gets no parameters, but {F(,)} gets two empty ones, because the first comma
            // already added one.
            if (parameters.Count > 0 || last.Trim().Length > 0)
                parameters.Add(Unquote(last));
            next++;
            if (!braces)
            {
                // Any command other than {VAR{...} must end with ")}". "{F(1)x" is not a command.
                if (next >= format.Length || format[next] != '}')
                    return null;
                next++;
            }
            // The comparison is case-sensitive, so "var" goes to the extensions. VAR without a
            // parameter looks up the empty name.
            if (name == "VAR")
                return GetVariable(parameters.Count > 0 ? parameters[0] : string.Empty, variables);
            IPrintExtension[] extensions;
            // The lock is held only for the copy, so extensions are called without it, and
            // registrations made meanwhile do not alter this loop.
            lock (Extensions)
                extensions = Extensions.ToArray();
            foreach (IPrintExtension extension in extensions)
            {
                if (extension.ImplementsCommand(name))
                    return extension.ProcessCommand(name, variables, parameters.ToArray()) ?? string.Empty;
            }
            // An unknown command leaves nothing in the output.
            return string.Empty;
        }

        private static string Unquote(string parameter)
        {
            parameter = parameter.Trim();
            // Only one outer pair of quotes is removed, after trimming. '  "ab" ' gives ab, and a
            // lone '"' stays as it is.
            if (parameter.Length >= 2 && parameter[0] == '"' && parameter[parameter.Length - 1] == '"')
                return parameter.Substring(1, parameter.Length - 2);
            return parameter;
        }

        private string GetVariable(string name, Dictionary<string, object> variables)
        {
            object value;
            // The caller's dictionary takes precedence, and the event is not raised when the key
            // is found. A null value converts to "".
            if (variables != null && variables.TryGetValue(name, out value))
                return Convert.ToString(value);
            VarRequestArguments args = new VarRequestArguments(name);
            VarCmdHandler handler = OnVarNeeded;
            if (handler != null)
            {
                // Resolve can run on CustomTransmit's background thread. Control.Invoke runs the
                // handler on the control's thread and waits for it, so the handler can touch the
                // UI and Value is set before it is read.
                if (InvokeThrough != null && InvokeThrough.InvokeRequired)
                    InvokeThrough.Invoke(handler, args);
                else
                    handler(args);
            }
            // Without a handler, or when the handler sets no Value, the result is "".
            return args.Value ?? string.Empty;
        }

        #endregion
    }
}
