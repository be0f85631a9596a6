/*
 * Extends the ELM cabinet and status command options with an output path, case and employee
 * selections, and an ImageSharp image encoder with its default extension.
 */
using SixLabors.ImageSharp.Formats;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public interface IBarcode2DOptions : IElmCabinetCommandOptions, IStatusCommandOptions
    {
        string OutputPath { get; }
	
        IEnumerable<string> CaseSpecs { get; }
        IEnumerable<string> EmployeeIds { get; }

        IImageEncoder ImageEncoder { get; }
        string DefaultExtension { get; }
    }
}
