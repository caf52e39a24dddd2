/*
 * Holds one setpoint's settings: its scale, the modes that switch it on and off, high and low
 * limits, a target, input and output ids and its current state. It carries data only; nothing here
 * evaluates the modes or switches the output.
 */
namespace SeltaTro.Scales
{
  public class Setpoint
  {
    #region Public Enums

    /// <summary>
    /// The activating or deactivating state of a set point
    /// </summary>
    public enum SetpointMode
    {
      /// <summary>
      /// Explicit numbers fix each mode's integer value, so stored or transmitted values keep their
      /// meaning.
      /// </summary>
      Never = 0,
      Above = 1,
      Below = 2,
      Between = 3,
      OnInput = 4,
      OnMotion = 5,
      OnStable = 6,
      Outside = 7
    }
    /// <summary>
    /// The state of a set point
    /// </summary>
    public enum SetpointState
    {
      Activated,
      Deactivated
    }

    #endregion Public Enums

    #region Public Constructors

    public Setpoint()
    {
    }
    /// <summary>
    /// Id is not set here and stays 0 until assigned.
    /// </summary>
    public Setpoint(string scale,
      SetpointMode activeon, SetpointMode deactivateon,
      double hi, double lo, double target,
      string input, string output)
    {
      ScaleName = scale;
      Activate = activeon;
      Deactivate = deactivateon;
      HiValue = hi;
      LoValue = lo;
      Target = target;
      Input = input;
      Output = output;
    }

    #endregion Public Constructors

    #region Public Properties

    public SetpointMode Activate { get; set; }

    public SetpointMode Deactivate { get; set; }

    public double HiValue { get; set; }


    public int Id { get; set; }

    public string Input { get; set; }
    public double LoValue { get; set; }

    public string Output { get; set; }
    public string ScaleName { get; set; }
    /// <summary>
    /// Every new setpoint starts Deactivated.
    /// </summary>
    public SetpointState State { get; set; } = SetpointState.Deactivated;

    public double Target { get; set; }

    #endregion Public Properties
  }
}
