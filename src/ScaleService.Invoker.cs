/*
 * Handles the server side of the scale service. Each static Invoke_ method serves one remote
 * operation: it reads that operation's named parameters from the incoming message, casts the
 * service instance to IScaleService and calls the matching method. The same message object is then
 * set up as a response named after the operation with "Response" appended, under ScaleLibrary and
 * ScaleService. A "Result" field is added when the operation returns a value, and the message is
 * finalised. ScaleService_Activator supplies the ScaleService objects these calls run on.
 */
using System;
using System.Reflection;
using RemObjects.SDK;
using RemObjects.SDK.Types;
using RemObjects.SDK.Server;
using SeltaTro;
namespace SeltaTro
{
    #region Server Invokers
    

    [Obfuscation(Exclude = true)]
    [Invoker]
    public class ScaleService_Invoker : Invoker
    {
        /// <summary>
        /// The constructor adds nothing to the base, and every handler is static and receives the
        /// service object as a parameter.
        /// </summary>
        public ScaleService_Invoker() : base() {}
        public static void Invoke_Ping(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            Boolean __Result;

            // If the service object does not implement IScaleService, this cast throws before any
            // response is written.
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.Ping();
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "PingResponse");
            __Message.WriteBoolean("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_GetGross(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            Double __Result;

            // The field name "ScaleName" must match the name the client wrote, so renaming it on
            // one side only breaks the call.
            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.GetGross(___scaleName);
            // Request fields are read before the message is set up as the response, because the
            // same message object carries both.
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "GetGrossResponse");
            // The weight is sent as a bare double, and the unit string is only available through
            // GetUnits.
            __Message.WriteDouble("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_GetUnits(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            String __Result;

            // Takes the same ScaleName field as the weight queries but answers with a string
            // instead of a double.
            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.GetUnits(___scaleName);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "GetUnitsResponse");
            __Message.WriteAnsiString("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        /// <summary>
        /// Reads the tare back as a double; SetTare below writes it.
        /// </summary>
        public static void Invoke_GetTare(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            Double __Result;

            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.GetTare(___scaleName);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "GetTareResponse");
            __Message.WriteDouble("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_SetTare(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            Double ___value;
            
            ___scaleName = __Message.ReadAnsiString("ScaleName");
            ___value = __Message.ReadDouble("Value");
            IScaleService __Implementor = (IScaleService)__Instance;
            // The tare value is passed straight through, and no range check is made here.
            __Implementor.SetTare(___scaleName, ___value);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "SetTareResponse");
            __Message.FinalizeMessage();
            // Operations that return nothing (SetTare, AutoTare, ZeroScale, Reboot, SetOutput) end
            // with roDefault too, so the caller gets its empty response.
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_AutoTare(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            
            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Implementor.AutoTare(___scaleName);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "AutoTareResponse");
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        /// <summary>
        /// Like AutoTare, ZeroScale takes only a scale name and gets an empty response once the
        /// implementor returns.
        /// </summary>
        public static void Invoke_ZeroScale(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            
            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Implementor.ZeroScale(___scaleName);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "ZeroScaleResponse");
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_Reboot(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            IScaleService __Implementor = (IScaleService)__Instance;
            // The response is built only after Reboot returns, so an exception from Reboot leaves
            // no response written here.
            __Implementor.Reboot();
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "RebootResponse");
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_ReadInput(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___id;
            Boolean __Result;

            // Inputs and outputs are addressed by an Id string rather than a scale name, and the
            // handler passes it on unchanged.
            ___id = __Message.ReadAnsiString("Id");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.ReadInput(___id);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "ReadInputResponse");
            // The input's state goes back as a Boolean Result.
            __Message.WriteBoolean("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_SetOutput(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___id;
            bool ___state;
            
            ___id = __Message.ReadAnsiString("Id");
            ___state = __Message.ReadBoolean("State");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Implementor.SetOutput(___id, ___state);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "SetOutputResponse");
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_GetScaleNames(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            // The disposer holds one object, the result array, and the finally block disposes it
            // whether or not writing the response succeeds.
            ObjectDisposer __Disposer = new ObjectDisposer(1);
            try
            {
                String[] __Result;

                IScaleService __Implementor = (IScaleService)__Instance;
                __Result = __Implementor.GetScaleNames();
                __Disposer.Add(__Result);
                __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "GetScaleNamesResponse");
                // The array is written with the general Write call, which is given its type and
                // streams each element as an ANSI string.
                __Message.Write("Result", __Result, typeof(String[]), StreamingFormat.AnsiString);
                __Message.FinalizeMessage();
                __oResponseOptions = ResponseOptions.roDefault;
            }
            finally
            {
                 __Disposer.Dispose();
            }
        }
        
        /// <summary>
        /// GetNet follows the GetGross pattern, and this handler does no arithmetic on gross and
        /// tare.
        /// </summary>
        public static void Invoke_GetNet(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___scaleName;
            Double __Result;

            ___scaleName = __Message.ReadAnsiString("ScaleName");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.GetNet(___scaleName);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "GetNetResponse");
            __Message.WriteDouble("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_StartVNC(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            string ___password;
            String __Result;

            // The password arrives as a plain ANSI string field and goes to StartVNC as is; the
            // string it returns is sent back as Result.
            ___password = __Message.ReadAnsiString("Password");
            IScaleService __Implementor = (IScaleService)__Instance;
            __Result = __Implementor.StartVNC(___password);
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "StartVNCResponse");
            __Message.WriteAnsiString("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        public static void Invoke_StopVNC(IROService __Instance, IMessage __Message, IServerChannelInfo __ServerChannelInfo, out ResponseOptions __oResponseOptions)
        {
            String __Result;

            IScaleService __Implementor = (IScaleService)__Instance;
            // StopVNC takes no parameters and, like StartVNC, answers with a string Result.
            __Result = __Implementor.StopVNC();
            __Message.InitializeResponseMessage(__ServerChannelInfo, "ScaleLibrary", "ScaleService", "StopVNCResponse");
            __Message.WriteAnsiString("Result", __Result);
            __Message.FinalizeMessage();
            __oResponseOptions = ResponseOptions.roDefault;
        }
        
        
    }

    

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    [ActivatorAttribute()]
    public class ScaleService_Activator : ServiceActivator {

        /// <summary>
        /// Each CreateInstance call creates a new ScaleService, and this class keeps no instance of
        /// its own.
        /// </summary>
        public override RemObjects.SDK.IROService CreateInstance() { 
             return new ScaleService(); 
        }
    }

    #endregion Server Invokers
    

}
