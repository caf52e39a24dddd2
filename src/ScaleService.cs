/*
 * Exposes scale readings (gross, net, tare, units), tare and zero commands, digital inputs and
 * outputs, a delayed reboot and VNC start/stop as RemObjects SDK remote calls. Each method hands
 * its work to CbScale.ScaleDevice, IOManager or DiadeXml and adds no scale logic of its own. Reads
 * log failures through Trace and return a fixed value (-1, "?" or {"A"}), while commands log and
 * rethrow so the remote caller sees the error. The VNC calls return exception text as their result
 * instead of throwing. The async interface mirrors every synchronous call as a Begin/End pair.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using RemObjects.SDK;
using RemObjects.SDK.Types;
using RemObjects.SDK.Server;
using RemObjects.SDK.Server.ClassFactories;
using SeltaTro.Components;
using System.Threading;
using System.IO;

#region Service Interface

namespace SeltaTro
{
  /// <summary>
  /// Synchronous contract the server dispatches; each scale call takes a scale name, such as one
  /// returned by GetScaleNames.
  /// </summary>
  public interface IScaleService : IROService
  {
     bool Ping();
     double GetGross(string ScaleName);
     string GetUnits(string ScaleName);
     double GetTare(string ScaleName);
     void SetTare(string ScaleName, double Value);
     void AutoTare(string ScaleName);
     void ZeroScale(string ScaleName);
     void Reboot();
     bool ReadInput(string Id );
     void SetOutput(string Id, bool State );
     string[] GetScaleNames(  );
     double GetNet(string ScaleName);
     string StartVNC(string Password);
     string StopVNC();
  }

  /// <summary>
  /// Begin/End pairs mirroring IScaleService one for one; each End call takes the IAsyncResult
  /// returned by its matching Begin call.
  /// </summary>
  public interface IScaleService_Async : IROService_Async, IROService
  {
     System.IAsyncResult BeginPing( System.AsyncCallback __Callback, object __UserData );
     bool EndPing( System.IAsyncResult __AsyncResult );
 
     System.IAsyncResult BeginGetGross( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     double EndGetGross( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginGetUnits( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     string EndGetUnits( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginGetTare( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     double EndGetTare( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginSetTare( string ScaleName, double Value, System.AsyncCallback __Callback, object __UserData );
     void EndSetTare( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginAutoTare( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     void EndAutoTare( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginZeroScale( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     void EndZeroScale( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginReboot( System.AsyncCallback __Callback, object __UserData );
     void EndReboot( System.IAsyncResult __AsyncResult );
     
     System.IAsyncResult BeginReadInput( string Id, System.AsyncCallback __Callback, object __UserData );
     bool EndReadInput( System.IAsyncResult __AsyncResult );
 
     System.IAsyncResult BeginSetOutput( string Id, bool State, System.AsyncCallback __Callback, object __UserData );
     void EndSetOutput( System.IAsyncResult __AsyncResult );
 
     System.IAsyncResult BeginGetScaleNames( System.AsyncCallback __Callback, object __UserData );
     String[] EndGetScaleNames( System.IAsyncResult __AsyncResult );

     System.IAsyncResult BeginGetNet( string ScaleName, System.AsyncCallback __Callback, object __UserData );
     double EndGetNet( System.IAsyncResult __AsyncResult );

     System.IAsyncResult BeginStartVNC( string Password, System.AsyncCallback __Callback, object __UserData );
     string EndStartVNC( System.IAsyncResult __AsyncResult );

     System.IAsyncResult BeginStopVNC(System.AsyncCallback __Callback, object __UserData);
     string EndStopVNC(System.IAsyncResult __AsyncResult);

  }

}

#endregion

#region Service Implementation

namespace SeltaTro
{
  /// <summary>
  /// The Service attribute publishes this class under the name "ScaleService" and ties it to the
  /// invoker and activator classes the framework uses to dispatch calls and create instances.
  /// </summary>
  [StandardClassFactory]
  [Service(Name="ScaleService", InvokerClass=typeof(ScaleService_Invoker), ActivatorClass=typeof(ScaleService_Activator))]
  public class ScaleService : Service, IScaleService   
  {
    /// <summary>
    /// Holds the thread started by the latest Reboot call; each call replaces it.
    /// </summary>
    Thread booter;

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ScaleService()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
    }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(aDisposing);
    }

    public virtual bool Ping()
    {
      return true;
    }

    public virtual double GetGross(string ScaleName)
    {
      try
      {
        // Any failure is logged and turned into -1 instead of reaching the caller.
        return CbScale.ScaleDevice.GetGross(ScaleName).fValue;
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        return -1;
      }
    }

    public virtual string GetUnits(string ScaleName)
    {
      try
      {
        // Units are read from the gross reading's sUdM, so this performs a full gross read; a
        // failure gives "?".
        return CbScale.ScaleDevice.GetGross(ScaleName).sUdM;
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        return "?";
      }
   }

    public virtual double GetTare(string ScaleName)
    {
      try
      {
        return CbScale.ScaleDevice.GetTare(ScaleName).fValue;
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        return -1;
      }
    }

    public double GetNet(string ScaleName)
    {
      try
      {
        return CbScale.ScaleDevice.GetNet(ScaleName).fValue;
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        return -1;
      }
    }

    public virtual void SetTare(string ScaleName, double Value)
    {
      try
      {
        // Value.ToString() uses the current culture, so 1.5 may be sent as "1,5" where the decimal
        // separator is a comma.
        CbScale.ScaleDevice.SetTare(ScaleName, Value.ToString());
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        // A bare throw rethrows the same exception after logging, so the remote caller still
        // receives the failure.
        throw;
      }
    }
    
    public virtual  void AutoTare(string ScaleName)
    {
      try
      {
        CbScale.ScaleDevice.Autotare(ScaleName);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        throw;
      }	    
    }
    
    public virtual  void ZeroScale(string ScaleName)
    {
      try
      {
        CbScale.ScaleDevice.Zero(ScaleName);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
        throw;
      }	    
    }

    /// <summary>
    /// Runs the program only if the file exists; every exception is swallowed, so a missing file or
    /// a failed start does nothing and reports nothing.
    /// </summary>
    public static void Launch(string fileName, string commandLine)
    {
      try
      {
        if (File.Exists(fileName))
        {
          Process.Start(fileName, commandLine);
        }
      }
      catch
      {
      }
    }

    public void Reboot()
    {
      try
      {
        // The work runs on a new thread so Reboot returns to the caller at once; restart then
        // waits 1000 ms before launching.
        booter = new Thread(restart);
        booter.Start();
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        return;
      }  
    }

    private void restart()
    {      
      Thread.Sleep(1000);
      // Launch swallows its errors, so if the program is missing or fails, the caller of Reboot is
      // never told.
      Launch("\\Windows\\SetPowerState.exe", "reboot");
    }

    public bool ReadInput(string Id )
    {
      try
      {
        // Id is passed unchanged to IOManager; failures are logged and rethrown.
        return ManagedFramework.Device.IO.IOManager.GetInput(Id);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        throw;
      }
    }
    
    public void SetOutput(string Id, bool State )
    {
      try
      {
        ManagedFramework.Device.IO.IOManager.SetOutput(Id, State);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        throw;
      }
    }

    public string[] GetScaleNames(  )
    {
      try
      {
        return CbScale.ScaleDevice.ScaleList();
      }
      catch
      {
        // Any failure, including one from the device, yields a single name "A" instead of an
        // error.
        return new string[] { "A" };
      }
    }

    public string StartVNC(string Password)
    {
      try
      {
      // Each call opens a new DiadeXml and disposes it when the using block ends, even on return
      // or exception.
      using (DiadeXml dx = new DiadeXml())
        {
            dx.Open();
            // The boolean result becomes "OK" or "FAIL"; an exception becomes its full text, so
            // callers must compare the string rather than catch errors.
            return dx.StartVNC(Password)?"OK":"FAIL";
        }
      }
      catch (Exception ex)
      {
        return ex.ToString();
      }
    }
    public string StopVNC()
    {
      try
      {
        using (DiadeXml dx = new DiadeXml())
        {
            dx.Open();
            return dx.StopVNC() ? "OK" : "FAIL";
        }
      }
      catch (Exception ex)
      {
        // As in StartVNC, the exception's full text is returned in place of "OK" or "FAIL".
        return ex.ToString();
      }
    }
  }
}

#endregion
