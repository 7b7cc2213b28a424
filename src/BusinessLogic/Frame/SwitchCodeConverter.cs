using System.Collections.Generic;
using System.ComponentModel;
using torneTec.FlexRayMM.BusConfigurationManager.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
  /// <summary>
  /// Exclusive standard values limit the grid to a dropdown of the listed switch codes.
  /// </summary>
  public class SwitchCodeConverter : UInt32Converter
  {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }
    /// <summary>
    /// Returns a collection of standard values for the data type that this type converter is designed for when provided with a format context.
    /// </summary>
    /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context that you can use to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be a null reference (Nothing in Visual Basic).</param>
    /// <returns>
    /// A <see cref="System.ComponentModel.TypeConverter.StandardValuesCollection"/> that holds a standard set of valid values, or a null reference (Nothing in Visual Basic) if the data type does not support a standard set of values.
    /// </returns>
    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      // Instances of any other type fall back to the UInt32Converter defaults.
      HILFrameParameterProvider frameParameterProvider = context.Instance as HILFrameParameterProvider;
      if (frameParameterProvider != null)
      {
        List<IList<uint>> switchcodes = frameParameterProvider.GetSwitchCodes();
        List<uint> retval = new List<uint>();
        // DefaultCyclicSwitchCode reads list 1 and every other property reads list 0, so
        // GetSwitchCodes must return at least two lists.
        if (context.PropertyDescriptor.Name == "DefaultCyclicSwitchCode")
        {
          foreach (uint u in switchcodes[1])
          {
            retval.Add(u);
          }
        }
        else
        {
          foreach (uint u in switchcodes[0])
          {
            retval.Add(u);
          }
        }
        return new TypeConverter.StandardValuesCollection(retval);
      }
      else
        return base.GetStandardValues(context);
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }
  }
}
