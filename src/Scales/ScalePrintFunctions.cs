/*
 * Print extension that replaces the GROSS, NET, TARE and INPUT commands with text. The printer
 * first asks ImplementsCommand whether a name is handled, then calls ProcessCommand with that name
 * and the statement's parameters and prints the returned string. The weight commands take
 * parameters as [scale, number format, field width, units flag]: they read the scale, format the
 * value, optionally add the units and pad to the width. NET and TARE produce text only while the
 * scale reports a tare set. INPUT maps a digital input to one of two texts. Any uncaught error
 * returns "SCALE ERROR".
 */
using System;
using System.Collections.Generic;
using SeltaTro.Serial;
using ScaleDefinition;

namespace SeltaTro.Scales
{
  /// <summary>
  /// This implements a custom print extension
  /// </summary>
  public class ScalePrintFunctions : IPrintExtension
  {
    /// <summary>
    /// You must implement this method to inform the 
    /// system that your component will handle the 
    /// supplied command.
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    public bool ImplementsCommand(string cmd)
    {
      // Matching is exact and case-sensitive, so "gross" is not handled.
      return (cmd == "GROSS" || cmd == "NET" || cmd == "TARE") ||
        (cmd == "INPUT");
    }

    /// <summary>
    /// This method is called when a PRINT extension command is 
    /// submitted on the ComLinxPrinter for processing by an external module.
    /// </summary>
    /// <param name="cmd_name">The command name</param>
    /// <param name="variables">The variables. Notice these are 
    /// the variable BEFORE being resolved into a string, so apply
    /// string.Format(value.ToString(), variables) to get resolved string
    /// value.
    /// </param>
    /// <param name="parameters">The parameters of the print statement</param>
    /// <returns>
    /// A string containing the processed print statement 
    /// </returns>
    public string ProcessCommand(string cmd_name, Dictionary<string, object> variables, string[] parameters)
    {
      try
      {
          // INPUT takes [input id, text when on, text when off], defaulting to "1" and "0"; for
          // example {"IN1","OPEN","SHUT"} prints "OPEN" while IN1 is on.
          if (cmd_name == "INPUT")
          {
              // With no parameters INPUT falls through every later check and returns an empty
              // string.
              if (parameters != null && parameters.Length > 0)
              {
                  string InputName = parameters[0];
                  bool bResult = ManagedFramework.Device.IO.IOManager.GetInput(InputName);
                  if (bResult)
                  {
                      if (parameters.Length > 1)
                          return parameters[1];
                      else
                          return "1";
                  }
                  else
                  {
                      if (parameters.Length > 2)
                          return parameters[2];
                      else
                          return "0";
                  }
              }
          }
          if (cmd_name == "GROSS")
        {
          if (parameters != null && parameters.Length > 0)
          {
            string scale = parameters[0];
            string result = string.Empty;
            WeightValue wv = CbScale.ScaleDevice.GetGross(scale);
            // parameters[1] is spliced into the composite format, so "0.00" builds "{0:0.00} {1}"
            // and 12.5 with units "kg" prints "12.50 kg"; an invalid format throws outside the
            // inner try and ends as "SCALE ERROR".
            if (parameters.Length > 1 && !string.IsNullOrEmpty(parameters[1]))
            {
              if (parameters.Length > 3 && !string.IsNullOrEmpty(parameters[3]))
              {
                // Units are added unless a fourth parameter is present and is not TRUE (any case)
                // or "1", so "0" or "false" drops them.
                bool bUnits = parameters[3].ToUpper() == @"TRUE" ||
                  parameters[3] == @"1";
                if (bUnits)
                  result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
                else
                  result = string.Format("{0:" + parameters[1] + "}", wv.fValue);
              }
              else
                result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
            }
            else
            {
              // With no format the double's default ToString is used, followed by a space and the
              // units.
              result = string.Format("{0} {1}", wv.fValue, wv.sUdM);
            }
            // The width becomes an alignment: "10" right-aligns the text in 10 characters and
            // "-10" left-aligns it; an empty or non-numeric width throws, is logged, and the
            // unpadded text is kept.
            if (parameters.Length > 2)
            {
              try
              {
                string pattern = "{0," + parameters[2] + "}";
                result = string.Format(pattern, result);
              }
              catch (Exception ex)
              {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
              }
            }
            return result;
          }          
        }
        if (cmd_name == "NET")
        {
          if (parameters != null && parameters.Length > 0 )
          {
            // Without a tare set, NET skips to the end and returns an empty string rather than a
            // net weight.
            if (CbScale.ScaleDevice.GetStatus(parameters[0]).TareSet)
            {
              string scale = parameters[0];
              string result = string.Empty;
              WeightValue wv = CbScale.ScaleDevice.GetNet(scale);
              if (parameters.Length > 1 && !string.IsNullOrEmpty(parameters[1]))
              {
                if (parameters.Length > 3 && !string.IsNullOrEmpty(parameters[3]))
                {
                  bool bUnits = parameters[3].ToUpper() == @"TRUE" ||
                    parameters[3] == @"1";
                  if (bUnits)
                    result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
                  else
                    result = string.Format("{0:" + parameters[1] + "}", wv.fValue);
                }
                else
                  result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
              }
              else
              {
                result = string.Format("{0} {1}", wv.fValue, wv.sUdM);
              }
              if (parameters.Length > 2)
              {
                try
                {
                  string pattern = "{0," + parameters[2] + "}";
                  result = string.Format(pattern, result);
                }
                catch (Exception ex)
                {
                  System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
              }
              return result;
            }
          }
        }
        if (cmd_name == "TARE")
        {
          if (parameters != null && parameters.Length > 0)
          {
            // TARE follows the same rules as NET, including printing nothing while no tare is set.
            if (CbScale.ScaleDevice.GetStatus(parameters[0]).TareSet)
            {
              string scale = parameters[0];
              string result = string.Empty;
              WeightValue wv = CbScale.ScaleDevice.GetTare(scale);
              if (parameters.Length > 1 && !string.IsNullOrEmpty(parameters[1]))
              {
                if (parameters.Length > 3 && !string.IsNullOrEmpty(parameters[3]))
                {
                  bool bUnits = parameters[3].ToUpper() == @"TRUE" ||
                    parameters[3] == @"1";
                  if (bUnits)
                    result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
                  else
                    result = string.Format("{0:" + parameters[1] + "}", wv.fValue);
                }
                else
                  result = string.Format("{0:" + parameters[1] + "} {1}", wv.fValue, wv.sUdM);
              }
              else
              {
                result = string.Format("{0} {1}", wv.fValue, wv.sUdM);
              }
              if (parameters.Length > 2)
              {
                try
                {
                  string pattern = "{0," + parameters[2] + "}";
                  result = string.Format(pattern, result);
                }
                catch (Exception ex)
                {
                  System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
              }
              return result;
            }
          }
        }

        // Reached for an unhandled name, missing parameters, or NET/TARE without a tare set.
        return string.Empty;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
        return "SCALE ERROR";
      }
    }
  }
}
