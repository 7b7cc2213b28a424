/*
 * Holds an absolute output path for the property grid, and checks it in the setter so that a bad
 * value raises a WarningException with a localized message. The class also gives derived classes a
 * way to decide, from a generator's settings, whether a parameter is read-only. IsBrowsable shows
 * every property.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.GUI.Controls;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses
{
  public class GlobalGeneratorParameterProviderStore : AbstractTypeDescriptor
  {
    private string m_AbsolutePath;

    #region Public Properties

    [Category("Generator")]
    [GeneratorId(true)]
    [Browsable(true)]
    [Editor(typeof(AbsolutePathEditor), typeof(UITypeEditor))]
    public string AbsolutePath 
    { 
      get {return m_AbsolutePath; }
      set
      {
        // The checks run in order, and each one throws before the field is assigned, so a rejected
        // value leaves the previous path in place.
        if (ContainsInvalidPathChars(value))
        {
          throw new WarningException(Strings.ThePathIsInvalid);
        }
        if (!Path.IsPathRooted(value))
        {
          throw new WarningException(Strings.ValueIsNotAnAbsolutePath);
        }
        if (ContainsInvalidFileChars(value))
        {
          throw new WarningException(Strings.ThePathIsInvalid);
        }
        m_AbsolutePath = value;
      }
    }
    #endregion

    #region Helper methods

    protected bool IsParameterReadOnly(IGenerator Generator, string Key)
    {
      // A key is read-only if the generator does not define it or if it is not Configurable.
      // Because of short-circuiting, GetParameter is called only for keys that exist.
      return !Generator.GetGeneratorSettings().GetParameters().ContainsKey(Key) || !Generator.GetGeneratorSettings().GetParameter(Key).Configurable;
    }

    protected override bool IsBrowsable(PropertyDescriptor PD)
    {
      return true;
    }

    private static bool ContainsInvalidPathChars(string path)
    {
      return path.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
    }

    private static bool ContainsInvalidFileChars(string path)
    {
      string[] substrings = path.Split(Path.DirectorySeparatorChar);
      // The loop starts at 1 to skip the first segment, which in a rooted path such as "C:"
      // contains a colon that is not a valid file-name character. For "C:\out\a?b" the segments
      // are "C:", "out" and "a?b", and the '?' in the last one makes the method return true.
      for (int i = 1; i < substrings.Length; i++)
      {
        if (substrings[i].IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
          return true;
        }
      }
      return false;
    }
    #endregion
  }
}
