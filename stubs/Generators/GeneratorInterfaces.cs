// Stand-in for the generator interfaces of the product's other assemblies: a generator with its named
// settings and its code generation, and the manager holding and running the generators with their
// common output folder.
using System;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.AbstractGenerator.Interfaces
{
    /// <summary>One setting of a generator; Configurable tells whether the user may change it.</summary>
    public interface IGeneratorParameter
    {
        object Value { get; set; }
        bool Configurable { get; }
        Type Type { get; }
    }

    public interface IGeneratorSettings
    {
        IDictionary<string, IGeneratorParameter> GetParameters();

        /// <summary>The setting of that name (KeyNotFoundException if the generator has none).</summary>
        IGeneratorParameter GetParameter(string key);
    }

    public interface IGenerator
    {
        string Id { get; }

        IGeneratorSettings GetGeneratorSettings();

        /// <summary>Writes the generator's file into its output folder (IncompletedCodeGenerationException if it could not).</summary>
        void GenerateCode();
    }

    /// <summary>Thrown when a generator could not write its output completely.</summary>
    [Serializable]
    public class IncompletedCodeGenerationException : Exception
    {
        public IncompletedCodeGenerationException() { }

        public IncompletedCodeGenerationException(string message) : base(message) { }
    }
}

namespace torneTec.FlexRayMM.GeneratorsManager.Interfaces
{
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

    public interface IGeneratorsMananager
    {
        IList<IGenerator> GetGenerators();

        /// <summary>The generator with that id, or null.</summary>
        IGenerator GetGenerator(string id);

        /// <summary>The folder the generators write into; setting a relative or invalid path throws WarningException.</summary>
        string AbsoluteGenerationPath { get; set; }

        /// <summary>
        /// Runs every generator; the frame id file (if a path is given) names user-defined frame ids.
        /// Reports its start, its errors and, when nothing failed, its successful end as messages.
        /// </summary>
        void GenerateCode(string frameIdFilePath);
    }
}
