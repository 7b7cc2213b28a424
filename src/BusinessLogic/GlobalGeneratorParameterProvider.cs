/*
 * Exposes one property-grid entry, AbsolutePath, that reads and writes the same named parameter
 * across every generator in a shared list. The getter returns the first stored value that is free
 * of invalid path characters and rooted, then writes it to all generators so they agree. The
 * setter validates the value, stores it in all generators, raises OnAbsolutePathChanged with the
 * old and new values, and marks the project changed. Backup snapshots the current path into a
 * store, WriteBack restores it, and IsReadOnly locks the entry when any generator forbids
 * configuring it.
 */
#region Using Directives

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses;
using torneTec.FlexRayMM.GUI.CommonControls.BaseControls.PropertyGridView;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// ParameterProvider for the GlobalGenerator Parameters
    /// </summary>
    internal class GlobalGeneratorParameterProvider : AbstractTypeDescriptor, IParameterProvider
    {
        #region Variables

        /// <summary>
        /// Every read and write walks this list in order, so the first generator holding a valid
        /// rooted path decides what the getter returns.
        /// </summary>
        private IList<IGenerator> generators;
        private IChangableProjectComponent changeObserver;
        /// <summary>
        /// One store instance is reused, so each Backup overwrites the previous snapshot and
        /// returns the same object.
        /// </summary>
        private GlobalGeneratorParameterProviderStore backingStore;

        #endregion

        #region Constructor

        public GlobalGeneratorParameterProvider(IList<IGenerator> generators, IChangableProjectComponent changeObserver)
        {
            this.generators = generators;
            this.changeObserver = changeObserver;
            this.backingStore = new GlobalGeneratorParameterProviderStore();
        }

        #endregion

        #region Events

        public event AbsolutePathChanged OnAbsolutePathChanged;

        #endregion

        #region Properties

        [Browsable(true), Editor(typeof(AbsolutePathEditor), typeof(UITypeEditor)), Category("Generator")]
        public string AbsolutePath
        {
            get
            {
                // Example: values "out" then "C:\gen" give "C:\gen", because "out" is skipped as
                // not rooted; that value is then pushed to every generator, so reading has a side
                // effect.
                foreach (string path in GetParameters<string>("AbsolutePath"))
                {
                    if (!ContainsInvalidPathChars(path))
                    {
                        if (Path.IsPathRooted(path))
                        {
                            SetParameter("AbsolutePath",path);
                            return path;
                        }
                    }
                }
                // Null when no generator has the parameter or none holds a valid rooted path; the
                // setter reads this null as the project still being created.
                return null;
            }
            set
            {
                if (ContainsInvalidPathChars(value))
                {
                    throw new WarningException(Strings.ThePathIsInvalid);
                }
                if (!Path.IsPathRooted(value))
                {
                    throw new WarningException(Strings.ValueIsNotAnAbsolutePath);
                }
                // Runs after the rooted check and tests each segment against file-name rules,
                // catching characters the path check allows.
                if (ContainsInvalidFileChars(value))
                {
                    throw new WarningException(Strings.ThePathIsInvalid);
                }
                // Read before storing so the event and the dirty check see the previous value.
                string oldValue = this.AbsolutePath;
                SetParameter<string>("AbsolutePath", value);
                if (OnAbsolutePathChanged != null)
                {
                    OnAbsolutePathChanged(oldValue, value);
                }
                if (oldValue != null) //Do not mark the project as dirty when the Project is created
                {
                    changeObserver.IsChanged = true;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Backups the absolute path.
        /// </summary>
        /// <returns>
        /// The <see cref="GlobalGeneratorParameterProviderStore"/>.
        /// </returns>
        public GlobalGeneratorParameterProviderStore Backup()
        {
            // Goes through the getter, so this may store null when no valid path exists.
            backingStore.AbsolutePath = AbsolutePath;

            return backingStore;
        }

        /// <summary>
        /// Writes back the absolute path.
        /// </summary>
        public void WriteBack()
        {
            // A null snapshot leaves the path as it is, and an equal value skips the setter so no
            // event fires and the project is not marked changed.
            if (this.backingStore.AbsolutePath != null && this.AbsolutePath != this.backingStore.AbsolutePath)
            {
                this.AbsolutePath = this.backingStore.AbsolutePath;
            }

        }

        private IEnumerable<T> GetParameters<T>(string parameterName)
        {
            foreach (var generator in generators)
            {
                if (generator.GetGeneratorSettings().GetParameters().ContainsKey(parameterName))
                {
                    // Yielded lazily, so the getter stops querying generators once it returns; a
                    // stored value of another type makes the cast throw.
                    yield return (T)generator.GetGeneratorSettings().GetParameter(parameterName).Value;
                }
            }
        }

        private bool IsParameterReadOnly(string parameterName)
        {
            foreach (var generator in generators)
            {
                if (generator.GetGeneratorSettings().GetParameters().ContainsKey(parameterName))
                {
                    // A single non-configurable generator makes the entry read-only; generators
                    // without the parameter are ignored.
                    if (!generator.GetGeneratorSettings().GetParameter(parameterName).Configurable)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void SetParameter<T>(string parameterName, T Value)
        {
            foreach (var generator in generators)
            {
                generator.GetGeneratorSettings().GetParameter(parameterName).Value = Value;
            }
        }

        private static bool ContainsInvalidPathChars(string path)
        {
            return (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0);
        }

        private static bool ContainsInvalidFileChars(string path)
        {
            string[] array = path.Split(Path.DirectorySeparatorChar);

            // Starts at 1 to skip the root segment; for "C:\a?b" the segment "a?b" contains '?',
            // so this returns true.
            for (int i = 1; i < array.Length; i++)
            {
                if (array[i].IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region AbstractTypeDescriptor Members


        /// <summary>
        /// Determines whether the PropertyDescriptor is read-only.
        /// </summary>
        /// <param name="PD">
        /// PropertyDescriptor to check.
        /// </param>
        /// <returns>
        /// True if it's read-only, otherwise false.
        /// </returns>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            switch (PD.Name)
            {
                case "AbsolutePath":
                    // Only AbsolutePath gets generator-driven read-only state; other properties
                    // use the base rule.
                    return IsParameterReadOnly("AbsolutePath");
                default:
                    return base.IsReadOnly(PD);
            }
        }
        #endregion
    }
}
