/*
 * Client-side calls to a remote scale service through the RemObjects SDK: each method packs its
 * arguments into a request message, sends it over a client channel to the "ScaleLibrary" service
 * and unpacks the value the server names "Result". ScaleService_Proxy makes blocking calls,
 * ScaleService_AsyncProxy splits each call into a Begin method that sends and an End method that
 * reads the reply, and CoScaleService builds the blocking proxy. Each call keeps one order:
 * initialize the request, write the parameters, finalize, dispatch, read the result, then clear
 * the message. Parameter names and wire formats here must match what the server reads and writes.
 */
using System;
using RemObjects.SDK;

namespace SeltaTro {
  /// <summary>
  /// Blocking implementation of IScaleService; the constructors only hand the message and channel,
  /// or an IRemoteService, to the base Proxy, which supplies __GetMessage and __ClientChannel to
  /// every method below.
  /// </summary>
  public class ScaleService_Proxy : Proxy, IScaleService {
    public ScaleService_Proxy(IMessage aMessage, IClientChannel aClientChannel) : base(aMessage, aClientChannel) { }

    /// <summary>
    /// The extra name is passed to the base so that __GetActiveInterfaceName can send it in place
    /// of the "ScaleService" name returned below.
    /// </summary>
    public ScaleService_Proxy(IMessage aMessage, IClientChannel aClientChannel, string aOverrideInterfaceName) : base(aMessage, aClientChannel, aOverrideInterfaceName) { }

    public ScaleService_Proxy(IRemoteService aRemoteService) : base(aRemoteService) { }

    public ScaleService_Proxy(IRemoteService aRemoteService, string aOverrideInterfaceName) : base(aRemoteService, aOverrideInterfaceName) { }

    /// <summary>
    /// Default interface name written into each request when no override name was given to a
    /// constructor.
    /// </summary>
    protected override string __GetInterfaceName() {
      return "ScaleService";
    }

    /// <summary>
    /// Sends a request with no parameters, waits in Dispatch for the reply, then returns the
    /// Boolean the server wrote.
    /// </summary>
    public virtual bool Ping() {
      IMessage __message = __GetMessage();
      // Library, interface and method names together pick the server method; a misspelled name is
      // only found at run time, not at compile time.
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "Ping");
      // Parameters must be written between InitializeRequestMessage and FinalizeMessage; Ping has
      // none, so the two calls follow each other directly.
      __message.FinalizeMessage();
      // When Dispatch returns, the same message object holds the server's reply; if Dispatch
      // throws, the lines after it do not run and the message is not cleared here.
      this.__ClientChannel.Dispatch(__message);
      // Read by the name "Result", which has to match the name the server writes the return value
      // under.
      bool __result = __message.ReadBoolean("Result");
      // Clearing comes after the read so the reply is still in the message while it is copied into
      // __result.
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Writes ScaleName as an AnsiString and reads a double back; the name is not checked here, so
    /// a null or unknown name goes to the server as given.
    /// </summary>
    public virtual double GetGross(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetGross");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Same request as GetGross, but the reply is read as an AnsiString instead of a double.
    /// </summary>
    public virtual string GetUnits(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetUnits");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Same request shape as GetGross and GetNet, differing only in the method name sent to the
    /// server.
    /// </summary>
    public virtual double GetTare(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Writes ScaleName first and then Value under those exact names; no reply value is read, yet
    /// the call still waits in Dispatch until the server answers.
    /// </summary>
    public virtual void SetTare(string ScaleName, double Value) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "SetTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.WriteDouble("Value", Value);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      __message.Clear();
    }

    /// <summary>
    /// Unlike SetTare, only the scale name is sent; no tare value goes with the request.
    /// </summary>
    public virtual void AutoTare(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "AutoTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      __message.Clear();
    }

    /// <summary>
    /// One AnsiString parameter and no result, like AutoTare.
    /// </summary>
    public virtual void ZeroScale(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "ZeroScale");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      __message.Clear();
    }

    /// <summary>
    /// No parameters and no result; the call still blocks in Dispatch until a reply arrives.
    /// </summary>
    public virtual void Reboot() {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "Reboot");
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      __message.Clear();
    }

    /// <summary>
    /// The parameter is written under the name "Id", not "ScaleName", and the Boolean reply is
    /// returned unchanged.
    /// </summary>
    public virtual bool ReadInput(string Id) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "ReadInput");
      __message.WriteAnsiString("Id", Id);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      bool __result = __message.ReadBoolean("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Writes Id and then State as a Boolean under the name "State"; nothing is read back.
    /// </summary>
    public virtual void SetOutput(string Id, bool State) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "SetOutput");
      __message.WriteAnsiString("Id", Id);
      __message.WriteBoolean("State", State);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      __message.Clear();
    }

    /// <summary>
    /// No parameters; the reply is a whole array, read with the typed Read call below instead of a
    /// single-value reader.
    /// </summary>
    public virtual string[] GetScaleNames() {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetScaleNames");
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      // The array is read in AnsiString format, as the server writes it, like the single strings.
      string[] __result = ((string[])(__message.Read("Result", typeof(string[]), StreamingFormat.AnsiString)));
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Same shape as GetGross and GetTare, sending the "GetNet" method name.
    /// </summary>
    public virtual double GetNet(string ScaleName) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetNet");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// The password travels as an ordinary AnsiString parameter like every other string here, and
    /// the server's string reply is returned as it arrives.
    /// </summary>
    public virtual string StartVNC(string Password) {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "StartVNC");
      __message.WriteAnsiString("Password", Password);
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// No parameters; returns the string reply read under "Result".
    /// </summary>
    public virtual string StopVNC() {
      IMessage __message = __GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "StopVNC");
      __message.FinalizeMessage();
      this.__ClientChannel.Dispatch(__message);
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }
  }

  /// <summary>
  /// Factory that returns the blocking proxy typed as IScaleService; only the two constructors
  /// without an override name are reachable through it.
  /// </summary>
  public class CoScaleService {
    public static IScaleService Create(IMessage aMessage, IClientChannel aClientChannel) { return new ScaleService_Proxy(aMessage, aClientChannel); }
    public static IScaleService Create(IRemoteService aRemoteService) { return new ScaleService_Proxy(aRemoteService); }
  }

  /// <summary>
  /// Asynchronous counterpart: each Begin method builds and sends a request and returns an
  /// IAsyncResult at once, and the matching End method reads the reply from the message that result
  /// carries.
  /// </summary>
  public class ScaleService_AsyncProxy : AsyncProxy, IScaleService_Async {
    public ScaleService_AsyncProxy(IMessage aMessage, IClientChannel aClientChannel) : base(aMessage, aClientChannel) { }

    public ScaleService_AsyncProxy(IMessage aMessage, IClientChannel aClientChannel, string aOverrideInterfaceName) : base(aMessage, aClientChannel, aOverrideInterfaceName) { }

    public ScaleService_AsyncProxy(IRemoteService aRemoteService) : base(aRemoteService) { }

    public ScaleService_AsyncProxy(IRemoteService aRemoteService, string aOverrideInterfaceName) : base(aRemoteService, aOverrideInterfaceName) { }

    /// <summary>
    /// Same default interface name as the blocking proxy, so both proxies address the same server
    /// interface unless overridden.
    /// </summary>
    protected override string __GetInterfaceName() {
      return "ScaleService";
    }

    /// <summary>
    /// Callback and user data are passed to AsyncDispatch unchanged; the returned IAsyncResult is
    /// what EndPing needs to read the reply.
    /// </summary>
    public virtual IAsyncResult BeginPing(AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "Ping");
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// The cast needs the IAsyncResult produced by AsyncDispatch; passing any object that does not
    /// implement IClientAsyncResult throws InvalidCastException.
    /// </summary>
    public virtual bool EndPing(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      bool __result = __message.ReadBoolean("Result");
      // Cleared after reading, the same order as the blocking Ping.
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Writes the same named parameter as the blocking GetGross, so both proxies send identical
    /// requests.
    /// </summary>
    public virtual IAsyncResult BeginGetGross(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetGross");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Reads the double under "Result" from the message attached to the async result, then clears
    /// it.
    /// </summary>
    public virtual double EndGetGross(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Request matches BeginGetGross apart from the method name.
    /// </summary>
    public virtual IAsyncResult BeginGetUnits(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetUnits");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// The reply is read as an AnsiString, matching the blocking GetUnits.
    /// </summary>
    public virtual string EndGetUnits(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Request matches BeginGetGross apart from the method name.
    /// </summary>
    public virtual IAsyncResult BeginGetTare(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Same read-then-clear order as EndGetGross.
    /// </summary>
    public virtual double EndGetTare(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// ScaleName and Value are written in the same order and under the same names as the blocking
    /// SetTare.
    /// </summary>
    public virtual IAsyncResult BeginSetTare(string ScaleName, double Value, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "SetTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.WriteDouble("Value", Value);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// There is nothing to read, but this is where the message for the call gets cleared, so it
    /// applies to void calls as well.
    /// </summary>
    public virtual void EndSetTare(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      __message.Clear();
    }

    /// <summary>
    /// Sends only the scale name, like the blocking AutoTare.
    /// </summary>
    public virtual IAsyncResult BeginAutoTare(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "AutoTare");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Only clears the message attached to the async result.
    /// </summary>
    public virtual void EndAutoTare(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      __message.Clear();
    }

    /// <summary>
    /// Same request as the blocking ZeroScale.
    /// </summary>
    public virtual IAsyncResult BeginZeroScale(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "ZeroScale");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Only clears the message attached to the async result.
    /// </summary>
    public virtual void EndZeroScale(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      __message.Clear();
    }

    /// <summary>
    /// No parameters are written before finalizing.
    /// </summary>
    public virtual IAsyncResult BeginReboot(AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "Reboot");
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Only clears the message; there is no result to return.
    /// </summary>
    public virtual void EndReboot(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      __message.Clear();
    }

    /// <summary>
    /// The parameter name is "Id", as in the blocking ReadInput.
    /// </summary>
    public virtual IAsyncResult BeginReadInput(string Id, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "ReadInput");
      __message.WriteAnsiString("Id", Id);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Reads the Boolean reply under "Result" before clearing.
    /// </summary>
    public virtual bool EndReadInput(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      bool __result = __message.ReadBoolean("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Writes Id and then State, in the blocking SetOutput's order.
    /// </summary>
    public virtual IAsyncResult BeginSetOutput(string Id, bool State, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "SetOutput");
      __message.WriteAnsiString("Id", Id);
      __message.WriteBoolean("State", State);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Only clears the message attached to the async result.
    /// </summary>
    public virtual void EndSetOutput(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      __message.Clear();
    }

    /// <summary>
    /// No parameters; the array reply is read in EndGetScaleNames.
    /// </summary>
    public virtual IAsyncResult BeginGetScaleNames(AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetScaleNames");
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Uses the typed Read call because the reply is an array, not a single value.
    /// </summary>
    public virtual string[] EndGetScaleNames(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      // The array is read in AnsiString format, the same as the blocking GetScaleNames.
      string[] __result = ((string[])(__message.Read("Result", typeof(string[]), StreamingFormat.AnsiString)));
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// Request matches BeginGetGross apart from the method name.
    /// </summary>
    public virtual IAsyncResult BeginGetNet(string ScaleName, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "GetNet");
      __message.WriteAnsiString("ScaleName", ScaleName);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Same read-then-clear order as EndGetGross.
    /// </summary>
    public virtual double EndGetNet(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      double __result = __message.ReadDouble("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// The password is written as an AnsiString, as in the blocking StartVNC.
    /// </summary>
    public virtual IAsyncResult BeginStartVNC(string Password, AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "StartVNC");
      __message.WriteAnsiString("Password", Password);
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Reads the server's string reply under "Result" before clearing.
    /// </summary>
    public virtual string EndStartVNC(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }

    /// <summary>
    /// No parameters are written before finalizing.
    /// </summary>
    public virtual IAsyncResult BeginStopVNC(AsyncCallback __Callback, object __UserData) {
      IMessage __message = this.__GetMessage();
      __message.InitializeRequestMessage(this.__ClientChannel, "ScaleLibrary", this.__GetActiveInterfaceName(), "StopVNC");
      __message.FinalizeMessage();
      return this.__ClientChannel.AsyncDispatch(__message, __Callback, __UserData);
    }

    /// <summary>
    /// Reads the string reply under "Result", then clears the message.
    /// </summary>
    public virtual string EndStopVNC(IAsyncResult __AsyncResult) {
      IMessage __message = ((IClientAsyncResult)__AsyncResult).Message;
      string __result = __message.ReadAnsiString("Result");
      __message.Clear();
      return __result;
    }
  }

}
